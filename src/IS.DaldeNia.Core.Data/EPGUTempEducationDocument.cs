using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ об обучении в заявлении на выдачу временного удостоверения
    /// </summary>
    public class EPGUTempEducationDocument : DomainObject
    {
        public long? EPGUTempCertificateIssueStatement_Id { get; set; }

        public string Code { get; set; }
    }
}
