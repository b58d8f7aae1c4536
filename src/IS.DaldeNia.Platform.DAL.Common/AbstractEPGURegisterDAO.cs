/*
 * Adds no members to AbstractRegisterDAO; subclasses still supply registerName, viewName and
 * orderBy.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Базовый DAO реестра заявлений ЕПГУ
    /// </summary>
    public abstract class AbstractEPGURegisterDAO<T> : AbstractRegisterDAO<T> where T : DomainObject
    {
        protected AbstractEPGURegisterDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }
    }
}
