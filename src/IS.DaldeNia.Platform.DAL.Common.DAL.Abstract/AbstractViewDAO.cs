/*
 * Base for DAOs driven by a ready SQL text: the subclass builds the whole query, and both GetAll
 * overloads run it as is instead of reading the entity set.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Platform.DAL.Common.DAL.Abstract
{
    /// <summary>
    /// Базовый DAO представления: строки запроса GetMainQueryString
    /// </summary>
    public abstract class AbstractViewDAO<T> : AbstractDAO<T> where T : DomainObject
    {
        protected AbstractViewDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Готовый текст запроса представления
        /// </summary>
        protected abstract string GetMainQueryString(BaseQueryParam param);

        public override List<T> GetAll()
        {
            // Forwards null as the parameter, so every GetMainQueryString must accept a null
            // param.
            return GetAll(null);
        }

        public override List<T> GetAll(BaseQueryParam param)
        {
            // Only the built text is sent; no argument values go with it.
            return _unitOfWork.ExecuteQueryWithoutBuildQuery<T>(GetMainQueryString(param)).ToList();
        }
    }
}
