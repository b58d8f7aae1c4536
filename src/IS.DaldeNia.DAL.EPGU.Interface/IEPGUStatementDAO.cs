using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    /// <summary>
    /// The new() constraint means T needs a public parameterless constructor.
    /// </summary>
    public interface IEPGUStatementDAO<T> : IAbstractDAO<T> where T : DomainObject, new()
    {
        /// <summary>
        /// Получить доменный объект по PGU_ID
        /// </summary>
        T GetByPguId(string pguId);
    }
}
