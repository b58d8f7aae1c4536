using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Многофункциональный центр
    /// </summary>
    public class MFC : DomainObject
    {
    }
}
