using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Базовый DAO сущности
    /// </summary>
    public abstract class AbstractDAO<T> : AbstractDAO, IAbstractDAO<T> where T : DomainObject
    {
        protected AbstractDAO(UnitOfWorkBase unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Набор сущностей в контексте
        /// </summary>
        protected DbSet<T> DbSet
        {
            get { return _unitOfWork.DbSet<T>(); }
        }

        /// <summary>
        /// Сущности для чтения; наследник добавляет подгружаемые связи
        /// </summary>
        protected virtual IQueryable<T> DbSetView
        {
            get { return DbSet; }
        }

        /// <summary>
        /// Новая сущность, добавленная в контекст; сохраняется вместе с единицей работы
        /// </summary>
        public T Create()
        {
            return DbSet.Add(DbSet.Create());
        }

        public virtual T GetById(long id)
        {
            return DbSetView.FirstOrDefault(x => x.Id == id);
        }

        public virtual List<T> GetAll()
        {
            return DbSetView.ToList();
        }

        public virtual List<T> GetAll(BaseQueryParam param)
        {
            return GetAllQueryMain(param).ToList();
        }

        protected virtual IQueryable<T> GetAllQueryMain(BaseQueryParam param)
        {
            return DbSetView;
        }

        public virtual void DeleteAndCommit(T entity)
        {
            DbSet.Remove(entity);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Страница page (с 1) по limit строк запроса в порядке sort
        /// </summary>
        protected string GetPaging(string query, int page, int limit, string sort)
        {
            return GetPagingWithIndex(query, (page - 1) * limit, limit, sort);
        }

        /// <summary>
        /// Число строк запроса
        /// </summary>
        protected ITotalCounter GetCount(string query)
        {
            return _unitOfWork.ExecuteQueryWithoutBuildQuery<TotalCounterBase>("SELECT COUNT(*) AS Count FROM (" + query + ") t").First();
        }

        /// <summary>
        /// Страница запроса: строки с номером RowIndex от start + 1 до start + limit в порядке sort
        /// </summary>
        protected string GetPagingWithIndex(string query, int start, int limit, string sort)
        {
            return "SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY " + sort + ") AS RowIndex, * FROM (" + query + ") q) p"
                + " WHERE RowIndex > " + start + " AND RowIndex <= " + (start + limit) + " ORDER BY RowIndex";
        }
    }
}
