/*
 * Reads checkup-car records by statement. One method returns a single statement's cars with
 * dynamic filtering and sorting. The other fetches the cars for a whole batch of statement ids in
 * one query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCheckupCarWebDAO : EPGUCheckupCarDAO
    {
        public EPGUCheckupCarWebDAO(UnitOfWorkBase context) : base(context)
        {
        }

        public List<EPGUCheckupCar> GetAllByStatementId(long id, IDictionary<string, SearchItem> searchBy, IDictionary<string, string> searchByType, string sort, string defaultSortString = "Code: true")
        {
            return DbSetView.Where(x => x.EPGUCarCheckupStatement_Id == id).WhereDynamic(searchBy, searchByType).OrderDynamic(sort, defaultSortString).ToList();
        }

        public List<EPGUCheckupCar> GetByStatementIds(List<long?> ids)
        {
            try
            {
                // A null or empty id list returns an empty list without touching the database.
                if (ids != null && ids.Count > 0)
                {
                    return DbSetView.Where(x => ids.Contains(x.EPGUCarCheckupStatement_Id)).ToList();
                }
                return new List<EPGUCheckupCar>();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the method name as the message and the original
                // exception kept as the inner exception.
                throw new Exception("Ошибка в методе GetByStatementIds", ex);
            }
        }
    }
}
