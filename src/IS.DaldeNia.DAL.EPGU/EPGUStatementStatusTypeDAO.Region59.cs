/*
 * Looks up statement status type rows in two ways. GetForRegion59 maps a service group and current
 * status code to a fixed list of status Ids and loads those rows with raw SQL through
 * `_unitOfWork`. GetStatementStatusByListCodes narrows DbSet by service type, matches the rows in
 * memory against (Code, ReasonCode, PrefixCode) triples, and hands the matches to
 * FilterByTypeModel. FilterByTypeModel reads region option 368 through a RegionOptionDAO that
 * shares the same unit of work, and uses its value to choose between rows flagged by IsNewModel
 * and rows that have no flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Enums;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public partial class EPGUStatementStatusTypeDAO : AbstractDAO<EPGUStatementStatusType>, IEPGUStatementStatusTypeDAO
    { 
        /// <summary>
        /// The service group picks a branch, and inside it a chain of equality checks on statusCode
        /// picks one hard-coded Id list for the query. For example, Salary with statusCode 8
        /// returns the rows with Ids 88, 3, 4 and 44. Each branch either returns or throws, so no
        /// call ends with an empty list because a code was unknown.
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion59(long? statusCode, long? serviceGroup_Id)
        {
            // A null service group skips the switch and goes straight to the final throw.
            if (serviceGroup_Id != null)
            {
                // The long is cast to the enum without any range check. A value that matches no
                // case leaves the switch and also reaches the final throw.
                switch ((ServiceGroup) serviceGroup_Id)
                {
                    case ServiceGroup.Salary:

                        // Null and 0 are handled the same way and both yield only Id 1. The same
                        // check opens every branch.
                        if (statusCode == null || statusCode == 0)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1)").ToList();

                        if (statusCode == 1) 
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (11, 4)").ToList();

                        if (statusCode == 11)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4,3,44)").ToList();

                        if (statusCode == 8)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,3,4,44)").ToList();

                        if (statusCode == 88)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4,44)").ToList();

                        if (statusCode == 3)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4,44)").ToList();

                        if (statusCode == 4)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();

                        if (statusCode == 44)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();

                        // A statusCode outside the chain throws instead of returning an empty
                        // list. Salary has no branch for 7 or 777, so either code ends here.
                        throw new NotSupportedException("GetEPGUForRegion59. Неизвестный statusCode");

                    // ONPD repeats the Salary table but adds 777 to the lists for 11, 8 and 88. It
                    // also has its own 777 case, which returns 3, 4 and 44.
                    case ServiceGroup.ONPD:
                        if (statusCode == null || statusCode == 0)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1)").ToList();

                        if (statusCode == 1)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (11, 4)").ToList();

                        if (statusCode == 11)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4,3,44,777)").ToList();

                        if (statusCode == 8)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,3,4,44,777)").ToList();

                        if (statusCode == 88)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4,44,777)").ToList();

                        if (statusCode == 777)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4,44)").ToList();

                        if (statusCode == 3)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4,44)").ToList();

                        if (statusCode == 4)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();

                        if (statusCode == 44)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();

                        throw new NotSupportedException("GetEPGUForRegion59. Неизвестный statusCode");

                    // Limit and LimitAdjustment share one table that adds 7 to the lists for 11, 8
                    // and 88. Code 7 returns the same list as 11, and that list includes 7 itself.
                    case ServiceGroup.Limit:
                    case ServiceGroup.LimitAdjustment:
                        if (statusCode == null || statusCode == 0)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (1)").ToList();

                        if (statusCode == 1)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (11, 4)").ToList();

                        if (statusCode == 11)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,4,3,44)").ToList();

                        if (statusCode == 7)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,4,3,44)").ToList();

                        if (statusCode == 8)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (88,7,3,4,44)").ToList();

                        if (statusCode == 88)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7,3,4,44)").ToList();

                        if (statusCode == 3)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4,44)").ToList();

                        if (statusCode == 4)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,44)").ToList();

                        if (statusCode == 44)
                            return _unitOfWork
                                .ExecuteQuery<EPGUStatementStatusType>(
                                    "SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();

                        throw new NotSupportedException("GetEPGUForRegion59. Неизвестный statusCode");
                }
            }
            // The message includes the raw serviceGroup_Id, which interpolates as empty text when
            // the value is null.
            throw new NotSupportedException($"Неподдерживаемый ServiceGroup при установке статуса (регион 59): {serviceGroup_Id}.");
        }

        /// <summary>
        /// Returns status rows whose (Code, ReasonCode, PrefixCode) triple appears in codes,
        /// limited to one service type. The result then goes through the model-option filter.
        /// </summary>
        public List<EPGUStatementStatusType> GetStatementStatusByListCodes(List<StatusTypeCode> codes,
            long? serviceTypeId)
        {
            IQueryable<EPGUStatementStatusType> query = null;
            // A null serviceTypeId matches only rows whose EPGUServiceType_Id is null, not rows of
            // every service type.
            if (serviceTypeId == null)
                query = DbSet.Where(x => x.EPGUServiceType_Id == null);
            else query = DbSet.Where(x => x.EPGUServiceType_Id == serviceTypeId);

            // AsEnumerable ends the database query here, so every row for the service type is
            // loaded and the join with codes runs in memory. Anonymous keys compare all three
            // properties by value. Code is cast to int? because both key types must match for the
            // join to compile. If codes holds the same triple twice, the matching row appears
            // twice.
            var data =
               query
                    .AsEnumerable()
                    .Join(codes,
                        p => new {Code = p.Code, ReasonCode = p.ReasonCode, PrefixCode = p.PrefixCode},
                        c => new {Code = (int?) c.Code, ReasonCode = c.ReasonCode, PrefixCode = c.PrefixCode},
                        (p, c) => p)
                       .ToList();
            // Any duplicates from the join are passed on to the filter unchanged.
            return FilterByTypeModel(data);
        }

        /// <summary>
        /// Keeps or drops rows according to their IsNewModel flag and the region option. The input
        /// order is preserved.
        /// </summary>
        private List<EPGUStatementStatusType> FilterByTypeModel(List<EPGUStatementStatusType> listStatusTypes)
        {
            var resultListStatusTypes = new List<EPGUStatementStatusType>();
            // The option is read again on every call, and its ValueData is compared as a string.
            var newStatusModelOption = (new RegionOptionDAO(_unitOfWork)).Get(368).ValueData;

            // Only the exact string "0" selects this branch. Any other value, including null,
            // takes the else path.
            if (newStatusModelOption == "0")
            {
                // Only rows with no flag survive here. Rows with IsNewModel set to true or false
                // are both dropped.
                resultListStatusTypes = listStatusTypes.Where(x => x.IsNewModel == null).ToList();
            }
            else
            {
                foreach (var type in listStatusTypes)
                {
                    // Rows flagged true are always kept, whatever else the input holds.
                    if (type.IsNewModel == true)
                    {
                        resultListStatusTypes.Add(type);
                        continue;
                    }

                    // An unflagged row is kept only if the input has no row flagged true with the
                    // same triple. For example, rows (Code 5, null) and (Code 5, true) reduce to
                    // the flagged one. Rows flagged false meet neither condition and are dropped
                    // in this branch too.
                    if (type.IsNewModel == null &&
                        !listStatusTypes.Exists(x =>
                            x.IsNewModel == true && x.Code == type.Code && x.ReasonCode == type.ReasonCode &&
                            x.PrefixCode == type.PrefixCode))
                        resultListStatusTypes.Add(type);
                }
            }

            // In the first branch this is the new list from ToList, and in the second it is the
            // list built by the loop.
            return resultListStatusTypes;
        }
    }
}
