using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на выдачу временного удостоверения
    /// </summary>
    public class EPGUTempCertificateIssueStatement : DomainObject
    {
        public string PguId { get; set; }
    }
}
