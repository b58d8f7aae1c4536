using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на техническую экспертизу
    /// </summary>
    public class EPGUTechnicalEstimation : DomainObject
    {
        public string PguId { get; set; }
    }
}
