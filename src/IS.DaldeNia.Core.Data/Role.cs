/*
 * User role holding a name on top of DomainObject.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Роль пользователя
    /// </summary>
    public class Role : DomainObject
    {
        public string Name { get; set; }
    }
}
