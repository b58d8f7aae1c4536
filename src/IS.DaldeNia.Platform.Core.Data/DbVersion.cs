namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Сведения о базе: регион, для которого она развёрнута
    /// </summary>
    public class DbVersion : DomainObject
    {
        public int? RegionCode { get; set; }
    }
}
