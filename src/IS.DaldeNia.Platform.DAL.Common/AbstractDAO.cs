using System.Data.Entity;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Базовый DAO сущности
    /// </summary>
    public abstract class AbstractDAO<T> where T : DomainObject
    {
        protected readonly UnitOfWorkBase _unitOfWork;

        protected AbstractDAO(UnitOfWorkBase unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Набор сущностей в контексте
        /// </summary>
        protected DbSet<T> DbSet
        {
            get { return _unitOfWork.DbSet<T>(); }
        }
    }
}
