using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Вид агрегата
    /// </summary>
    public class AggregateType : DomainObject
    {
    }
}
