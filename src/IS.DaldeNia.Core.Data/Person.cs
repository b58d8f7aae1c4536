using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Плательщик
    /// </summary>
    public class Person : DomainObject
    {
    }
}
