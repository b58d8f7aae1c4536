/*
 * Reads status notes from the vwEPGUStatementStatusNote view, and every lookup here filters by
 * region and sorts by service type name. Each query builds its SQL text with string formatting and
 * runs it through the unit of work. Service codes first go through a helper that doubles single
 * quotes. Deleting a view row removes the matching underlying note entity and commits.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementStatusNoteViewDAO : AbstractRegisterDAO<EPGUStatementStatusNoteView>
    {
        public EPGUStatementStatusNoteViewDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        protected override string registerName
        {
            get
            {
                return LogReportConsts.RegisterEPGUCarCheckupStatement;
            }
        }

        protected override string viewName
        {
            get
            {
                return "vwEPGUStatementStatusNote";
            }
        }

		protected override string orderBy
		{
			get
			{
				return "EPGUServiceTypeName";
			}
		}

        public List<EPGUStatementStatusNoteView> GetAllByRegion(int regionCode)
        {
            string sqlQuery = string.Format("SELECT * FROM {0} WHERE RegionCode={1} ORDER BY {2}", viewName, regionCode.ToString(), orderBy);
            return this._unitOfWork.ExecuteQuery<EPGUStatementStatusNoteView>(sqlQuery).ToList();
        }

        public List<EPGUStatementStatusNoteView> GetByStatusCodeAndServiceCode(long statusCode, string serviceCode, int regionCode)
        {
            string sqlQuery = string.Format("SELECT * FROM {0} WHERE ServiceCode='{1}' AND StatusCode={2} AND RegionCode={3} ORDER BY {4}", viewName, EscapeSqlLiteral(serviceCode), statusCode.ToString(), regionCode.ToString(), orderBy);
            return this._unitOfWork.ExecuteQuery<EPGUStatementStatusNoteView>(sqlQuery).ToList();
        }

        public List<EPGUStatementStatusNoteView> GetByServiceCode(string serviceCode, int regionCode)
        {
            string sqlQuery = string.Format("SELECT * FROM {0} WHERE ServiceCode='{1}' AND RegionCode={2} ORDER BY {3}", viewName, EscapeSqlLiteral(serviceCode), regionCode.ToString(), orderBy);
            return this._unitOfWork.ExecuteQuery<EPGUStatementStatusNoteView>(sqlQuery).ToList();
        }

        public List<EPGUStatementStatusNoteView> GetByCodeAndReasonCode(int code, int? reasonCode, string serviceCode, int regionCode)
        {
            // A null reasonCode drops the ReasonCode condition. With code 3 and a null reason the
            // filter reads WHERE Code=3 AND ServiceCode=..., and with reason 5 it reads WHERE
            // Code=3 AND ReasonCode=5 AND ServiceCode=....
            string sqlQuery = string.Format("SELECT * FROM {0} WHERE Code={1}{2} AND ServiceCode='{3}' AND RegionCode={4} ORDER BY {5}", viewName, code.ToString(), reasonCode == null ? string.Empty : " AND ReasonCode=" + reasonCode.ToString(), EscapeSqlLiteral(serviceCode), regionCode.ToString(), orderBy);
            return this._unitOfWork.ExecuteQuery<EPGUStatementStatusNoteView>(sqlQuery).ToList();
        }

        public override void DeleteAndCommit(EPGUStatementStatusNoteView entity)
        {
            // The view row itself is not deleted. The note with the same Id is looked up and
            // removed, and First throws if no such note exists.
            this._unitOfWork.DbSet<EPGUStatementStatusNote>().Remove(this._unitOfWork.DbSet<EPGUStatementStatusNote>().First(x => x.Id == entity.Id));
            this._unitOfWork.SaveChanges();
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubling each quote keeps an apostrophe inside the quoted literal, so O'B becomes
            // O''B. Null stays null, and string.Format then inserts nothing between the quotes.
            return value == null ? null : value.Replace("'", "''");
        }
	}
}
