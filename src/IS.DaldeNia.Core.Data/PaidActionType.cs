using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Вид платного действия
    /// </summary>
    public class PaidActionType : DomainObject
    {
    }
}
