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

        /// <summary>
        /// Номер документа: код региона, код инспекции (3 знака), код рабочего места (2 знака), порядковый номер (6 знаков)
        /// </summary>
        public static long GetNumber(int regionCode, int inspectorateCode, int workplaceCode, long number)
        {
            return long.Parse(regionCode.ToString() + inspectorateCode.ToString().PadLeft(3, '0') + workplaceCode.ToString().PadLeft(2, '0') + number.ToString().PadLeft(6, '0'));
        }
    }
}
