/*
 * Works out which statement statuses may follow a given current status for the service types
 * listed here, and loads those status records from the EPGUStatementStatusTypeSet table. The
 * single method first picks a branch by serviceTypeId, then walks a chain of if statements on
 * statusCode. The first match runs a fixed SELECT with a literal Id list through
 * _unitOfWork.ExecuteQuery and returns the rows as a list. A null or zero statusCode yields the
 * branch's starting status, and fromPortal matters only for a few statuses, where a portal caller
 * gets an empty list with no query. A status with no entry in its branch, service type 7705, and
 * any unlisted service type all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.Operation;

namespace IS.DaldeNia.DAL.EPGU
{
    public partial class EPGUStatementStatusTypeDAO : AbstractDAO<EPGUStatementStatusType>, IEPGUStatementStatusTypeDAO
    {
        /// <summary>
        /// Returns the statuses a statement may move to from statusCode under serviceTypeId. Each
        /// result comes from one ExecuteQuery call with constant SQL, so statusCode only decides
        /// which query runs and never enters the SQL text. A listed Id that has no row in the table
        /// is simply missing from the result. No query has ORDER BY, so row order is whatever the
        /// database returns. The outcome is a list, possibly empty, or a NotSupportedException.
        /// </summary>
        public List<EPGUStatementStatusType> GetEPGUForRegion77(long? serviceTypeId, long? statusCode, int? codeStatusType, int? reasonCode, string prefixCode, bool fromPortal)
        {
            // Service type 7701 is a single chain with a few forks. For example, null leads to
            // 770104001, then to 770105001, then to a choice of 770770401 or 770103001; picking
            // 770770401 leads on to 770770501 and its four options. Every id in this branch ends
            // in the same two digits as 7701.
            if (serviceTypeId == 7701)
            {
                // Null and zero both mean the statement has no status yet, so the only option is
                // the branch's first status. This test must stay first: a null statusCode compares
                // false against every later constant and would otherwise fall through to the
                // final-status exception.
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104001)").ToList();

                if (statusCode == 770104001) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105001)").ToList();

                // This is a fork. Of the two results, only 770770401 has an entry below; choosing
                // 770103001 makes the next call throw as a final status.
                if (statusCode == 770105001) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770401, 770103001)").ToList();

                if (statusCode == 770770401) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770501)").ToList();

                // Of these four options only 771060301 continues the chain. 771080101, 771080201
                // and 771080401 have no entry in this branch, so they are final.
                if (statusCode == 770770501) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060301, 771080101, 771080201, 771080401)").ToList();

                if (statusCode == 771060301) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160301)").ToList();

                // No list other than the one for 771060301 returns 771160301. From it, 770105201
                // continues and 771080301 is final.
                if (statusCode == 771160301) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105201, 771080301)").ToList();

                if (statusCode == 770105201) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107501, 770108601)").ToList();

                // 770107501 and the next entry, 770108601, both lead to the single status
                // 770770001, which has no entry and so ends the chain.
                if (statusCode == 770107501) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770001)").ToList();

                if (statusCode == 770108601) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770001)").ToList();

                // Any statusCode with no entry above lands here. That includes the branch's end
                // points and also codes from another service type, such as 770104002 passed with
                // 7701. The message says the status is final, so the exception alone does not tell
                // these cases apart.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7702 adds portal-dependent steps, where the result for 771051202 and
            // 771051102 depends on fromPortal. Its opening steps, 770104002 through 770770502,
            // follow the 7701 chain.
            if (serviceTypeId == 7702)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104002)").ToList();

                if (statusCode == 770104002) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105002)").ToList();

                if (statusCode == 770105002) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770402, 770103002)").ToList();

                if (statusCode == 770770402) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770502)").ToList();

                // There are six options here, against four in 7701. Four of them have entries
                // below; 771080102 and 771080202 have none.
                if (statusCode == 770770502) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060402, 771051202, 771051102, 771060302, 771080102, 771080202)").ToList();

                if (statusCode == 771060402) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160402)").ToList();

                // These are the options from 770770502 minus 771060402, so 771060402 cannot be
                // chosen again after its follow-up 771160402.
                if (statusCode == 771160402) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771051202, 771051102, 771060302, 771080102, 771080202)").ToList();

                // A portal caller gets a new empty list with no database call. This differs from a
                // final status: nothing is offered, yet no exception is raised. The next line
                // covers the other flag value, so 771051202 never reaches the throw.
                if (statusCode == 771051202 && fromPortal) return new List<EPGUStatementStatusType>();

                // A non-portal caller may move 771051202 on to 771060102 or 771080402; only the
                // first has an entry below.
                if (statusCode == 771051202 && !fromPortal) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060102, 771080402)").ToList();

                // 778111202 gives the same two options as a non-portal 771051202, with no
                // fromPortal check. None of the lists in this method returns 778111202, so
                // following this method's results never leads to it.
                if (statusCode == 778111202) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060102, 771080402)").ToList();

                if (statusCode == 771060102) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160102)").ToList();

                // This five-option set recurs below, for 771160302 and 778011202, and with
                // 771080302 added for a non-portal 771051102.
                if (statusCode == 771160102) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105202, 771080502, 771080602, 771080702, 771080802)").ToList();

                if (statusCode == 771051102 && fromPortal) return new List<EPGUStatementStatusType>();

                // Adds 771080302 to the five options shared with 771160102. A portal caller has
                // already received an empty list on the line before.
                if (statusCode == 771051102 && !fromPortal) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105202, 771080302, 771080502, 771080602, 771080702, 771080802)").ToList();

                if (statusCode == 771060302) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160302)").ToList();

                if (statusCode == 771160302) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105202, 771080502, 771080602, 771080702, 771080802)").ToList();

                // 778011102 and the next entry, 778011202, like 778111202, never appear in a
                // result list here. 778011102 leads only to 771080302, which has no entry and is
                // final.
                if (statusCode == 778011102) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771080302)").ToList();

                if (statusCode == 778011202) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105202, 771080502, 771080602, 771080702, 771080802)").ToList();

                // Four of the lists above return 770105202. From it, 770107502 and 770108602 go on
                // to 770770002, while 771080902 has no entry and is final.
                if (statusCode == 770105202) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107502, 770108602, 771080902)").ToList();

                if (statusCode == 770107502) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770002)").ToList();

                if (statusCode == 770108602) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770002)").ToList();

                // The final-status throw for 7702. Among this branch's codes it covers 770103002,
                // 770770002, 771080402 and the 7710801 to 7710809 family returned above.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7704 repeats the 7702 pattern with ids ending in 04, with one
            // difference at 770770504. Its list also holds 770105204 and 771080504 to 771080804,
            // so a statement can skip the 771060404, 771051204 and 771051104 steps and go straight
            // to them.
            if (serviceTypeId == 7704)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104004)").ToList();

                if (statusCode == 770104004) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105004)").ToList();

                if (statusCode == 770105004) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770404, 770103004)").ToList();

                if (statusCode == 770770404) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770504)").ToList();

                // There are ten options. Only 771060404, 771051204, 771051104 and 770105204 have
                // entries below; the other six are final.
                if (statusCode == 770770504) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060404, 771051204, 771051104, 770105204, 771080104, 771080204, 771080504, 771080604, 771080704, 771080804)").ToList();

                if (statusCode == 771060404) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160404)").ToList();

                // These are the options from 770770504 without 771060404, so that step is not
                // offered again after its follow-up 771160404.
                if (statusCode == 771160404) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771051204, 771051104, 770105204, 771080104, 771080204, 771080504, 771080604, 771080704, 771080804)").ToList();

                // For 771051204 a portal caller gets an empty list with no query. Non-portal
                // callers are handled on the next line, so the two lines together cover both flag
                // values.
                if (statusCode == 771051204 && fromPortal) return new List<EPGUStatementStatusType>();

                if (statusCode == 771051204 && !fromPortal) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060104, 771080404)").ToList();

                // Same options as a non-portal 771051204, with no fromPortal check. No list in
                // this method returns 778111204.
                if (statusCode == 778111204) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060104, 771080404)").ToList();

                if (statusCode == 771060104) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160104)").ToList();

                // This five-option set recurs for 778011204, and with 771080304 added for a
                // non-portal 771051104.
                if (statusCode == 771160104) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105204, 771080504, 771080604, 771080704, 771080804)").ToList();

                if (statusCode == 771051104 && fromPortal) return new List<EPGUStatementStatusType>();

                // A non-portal caller from 771051104 gets the five options of 771160104 plus
                // 771080304.
                if (statusCode == 771051104 && !fromPortal) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105204, 771080304, 771080504, 771080604, 771080704, 771080804)").ToList();

                // 778011104 leads only to 771080304, which is final. The next entry, 778011204,
                // gives the same five options as 771160104.
                if (statusCode == 778011104) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771080304)").ToList();

                if (statusCode == 778011204) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105204, 771080504, 771080604, 771080704, 771080804)").ToList();

                // 770105204 is offered from 770770504, 771160404, 771160104, 771051104 and
                // 778011204. From it only 770107504 and 770108604 continue, and both go to
                // 770770004.
                if (statusCode == 770105204) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107504, 770108604, 771080904)").ToList();

                if (statusCode == 770107504) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770004)").ToList();

                if (statusCode == 770108604) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770004)").ToList();

                // Any 7704 code not matched above is treated as final here. That includes
                // 770770004, the end of every route through this branch.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7705 throws before statusCode is looked at, so even a null status gets
            // no starting status. The message says that status changes are not possible for this
            // statement type.
            if (serviceTypeId == 7705)
            {
                throw new NotSupportedException("Перевод статусов для данного типа заявления невозможен");
            }

            // Service type 7706 is the 7704 branch with ids ending in 06. The lists match entry
            // for entry, including the ten-option list at 770770506 and the portal checks.
            if (serviceTypeId == 7706)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104006)").ToList();

                if (statusCode == 770104006) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105006)").ToList();

                if (statusCode == 770105006) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770406, 770103006)").ToList();

                if (statusCode == 770770406) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770506)").ToList();

                // As in 7704, the options 771060406, 771051206, 771051106 and 770105206 continue;
                // the other six are final.
                if (statusCode == 770770506) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060406, 771051206, 771051106, 770105206, 771080106, 771080206, 771080506, 771080606, 771080706, 771080806)").ToList();

                if (statusCode == 771060406) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160406)").ToList();

                if (statusCode == 771160406) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771051206, 771051106, 770105206, 771080106, 771080206, 771080506, 771080606, 771080706, 771080806)").ToList();

                // A portal caller gets an empty list with no query; the next line handles the
                // non-portal case for the same code.
                if (statusCode == 771051206 && fromPortal) return new List<EPGUStatementStatusType>();

                if (statusCode == 771051206 && !fromPortal) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060106, 771080406)").ToList();

                // 778111206 gives the same options as a non-portal 771051206, and no list here
                // returns it.
                if (statusCode == 778111206) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060106, 771080406)").ToList();

                if (statusCode == 771060106) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160106)").ToList();

                if (statusCode == 771160106) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105206, 771080506, 771080606, 771080706, 771080806)").ToList();

                if (statusCode == 771051106 && fromPortal) return new List<EPGUStatementStatusType>();

                // A non-portal caller from 771051106 gets the five-option set of 771160106 plus
                // 771080306.
                if (statusCode == 771051106 && !fromPortal) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105206, 771080306, 771080506, 771080606, 771080706, 771080806)").ToList();

                if (statusCode == 778011106) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771080306)").ToList();

                if (statusCode == 778011206) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105206, 771080506, 771080606, 771080706, 771080806)").ToList();

                // Only 770107506 and 770108606 continue, both to 770770006. 771080906 has no entry
                // and is final.
                if (statusCode == 770105206) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107506, 770108606, 771080906)").ToList();

                if (statusCode == 770107506) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770006)").ToList();

                if (statusCode == 770108606) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770006)").ToList();

                // The final-status throw for 7706, reached for any code not matched above,
                // including 770770006.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7707 follows the 7701 chain with ids ending in 07 and has no fromPortal
            // checks. The one difference is at 770105207, which also offers 771080407, an option
            // already offered from 770770507.
            if (serviceTypeId == 7707)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104007)").ToList();

                if (statusCode == 770104007) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105007)").ToList();

                if (statusCode == 770105007) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770407, 770103007)").ToList();

                if (statusCode == 770770407) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770507)").ToList();

                // Of these four options only 771060307 has an entry; the other three are final.
                if (statusCode == 770770507) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060307, 771080107, 771080207, 771080407)").ToList();

                if (statusCode == 771060307) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160307)").ToList();

                // From 771160307 the choices are 770105207, which continues, or 771080307, which
                // is final.
                if (statusCode == 771160307) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105207, 771080307)").ToList();

                if (statusCode == 770105207) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107507, 770108607, 771080407)").ToList();

                if (statusCode == 770107507) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770007)").ToList();

                // 770108607 joins 770107507 at 770770007, the end of this chain.
                if (statusCode == 770108607) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770007)").ToList();

                // Any 7707 code not listed above is treated as final.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7711 has the 7702 shape with ids ending in 11, but its lists are
            // shorter. 770770511 offers no 771060311, the 771160111 set lacks 771080711, and
            // 770105211 offers no 771080911.
            if (serviceTypeId == 7711)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104011)").ToList();

                if (statusCode == 770104011) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105011)").ToList();

                if (statusCode == 770105011) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770411, 770103011)").ToList();

                if (statusCode == 770770411) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770511)").ToList();

                // There are five options. 771060411, 771051211 and 771051111 continue; 771080111
                // and 771080211 are final.
                if (statusCode == 770770511) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060411, 771051211, 771051111, 771080111, 771080211)").ToList();

                if (statusCode == 771060411) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160411)").ToList();

                if (statusCode == 771160411) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771051211, 771051111, 771080111, 771080211)").ToList();

                // As in 7702, a portal caller gets an empty list for 771051211, and the next line
                // covers non-portal callers.
                if (statusCode == 771051211 && fromPortal) return new List<EPGUStatementStatusType>();

                if (statusCode == 771051211 && !fromPortal) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060111, 771080411)").ToList();

                // Same two options as a non-portal 771051211, with no fromPortal check. No list
                // here returns 778111211.
                if (statusCode == 778111211) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060111, 771080411)").ToList();

                if (statusCode == 771060111) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160111)").ToList();

                // Of these four options only 770105211 has its own entry.
                if (statusCode == 771160111) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105211, 771080511, 771080611, 771080811)").ToList();

                if (statusCode == 771051111 && fromPortal) return new List<EPGUStatementStatusType>();

                // A non-portal caller from 771051111 gets the 771160111 set plus 771080311.
                if (statusCode == 771051111 && !fromPortal) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105211, 771080311, 771080511, 771080611, 771080811)").ToList();

                // 778011111 leads only to 771080311, which is final. The next entry, 778011211,
                // gives the same four options as 771160111.
                if (statusCode == 778011111) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771080311)").ToList();

                if (statusCode == 778011211) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105211, 771080511, 771080611, 771080811)").ToList();

                // There are two options, and both go on to 770770011, which ends the chain.
                if (statusCode == 770105211) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107511, 770108611)").ToList();

                if (statusCode == 770107511) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770011)").ToList();

                if (statusCode == 770108611) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770011)").ToList();

                // The final-status throw for 7711, for any code not matched above.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7708 shares the opening steps up to 770770508, then runs a second stage
            // through 770115208 and 770115308. That stage has loops: 771160308 may lead back to
            // 771060308, and 771160408 back to 771060408. The branch has no fromPortal checks.
            if (serviceTypeId == 7708)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104008)").ToList();

                if (statusCode == 770104008) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105008)").ToList();

                if (statusCode == 770105008) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770408, 770103008)").ToList();

                if (statusCode == 770770408) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770508)").ToList();

                // There are three options. 771060108 and 771060208 continue; 771080108 is final.
                if (statusCode == 770770508) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060108, 771060208, 771080108)").ToList();

                if (statusCode == 771060108) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160108)").ToList();

                // After 771060108 and its follow-up 771160108, the choice narrows to 771060208 or
                // 771080108, which is final.
                if (statusCode == 771160108) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060208, 771080108)").ToList();

                if (statusCode == 771060208) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160208)").ToList();

                // 771160208 has one option, 770115208, which is the entry point of the second
                // stage.
                if (statusCode == 771160208) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770115208)").ToList();

                // There are three options: 770115308 directly, or 771060308 or 771060408, each of
                // which has its own follow-up.
                if (statusCode == 770115208) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770115308, 771060308, 771060408)").ToList();

                if (statusCode == 771060308) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160308)").ToList();

                // 771160308 can return to 771060308, so that pair can repeat any number of times.
                // For example: 771060308, 771160308, 771060308, 771160308, then 770115308.
                // Choosing 771060408 or 770115308 leaves the loop.
                if (statusCode == 771160308) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060308, 771060408, 770115308)").ToList();

                if (statusCode == 771060408) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160408)").ToList();

                // This is a second loop: 771160408 can go back to 771060408 or on to 770115308.
                // 771060308 is not offered from here.
                if (statusCode == 771160408) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060408, 770115308)").ToList();

                // There are five options. Only 770105208 has an entry; the other four are final.
                if (statusCode == 770115308) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771080208, 771080308, 771080408, 771080508, 770105208)").ToList();

                // Unlike most other branches, 770105208 has a single option, 770107508, which
                // leads to the end status 770770008.
                if (statusCode == 770105208) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107508)").ToList();

                if (statusCode == 770107508) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770008)").ToList();

                // Any 7708 code not matched above, including 770770008, is treated as final.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7709 follows the 7708 layout with ids ending in 09, plus an extra route
            // through 771060509 and 771160509 that bypasses the second stage. Its second stage has
            // no 771060409 step, and 770115209 offers two options instead of three.
            if (serviceTypeId == 7709)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104009)").ToList();

                if (statusCode == 770104009) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105009)").ToList();

                if (statusCode == 770105009) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770409, 770103009)").ToList();

                if (statusCode == 770770409) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770509)").ToList();

                // There are four options. 771060109, 771060209 and 771060509 continue; 771080109
                // is final.
                if (statusCode == 770770509) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060109, 771060209, 771060509, 771080109)").ToList();

                if (statusCode == 771060109) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160109)").ToList();

                // This drops 771060109 from the previous set, so 771060109 cannot follow its own
                // follow-up 771160109.
                if (statusCode == 771160109) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060209, 771060509, 771080109)").ToList();

                if (statusCode == 771060209) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160209)").ToList();

                if (statusCode == 771160209) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770115209)").ToList();

                // There are two options: 770115309 directly, or 771060309, whose follow-up
                // 771160309 can loop back to it.
                if (statusCode == 770115209) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770115309, 771060309)").ToList();

                if (statusCode == 771060309) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160309)").ToList();

                // This is the loop point: 771160309 may return to 771060309 or move on to
                // 770115309.
                if (statusCode == 771160309) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771060309, 770115309)").ToList();

                if (statusCode == 771060509) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771160509)").ToList();

                // 771160509 skips the second stage and offers 770105209, or 771080609 and
                // 771080709, which are both final.
                if (statusCode == 771160509) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105209, 771080609, 771080709)").ToList();

                // There are four options. Only 770105209 continues; the other three are final.
                if (statusCode == 770115309) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771080209, 771080309, 771080409, 770105209)").ToList();

                // 770105209 has one option, 770107509, which ends at 770770009.
                if (statusCode == 770105209) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107509)").ToList();

                if (statusCode == 770107509) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770009)").ToList();

                // Any 7709 code not matched above is treated as final.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7712 has no 770103012 fork. From 770105012 the alternatives to
            // 770770412 are codes starting 771030, none of which has an entry below, so all of
            // them are final. The branch has no fromPortal checks.
            if (serviceTypeId == 7712)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104012)").ToList();

                if (statusCode == 770104012) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105012)").ToList();

                // 771030112 appears twice in this list. An IN condition matches a row once however
                // often its Id is listed, so the result holds that status at most once.
                if (statusCode == 770105012) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770412, 771030112, 771030212, 771030312, 771030412, 771030512, 771030612, 771030112, 771030712, 771030812, 771030912, 771031012)").ToList();

                if (statusCode == 770770412) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770512)").ToList();

                // There are two options: 771051112 continues and 771081712 is final.
                if (statusCode == 770770512) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771051112, 771081712)").ToList();

                // There are nineteen options. Only 770106012 has an entry; the other eighteen are
                // final. 771081712 is not among them because it was offered one step earlier.
                if (statusCode == 771051112) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770106012, 771080112, 771080212, 771080312, 771080412, 771080512, 771080612, 771080712, 771080812, 771080912, 771081012, 771081112, 771081212, 771081312, 771081412, 771081512, 771081612, 771081812, 771081912)").ToList();

                // From 770106012 the chain has no forks: 770105212, then 770107512, then the end
                // status 770770012.
                if (statusCode == 770106012) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105212)").ToList();

                if (statusCode == 770105212) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107512)").ToList();

                if (statusCode == 770107512) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770012)").ToList();

                // Any 7712 code not matched above, including every 771030 code, is treated as
                // final.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7713 is the 7712 branch with ids ending in 13. Every list matches,
            // including the repeated 771030113 and the nineteen-option list from 771051113.
            if (serviceTypeId == 7713)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104013)").ToList();

                if (statusCode == 770104013) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105013)").ToList();

                if (statusCode == 770105013) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770413, 771030113, 771030213, 771030313, 771030413, 771030513, 771030613, 771030113, 771030713, 771030813, 771030913, 771031013)").ToList();

                if (statusCode == 770770413) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770513)").ToList();

                if (statusCode == 770770513) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771051113, 771081713)").ToList();

                // As in 7712, only 770106013 continues; the other eighteen options are final.
                if (statusCode == 771051113) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770106013, 771080113, 771080213, 771080313, 771080413, 771080513, 771080613, 771080713, 771080813, 771080913, 771081013, 771081113, 771081213, 771081313, 771081413, 771081513, 771081613, 771081813, 771081913)").ToList();

                if (statusCode == 770106013) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105213)").ToList();

                if (statusCode == 770105213) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107513)").ToList();

                if (statusCode == 770107513) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770013)").ToList();

                // Any 7713 code not matched above is treated as final.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7714 is again the 7712 layout, with ids ending in 14.
            if (serviceTypeId == 7714)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104014)").ToList();

                if (statusCode == 770104014) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105014)").ToList();

                if (statusCode == 770105014) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770414, 771030114, 771030214, 771030314, 771030414, 771030514, 771030614, 771030114, 771030714, 771030814, 771030914, 771031014)").ToList();

                if (statusCode == 770770414) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770514)").ToList();

                if (statusCode == 770770514) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (771051114, 771081714)").ToList();

                // Only 770106014 continues from this list. 771081714 was offered at 770770514
                // instead.
                if (statusCode == 771051114) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770106014, 771080114, 771080214, 771080314, 771080414, 771080514, 771080614, 771080714, 771080814, 771080914, 771081014, 771081114, 771081214, 771081314, 771081414, 771081514, 771081614, 771081814, 771081914)").ToList();

                if (statusCode == 770106014) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105214)").ToList();

                if (statusCode == 770105214) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107514)").ToList();

                if (statusCode == 770107514) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770014)").ToList();

                // Any 7714 code not matched above is treated as final.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7715 shares the 7712 opening, including the repeated 771030115. It then
            // goes straight from 770770515 to its nineteen-option list, with no 771051115 or
            // 770106015 step.
            if (serviceTypeId == 7715)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104015)").ToList();

                if (statusCode == 770104015) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105015)").ToList();

                if (statusCode == 770105015) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770415, 771030115, 771030215, 771030315, 771030415, 771030515, 771030615, 771030115, 771030715, 771030815, 771030915, 771031015)").ToList();

                if (statusCode == 770770415) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770515)").ToList();

                // There are nineteen options and only 770105215 continues. This list includes
                // 771081715 but not 771081915, unlike the lists for 7712 to 7714.
                if (statusCode == 770770515) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105215, 771080115, 771080215, 771080315, 771080415, 771080515, 771080615, 771080715, 771080815, 771080915, 771081015, 771081115, 771081215, 771081315, 771081415, 771081515, 771081615, 771081715, 771081815)").ToList();

                // From 770105215 the chain has no forks: 770107515, then 770770015.
                if (statusCode == 770105215) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107515)").ToList();

                if (statusCode == 770107515) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770015)").ToList();

                // Any 7715 code not matched above is treated as final.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Service type 7716 has the 7715 opening with ids ending in 16, but 770770516 offers
            // only four options.
            if (serviceTypeId == 7716)
            {
                if (statusCode == null || statusCode == 0) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770104016)").ToList();

                if (statusCode == 770104016) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105016)").ToList();

                if (statusCode == 770105016) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770416, 771030116, 771030216, 771030316, 771030416, 771030516, 771030616, 771030116, 771030716, 771030816, 771030916, 771031016)").ToList();

                if (statusCode == 770770416) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770516)").ToList();

                // Only 770105216 continues; 771080116, 771080216 and 771080316 are final.
                if (statusCode == 770770516) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770105216, 771080116, 771080216, 771080316)").ToList();

                if (statusCode == 770105216) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770107516)").ToList();

                if (statusCode == 770107516) return _unitOfWork.ExecuteQuery<EPGUStatementStatusType>("SELECT * FROM EPGUStatementStatusTypeSet WHERE Id in (770770016)").ToList();

                // Any 7716 code not matched above, including 770770016, is treated as final.
                throw new NotSupportedException("Данный статус является конечным");
            }

            // Any serviceTypeId without a branch above ends here, including null, which every
            // branch test rejects. String concatenation turns a null into empty text, so the
            // message then ends right after the colon. The message says the serviceTypeId is
            // unknown.
            throw new NotSupportedException("GetForRegion77. Неизвестный serviceTypeId: " + serviceTypeId);
        }
    }
}
