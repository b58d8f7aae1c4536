using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ о праве собственности в заявлении в претензионную комиссию
    /// </summary>
    public class EPGUOwnershipComissionDocument : DomainObject
    {
        public long? EPGUPretentionComission_Id { get; set; }
    }
}
