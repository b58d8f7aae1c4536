/*
 * Declares how one entity of type T is fetched by its long key.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// DAO сущности
    /// </summary>
    public interface IAbstractDAO<T> where T : DomainObject
    {
        T GetById(long id);
    }
}
