/*
 * Handles aggregates removed from a car in a registration statement. It looks one up together with
 * its aggregate type, lists them by statement, and deletes with an immediate commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Collections;

using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>Слой доступа к данным</summary>
    public class EPGURemovedAggregateDAO : AbstractDAO<EPGURemovedAggregate>
    {
        /// <summary>Конструктор</summary>
        public EPGURemovedAggregateDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>Получить по идентификатору</summary>
        /// <param name="id">Идентификатор</param>
        public override EPGURemovedAggregate GetById(long id)
        {
            // AggregateType is loaded eagerly together with the entity; Single throws if no row
            // has the id.
            return DbSet.Include(x => x.AggregateType).Single(x => x.Id == id);
        }

        /// <summary>Получить прикрепленные документы</summary>
        /// <param name="registration_Id">Id заявления на регистрацию ТС</param>
        public IList GetAggregateDocuments(long registration_Id)
        {
            // Rows of EPGURemovedAggregateSet are read as EPGUAggregateDocument objects, sorted by
            // Number, and returned as a non-generic IList.
            return _unitOfWork.ExecuteQuery<EPGUAggregateDocument>("SELECT * FROM EPGURemovedAggregateSet WHERE EPGUCarRegistrationStatement_Id=" + registration_Id +
                " ORDER BY Number").ToList();
        }

        /// <summary>Удалить сущность</summary>
        /// <param name="entity">Удаляемая сущность</param>
        public override void DeleteAndCommit(EPGURemovedAggregate entity)
        {
            // After the base delete-and-commit, SaveChanges is called again on the unit of work.
            base.DeleteAndCommit(entity);
            _unitOfWork.SaveChanges();
        }

        /// <summary>Получить по заявлению на регистрацию ТС</summary>
        public List<EPGURemovedAggregate> Get(long id)
        {
            // The id is the registration statement id; when nothing matches, the result is an
            // empty list.
            return DbSetView.Where(x => x.EPGUCarRegistrationStatement_Id == id).ToList();
        }
    }
}
