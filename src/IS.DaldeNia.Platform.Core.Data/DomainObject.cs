namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Базовый класс объектов предметной области
    /// </summary>
    public abstract class DomainObject
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public long Id { get; set; }
    }
}
