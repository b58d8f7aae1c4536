using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Настройка региона: Id — номер настройки
    /// </summary>
    public class RegionOption : DomainObject
    {
        public string ValueData { get; set; }
    }
}
