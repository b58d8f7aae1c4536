/*
 * Reads EPGU statement status type rows through the inherited DbSet, matching on code, reason
 * code, prefix, service type and a model flag, or on ids. Each method builds and runs its own
 * query. The "new model" variants select rows whose IsNewModel is true; the others select rows
 * where it is null. List lookups by ids or service types return untracked entities, while the
 * single-row lookups return entities tracked by the context.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.DAL.Common;

#endregion

namespace IS.DaldeNia.DAL.EPGU
{
    public partial class EPGUStatementStatusTypeDAO :
        AbstractDAO<EPGUStatementStatusType>,
        IEPGUStatementStatusTypeDAO
    {
        /// <summary>
        /// Each part of the struct must match exactly, so a null ReasonCode or PrefixCode matches
        /// only rows where that column is null.
        /// </summary>
        public EPGUStatementStatusType GetByStatuCodeStruct(StatementStatusTypeCodeStruct codeStruct, long? serviceType_Id, bool? isNewStatusModel)
        {
            try
            {
                var query = DbSet.Where(x => x.Code == codeStruct.Code && x.EPGUServiceType_Id == serviceType_Id);


                if (codeStruct.ReasonCode == null)
                    query = query.Where(x => x.ReasonCode == null);
                else
                    query = query.Where(x => x.ReasonCode == codeStruct.ReasonCode);

                if (codeStruct.PrefixCode == null)
                    query = query.Where(x => x.PrefixCode == null);
                else
                    query = query.Where(x => x.PrefixCode == codeStruct.PrefixCode);

                // False and null both select rows whose IsNewModel is null, so rows stored with
                // false never match here.
                if (isNewStatusModel == true)
                    query = query.Where(x => x.IsNewModel == true);
                else
                    query = query.Where(x => x.IsNewModel == null);

                // Returns null when nothing matches and throws when more than one row matches;
                // that exception is rewrapped below.
                return query.SingleOrDefault();
            }
            catch (System.InvalidOperationException exception)
            {
                // The message joins code, a dot with the reason code, and the prefix: Code 3,
                // ReasonCode 5, PrefixCode "A" gives "3.5A".
                throw new InvalidOperationException(string.Format("Не найден тип статуса по коду {0}{1}{2} ", codeStruct.Code, codeStruct.ReasonCode == null ? string.Empty : "." + codeStruct.ReasonCode.ToString(), codeStruct.PrefixCode != null ? codeStruct.PrefixCode : string.Empty), exception);
            }
        }

        public List<EPGUStatementStatusType> GetByIds(List<long> ids)
        {
            // AsNoTracking means changes made to the returned entities are not picked up by the
            // context.
            return DbSet.Where(x => ids.Contains(x.Id)).AsNoTracking().ToList();
        }

        public string GetNameById(long? id)
        {
            // A null id returns null without querying; otherwise this is the first name found, or
            // null.
            if (id.HasValue)
                return _unitOfWork.ExecuteQuery<string>(String.Format("SELECT Name FROM EPGUStatementStatusTypeSet WHERE Id={0}", id)).FirstOrDefault();
            return null;
        }

        /// <summary>
        /// Here a null reason code or an empty prefix leaves that column unfiltered, and only
        /// new-model rows are considered; any one of several matches may be returned.
        /// </summary>
        public EPGUStatementStatusType GetStatementStatusByCode(int code, long? serviceType_Id, int? reasonCode, string prefix = null)
        {
            if (reasonCode.HasValue)
            {
                if (String.IsNullOrEmpty(prefix)) return DbSet.Where(p => p.Code == code && p.ReasonCode == reasonCode && p.EPGUServiceType_Id == serviceType_Id && p.IsNewModel == true).FirstOrDefault();
                else return DbSet.Where(p => p.Code == code && p.ReasonCode == reasonCode && p.EPGUServiceType_Id == serviceType_Id && p.PrefixCode == prefix && p.IsNewModel == true).FirstOrDefault();
            }
            else
            {
                if (String.IsNullOrEmpty(prefix)) return DbSet.Where(p => p.Code == code && p.EPGUServiceType_Id == serviceType_Id && p.IsNewModel == true).FirstOrDefault();
                else return DbSet.Where(p => p.Code == code && p.EPGUServiceType_Id == serviceType_Id && p.PrefixCode == prefix && p.IsNewModel == true).FirstOrDefault();
            }
        }

        /// <summary>
        /// Despite the parameter name, this matches on Id.
        /// </summary>
        public EPGUStatementStatusType GetStatementStatusByCode(long code)
        {
            return DbSet.Where(x => x.Id == code).FirstOrDefault();
        }

        public List<EPGUStatementStatusType> GetStatementStatusByCodeAndReason(int code, long? serviceType_Id, int reasonCode)
        {

            // Prefix and model flag are not filtered, so all such rows are returned.
            return DbSet.Where(p => p.Code == code && p.ReasonCode == reasonCode && p.EPGUServiceType_Id == serviceType_Id).ToList();
        }

        public List<EPGUStatementStatusType> GetByServiceTypeIds(List<long> serviceTypeIds, bool? isNewModel)
        {
            // Rows with no service type never match the id list.
            if (isNewModel == true)
                return DbSet.Where(x => serviceTypeIds.Contains(x.EPGUServiceType_Id.Value) && x.IsNewModel == true).AsNoTracking().ToList();

            return DbSet.Where(x => serviceTypeIds.Contains(x.EPGUServiceType_Id.Value) && x.IsNewModel == null).AsNoTracking().ToList();
        }
    }
}
