using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ о законности владения в заявлении на техническую экспертизу
    /// </summary>
    public class EPGUOwnershipLegalityDocument : DomainObject
    {
        public long? EPGUTechnicalEstimation_Id { get; set; }
    }
}
