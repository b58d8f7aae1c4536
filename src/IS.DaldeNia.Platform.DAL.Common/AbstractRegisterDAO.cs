using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Базовый DAO реестра: строки представления viewName в порядке orderBy
    /// </summary>
    public abstract class AbstractRegisterDAO<T> : AbstractDAO<T> where T : DomainObject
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

        /// <summary>
        /// Столбец даты, по которому реестр отбирается за период
        /// </summary>
        protected virtual string dateType
        {
            get { return orderBy; }
        }

        public override List<T> GetAll()
        {
            return _unitOfWork.ExecuteQueryWithoutBuildQuery<T>("SELECT * FROM " + viewName + " ORDER BY " + orderBy).ToList();
        }

        /// <summary>
        /// Строки реестра за период по столбцу dateType (без границы — без отбора по ней)
        /// </summary>
        public virtual List<T> GetAll(DateTime? startDate, DateTime? endDate)
        {
            return _unitOfWork.ExecuteQuery<T>("SELECT * FROM " + viewName + " WHERE ({0} IS NULL OR " + dateType + " >= {0}) AND ({1} IS NULL OR " + dateType + " <= {1}) ORDER BY " + orderBy, startDate, endDate).ToList();
        }
    }
}
