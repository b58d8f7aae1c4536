using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Копия документа заявления
    /// </summary>
    public class EPGUPhotocopy : DomainObject
    {
        /// <summary>
        /// Документ или заявление, к которому относится копия
        /// </summary>
        public long Object_Id { get; set; }

        /// <summary>
        /// Имя класса заявления и вид копии (EPGUPhotocopyTypeConsts)
        /// </summary>
        public string ObjectType { get; set; }
    }
}
