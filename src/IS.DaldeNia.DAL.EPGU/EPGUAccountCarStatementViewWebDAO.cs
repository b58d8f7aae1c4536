/*
 * Loads car-related EPGU statements: it binds the generic statement-view base class to a fixed
 * view name and filter-constant set, and adds two lookups that fetch car registration or car
 * checkup statements by id as IEPGUResponsibleInspector items. Both lookups use the base class's
 * _unitOfWork, skip the query for null or empty id lists, and rethrow any failure wrapped with the
 * method's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAccountCarStatementViewWebDAO : EPGUAccountStatementViewBaseWebDAO<EPGUAccountCarStatementView>
    {
        public override string viewName
        {
            get { return "vwEPGUAccountCarStatement"; }
        }

        /// <summary>
        /// A new filter-constant object is created for each instance and passed to the base
        /// constructor with the unit of work.
        /// </summary>
        public EPGUAccountCarStatementViewWebDAO(UnitOfWorkBase context) : base(context, new EPGUAccountCarOperationFilterConsts()) { }

        public List<IEPGUResponsibleInspector> GetRegistrationStatementsForResponsible(List<long> ids)
        {
            try
            {
                List<IEPGUResponsibleInspector> statements = null;

                // A null or empty id list gives an empty list, never null, without querying.
                if (ids != null && ids.Count > 0)
                {
                    // Where is applied by the query provider; AsEnumerable makes Cast run on
                    // loaded objects. Ids with no matching row are simply absent, so the result
                    // can be shorter than ids.
                    statements =
                        _unitOfWork.DbSet<EPGUCarRegistrationStatement>().Where(p => ids.Contains(p.Id))
                            .AsEnumerable()
                            .Cast<IEPGUResponsibleInspector>()
                            .ToList();
                }

                return statements ?? new List<IEPGUResponsibleInspector>();
            }
            catch (Exception exc)
            {
                // The original exception is kept as InnerException.
                throw new Exception("Ошибка в методе GetRegistrationStatementsForResponsible", exc);
            }
        }

        public List<IEPGUResponsibleInspector> GetCheckupStatementsForResponsible(List<long> ids)
        {
            try
            {
                List<IEPGUResponsibleInspector> statements = null;

                if (ids != null && ids.Count > 0)
                {
                    // Same steps as the registration lookup, over EPGUCarCheckupStatement.
                    statements =
                        _unitOfWork.DbSet<EPGUCarCheckupStatement>().Where(p => ids.Contains(p.Id))
                            .AsEnumerable()
                            .Cast<IEPGUResponsibleInspector>()
                            .ToList();
                }

                return statements ?? new List<IEPGUResponsibleInspector>();
            }
            catch (Exception exc)
            {
                throw new Exception("Ошибка в методе GetCheckupStatementsForResponsible", exc);
            }
        }
    }
}
