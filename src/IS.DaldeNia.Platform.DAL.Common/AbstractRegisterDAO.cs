using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Базовый DAO реестра: строки представления viewName в порядке orderBy
    /// </summary>
    public abstract class AbstractRegisterDAO<T> : AbstractDAO<T> where T : DomainObject, new()
    {
        protected AbstractRegisterDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Название реестра
        /// </summary>
        protected abstract string registerName { get; }

        /// <summary>
        /// Представление реестра
        /// </summary>
        protected abstract string viewName { get; }

        /// <summary>
        /// Порядок строк реестра
        /// </summary>
        protected abstract string orderBy { get; }

        public override List<T> GetAll()
        {
            return _unitOfWork.ExecuteQueryWithoutBuildQuery<T>("SELECT * FROM " + viewName + " ORDER BY " + orderBy).ToList();
        }
    }
}
