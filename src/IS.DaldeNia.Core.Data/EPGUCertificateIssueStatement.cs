using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на выдачу удостоверения тракториста-машиниста
    /// </summary>
    public class EPGUCertificateIssueStatement : DomainObject
    {
        public string PguId { get; set; }
    }
}
