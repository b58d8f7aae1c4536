using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на выдачу заключения образовательной организации
    /// </summary>
    public class EPGUEducationLicenseStatement : DomainObject
    {
        public string PguId { get; set; }
    }
}
