using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ об обучении в заявлении на выдачу удостоверения
    /// </summary>
    public class EPGUEducationDocument : DomainObject
    {
        public long? EPGUCertificateIssueStatement_Id { get; set; }

        public int? EducationDocumentType { get; set; }
    }
}
