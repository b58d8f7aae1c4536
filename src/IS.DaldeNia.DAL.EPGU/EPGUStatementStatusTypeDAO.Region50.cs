/*
 * For region 50, picks a set of status types for a statement from its service name and current
 * status code, and loads those rows from EPGUStatementStatusTypeSet. GetForRegion50 tests the
 * service name against a chain of groups and enters the first that matches. Inside a group, a
 * switch on the status code picks a fixed list of Ids, or isAllStatus returns one combined list
 * for the whole group. Each list is run as a literal SQL query through _unitOfWork.ExecuteQuery
 * and copied into a List. An unmatched service or status returns a new empty list without touching
 * the database.
 */
using System.Collections.Generic;
using System.Linq;

using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Обработчик данных для справочника типов состояний заявки
    /// </summary>
    public partial class EPGUStatementStatusTypeDAO : AbstractDAO<EPGUStatementStatusType>, IEPGUStatementStatusTypeDAO
    {
        /// <summary>
        /// Returns the status types mapped to statusCode within the epguService group, or every
        /// type used by that group when isAllStatus is true. A null statusCode matches no case
        /// label and yields an empty list. A null epguService fails every equality test and every
        /// List.Contains check, so control falls to the final empty return. Only one branch runs
        /// per call, because each group either returns from its switch, returns from its else
        /// branch, or returns an empty list.
        /// </summary>
        public List<EPGUStatementStatusType> GetForRegion50(long? statusCode, string epguService, bool isAllStatus = false)
        {
            // CarRegistrationMain has its own block because its table differs from the next
            // group's. Here 57 leads to 70, 3 and 4, and 70 is mapped. Tracing a path: 6 gives 81
            // or 22, then 22 gives 801 or 79, then 79 gives 25 or 7, then 25 gives 23, then 23
            // gives 7, then 7 gives 57.
            if (epguService == "CarRegistrationMain")
            {
                // When isAllStatus is false, only the Ids mapped to the current status code are
                // returned.
                if (!isAllStatus)
                {
                    // statusCode is a nullable long, so the integer case constants are compared as
                    // long values, and null reaches none of them.
                    switch (statusCode)
                    {
                        // Status 6 and status 78 below map to the same pair, 81 and 22. Both enter
                        // the chain at the same point.
                        case 6: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 78: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        // 81 leads only to 4. Ids 4 and 3 have no case of their own, so passing
                        // either one back in returns an empty list.
                        case 81: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 22: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (801,79)").ToList();
                        case 801: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 79: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (25,7)").ToList();
                        case 25: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (23)").ToList();
                        case 23: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7)").ToList();
                        case 7: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (57)").ToList();
                        // In this block 57 offers 70 as well as 3 and 4. The shared registration
                        // group below offers only 3 and 4 after 57.
                        case 57: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (70,3,4)").ToList();
                        case 70: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();
                        // 100 is not returned by any case in this block, yet it is accepted as an
                        // input and maps to 4.
                        case 100: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                    }
                    // Reached for any code without a case label, such as 3, 4 or null. No query is
                    // sent in that case.
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // The combined list is exactly the union of the Ids that the cases above
                    // return. It leaves out the input-only codes 6, 78 and 100, so those rows
                    // never appear in the full list.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22,4,801,79,25,23,70,7,57,3)").ToList();
                }
            }

            // Four registration services share one table. It matches CarRegistrationMain except in
            // two places: 57 offers only 3 and 4, and 70 has no case. A new service name added to
            // this list takes on the whole table.
            if (new List<string> { "CarRegistrationUsedDuplicate", "CarRegistrationEdit", "CarRegistrationExperimental", "CarRegistrationAggregate" }.Contains(epguService))
            {
                if (!isAllStatus)
                {
                    switch (statusCode)
                    {
                        case 6: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 78: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 81: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 22: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (801,79)").ToList();
                        case 801: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 79: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (25,7)").ToList();
                        case 25: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (23)").ToList();
                        case 23: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7)").ToList();
                        case 7: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (57)").ToList();
                        // Ends the chain at 3 or 4. This is the one case where this table differs
                        // from the one above.
                        case 57: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();
                        case 100: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                    }
                    // Codes with no label, including 70, which none of this group's cases returns,
                    // end here with an empty list.
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // The union of the returned Ids above. It has no 70, which matches the switch.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22,4,801,79,25,23,7,57,3)").ToList();
                }
            }

            // The deregistration and transit services follow the registration chain up to 79. From
            // there they branch to 25 or 38 instead of 7, and they end through 57 at 31 or 441,
            // then at 41. The inputs 15 and 53 are mapped, although no case in this group returns
            // them.
            if (new List<string> { "CarDeregistration", "CarDeregistrationWithWriteOff", "CarTransit", "CarDeregistrationWithExport" }.Contains(epguService))
            {
                if (!isAllStatus)
                {
                    switch (statusCode)
                    {
                        case 6: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 78: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 81: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 22: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (801,79)").ToList();
                        case 801: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        // 79 offers 25 or 38 here, while the registration groups offer 25 or 7.
                        case 79: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (25,38)").ToList();
                        case 25: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (23)").ToList();
                        // 23 leads to 38. Id 38 has no case label, so a later call with 38 returns
                        // an empty list.
                        case 23: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (38)").ToList();
                        case 15: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 53: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (57)").ToList();
                        // After 57 the chain splits into 31 and 441. Both of those lead on to 41.
                        case 57: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (31,441)").ToList();
                        case 100: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        // Case 31 has no body and falls into the 441 label, so both codes run the
                        // same query for 41.
                        case 31:
                        case 441: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (41)").ToList();
                    }
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // The union of all Ids this group's cases return, 441 and 38 included. The
                    // input-only codes 6, 78, 15, 53 and 100 are left out.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22,4,801,79,25,23,38,57,31,41,441)").ToList();
                }
            }

            // CarRequestInfo uses the deregistration table with one change: 57 offers 31 or 4
            // instead of 31 or 441, and 441 has no case.
            if (epguService == "CarRequestInfo")
            {
                if (!isAllStatus)
                {
                    switch (statusCode)
                    {
                        case 6: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 78: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 81: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 22: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (801,79)").ToList();
                        case 801: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 79: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (25,38)").ToList();
                        case 25: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (23)").ToList();
                        case 23: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (38)").ToList();
                        case 15: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 53: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (57)").ToList();
                        // Here 57 can end directly at 4 or go on to 31, instead of splitting to 31
                        // and 441.
                        case 57: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (31,4)").ToList();
                        case 100: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        // Only 31 leads to 41 in this group. A call with 441 falls through to the
                        // empty list.
                        case 31: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (41)").ToList();
                    }
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // Same as the deregistration union but without 441, matching the cases above.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22,4,801,79,25,23,38,57,31,41)").ToList();
                }
            }

            // CertificateIssueNew starts at 17 rather than 6. A traced path: 17 gives 18 or 81,
            // then 18 gives 792, 793, 801 or 4, then 792 gives 54 or 4, then 54 gives 3 or 4.
            if (epguService == "CertificateIssueNew")
            {
                if (!isAllStatus)
                {
                    switch (statusCode)
                    {
                        case 17: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (18,81)").ToList();
                        case 81: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        // The widest fan-out in this block: four Ids. Id 793 has no case label, so
                        // calling with 793 returns an empty list.
                        case 18: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (792,793,801,4)").ToList();
                        case 801: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        // The space after the comma inside the IN list has no effect on the query.
                        case 792: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (54, 4)").ToList();
                        case 54: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();
                        // 77 and the next case, 78, both offer 792 or 801.
                        case 77: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (792,801)").ToList();
                        case 78: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (792,801)").ToList();
                    }
                    // Codes such as 4, 3, 793 or null land here with an empty list.
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // Unlike the blocks above, this list also includes the input codes 17 and 77
                    // alongside every returned Id, but not 78.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (17,81,18,801,4,3,792,793,77,54)").ToList();
                }
            }

            // CertificateIssueChange has a short chain: 6 gives 39 or 441, then 39 gives 31 or
            // 441, then either 31 or 441 gives 41.
            if (epguService == "CertificateIssueChange")
            {
                if (!isAllStatus)
                {
                    switch (statusCode)
                    {
                        // 6 can skip 39 and go straight to 441.
                        case 6: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (39,441)").ToList();
                        case 39: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (31,441)").ToList();
                        // 31 falls through to the 441 label, so both codes end at 41.
                        case 31:
                        case 441: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (41)").ToList();
                    }
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // The list holds the input code 6 and every Id the cases return.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (6,39,31,441,41)").ToList();
                }
            }

            // Six attraction services share one table. It follows the registration chain up to 79,
            // which here offers only 25. Then 23 offers 70 or 7, and what follows 70 depends on
            // which of the six services is asking.
            if (new List<string> { "AttractionRegistration", "AttractionRegistrationRenew", "AttractionTempRegistration", "AttractionRegistrationSvrDuplicate", "AttractionRegistrationGrzDuplicate", "AttractionRegistrationInfo" }.Contains(epguService))
            {
                if (!isAllStatus)
                {
                    switch (statusCode)
                    {
                        case 6: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 78: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 81: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 22: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (801,79)").ToList();
                        case 801: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 79: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (25)").ToList();
                        case 25: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (23)").ToList();
                        // 23 can go to 70 or directly to 7. Both routes end at 3 or 4.
                        case 23: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (70,7)").ToList();
                        // The braces scope this case's two returns. Both exit the switch, so no
                        // break is needed.
                        case 70:
                            {
                                // For the duplicate and info services, 70 ends at 3 or 4. For
                                // AttractionRegistration, AttractionRegistrationRenew and
                                // AttractionTempRegistration, it passes through 7 on the next
                                // line, and 7 then gives 3 or 4.
                                if (epguService == "AttractionRegistrationSvrDuplicate" || epguService == "AttractionRegistrationGrzDuplicate" || epguService == "AttractionRegistrationInfo")
                                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();
                                return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (7)").ToList();
                            }
                        // 7 is the last step before 3 or 4 for the three services that route 70
                        // through it.
                        case 7: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();
                        case 100: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                    }
                    // Unmapped codes, including 78 only if it were missing, end here. In this
                    // group 78 is mapped, so it does not.
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // The union of returned Ids for all six services together, regardless of the
                    // service-specific split at 70.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22,4,801,79,25,23,70,7,3)").ToList();
                }
            }

            // AttractionDeregistration has no 78, 801 or 79 cases. From 22 it goes straight to 25,
            // and the chain runs 25, 23, 70, then 3 or 4.
            if (epguService == "AttractionDeregistration")
            {
                if (!isAllStatus)
                {
                    switch (statusCode)
                    {
                        case 6: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 81: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        // Unlike the other groups, 22 skips 801 and 79 and leads only to 25.
                        case 22: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (25)").ToList();
                        case 25: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (23)").ToList();
                        case 23: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (70)").ToList();
                        case 70: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();
                        // 100 maps to 4 in this group too, while 78 has no case here and returns
                        // an empty list.
                        case 100: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                    }
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // The union of returned Ids. There is no 801 or 79, because no case here
                    // produces them.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22,4,25,23,70,3)").ToList();
                }
            }

            // AttractionRegistrationSvrChange follows the attraction chain, but 23 offers 70, 3 or
            // 4. After that, 70 offers 3 or 4, and 7 is never used.
            if (epguService == "AttractionRegistrationSvrChange")
            {
                if (!isAllStatus)
                {
                    switch (statusCode)
                    {
                        case 6: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 78: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22)").ToList();
                        case 81: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 22: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (801,79)").ToList();
                        case 801: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                        case 79: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (25)").ToList();
                        case 25: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (23)").ToList();
                        // From 23 the chain can end at once at 3 or 4, or go on through 70.
                        case 23: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (70,3,4)").ToList();
                        case 70: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (3,4)").ToList();
                        case 100: return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (4)").ToList();
                    }
                    return new List<EPGUStatementStatusType>();
                }
                else
                {
                    // The union of returned Ids for this service. It has no 7 and no 57.
                    return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>($@"SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (81,22,4,801,79,25,23,70,3)").ToList();
                }
            }

            // Reached when the service name matches none of the groups above, or is null. An empty
            // list is returned and no query is run.
            return new List<EPGUStatementStatusType>();
        }
    }
}
