using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Документ о праве собственности в заявлении на регистрацию ТС
    /// </summary>
    public class EPGUOwnershipDocument : DomainObject
    {
        public long? EPGUCarRegistrationStatement_Id { get; set; }
    }
}
