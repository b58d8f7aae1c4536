/*
 * Supplies the attraction-statement variant of the account statement register. The base class
 * receives the view name vwEPGUAccountAttractionStatement and an EPGUAccountAttractionFilterConsts
 * instance, and this class adds a lookup of statements by id.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Linq;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAccountAttractionStatementViewWebDAO : EPGUAccountStatementViewBaseWebDAO<EPGUAccountAttractionStatementView>
    {
        public override string viewName
        {
            get
            {
                return "vwEPGUAccountAttractionStatement";
            }
        }
        public EPGUAccountAttractionStatementViewWebDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork, new EPGUAccountAttractionFilterConsts())
        {
        }

        /// <summary>
        /// A null or empty id list skips the database and yields an empty list. Otherwise the
        /// matching EPGUAttractionStatement rows are loaded and then cast to
        /// IEPGUResponsibleInspector in memory, after AsEnumerable.
        /// </summary>
        public List<IEPGUResponsibleInspector> GetStatementsForResponsible(List<long> ids)
        {
            List<IEPGUResponsibleInspector> list = null;
            if (ids != null && ids.Count > 0)
                list = _unitOfWork.DbSet<EPGUAttractionStatement>().Where(p => ids.Contains(p.Id)).AsEnumerable().Cast<IEPGUResponsibleInspector>().ToList();
            return list ?? new List<IEPGUResponsibleInspector>();
        }
    }
}
