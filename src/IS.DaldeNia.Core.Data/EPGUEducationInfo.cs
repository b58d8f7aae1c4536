using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Сведения об обучении в заявлении на выдачу заключения
    /// </summary>
    public class EPGUEducationInfo : DomainObject
    {
        public long? EPGUEducationLicenseStatement_Id { get; set; }

        public string Code { get; set; }
    }
}
