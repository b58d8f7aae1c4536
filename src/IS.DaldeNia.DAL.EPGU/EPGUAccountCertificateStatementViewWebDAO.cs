/*
 * Binds the generic statement-view base class to the certificate issue view name and certificate
 * filter constants, and adds one lookup that loads EPGUCertificateIssueStatement rows by id as
 * IEPGUResponsibleInspector items.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAccountCertificateStatementViewWebDAO : EPGUAccountStatementViewBaseWebDAO<EPGUAccountCertificateStatementView>
    {
        public override string viewName
        {
            get { return "vwEPGUAccountCertificateIssueStatement"; }
        }

        public EPGUAccountCertificateStatementViewWebDAO(UnitOfWorkBase unitOfWork) : base(unitOfWork, new EPGUAccountCertificateFilterConsts()) { }

        public List<IEPGUResponsibleInspector> GetStatementsForResponsible(List<long> ids)
        {
            List<IEPGUResponsibleInspector> statements = null;

            // Null or empty ids give an empty list without querying; otherwise the id filter runs
            // in the query provider and Cast runs in memory. Exceptions propagate unwrapped.
            if (ids != null && ids.Count > 0)
            {
                statements =
                    _unitOfWork.DbSet<EPGUCertificateIssueStatement>().Where(p => ids.Contains(p.Id))
                        .AsEnumerable()
                        .Cast<IEPGUResponsibleInspector>()
                        .ToList();
            }

            return statements ?? new List<IEPGUResponsibleInspector>();
        }
    }
}
