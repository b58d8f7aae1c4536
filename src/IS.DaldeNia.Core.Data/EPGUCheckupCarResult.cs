using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Результат технического осмотра ТС заявления
    /// </summary>
    public class EPGUCheckupCarResult : DomainObject
    {
        public long? EPGUCheckupCar_Id { get; set; }
    }
}
