/*
 * Checks the region-specific next-status rules of the status-type DAO. Each GetFor… method takes
 * the current status, and for some regions a flag, a service name, a service group or a region
 * code. It returns the allowed next status types, which are compared as ordered id arrays. The
 * constructor seeds the rows whose ids the rules are expected to return; tests needing other ids
 * or named types add them first. Several rules throw NotSupportedException for a current status
 * they do not handle. The rules for regions 35 and 77 depend on region options, which are changed
 * with a raw UPDATE and re-read through a new UnitOfWork and DAO.
 */
using System;
using IS.DaldeNia.Core.Enums;
using IS.DaldeNia.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Следующие состояния заявления по правилам регионов
    /// </summary>
    public class StatusWorkflowTests : DatabaseTest
    {
        public StatusWorkflowTests()
        {
            // Every id in the expected arrays below, apart from those a test seeds itself, must be
            // one of these rows.
            StatusTypes(1, 3, 4, 6, 7, 8, 11, 12, 22, 23, 25, 33, 35, 38, 44, 57, 70, 77, 79, 81, 88, 333, 444, 777, 801, 888);
        }

        [Fact]
        public void Region02_NextStatuses_UnknownThrows()
        {
            // Region 02: a null current status gives 12 alone, status 8 gives 88 and 888, and
            // status 3 is not handled.
            Assert.Equal(new long[] { 12 }, Ids(_dao.GetForRegion02(null)));
            Assert.Equal(new long[] { 88, 888 }, Ids(_dao.GetForRegion02(8)));
            Assert.Throws<NotSupportedException>(() => _dao.GetForRegion02(3));
        }

        [Fact]
        public void Region26_NextStatuses_OtherGivesCompletedOrRefused()
        {
            // Current statuses 0 and 77 differ only in the first id: 0 gives 1 and 44, while 77
            // gives 3 and 44.
            Assert.Equal(new long[] { 1, 44 }, Ids(_dao.GetForRegion26(0, false)));
            Assert.Equal(new long[] { 3, 44 }, Ids(_dao.GetForRegion26(77, false)));
        }

        [Fact]
        public void Region35_RulesOnlyWhenOption138IsOn()
        {
            Option(138, "1");
            // With option 138 on, status 8 gives 4, 6, 8, 88 and 888.
            Assert.Equal(new long[] { 4, 6, 8, 88, 888 }, Ids(_dao.GetForRegion35(8)));

            // With option 138 off, the same call gives a longer list that adds 1, 3 and 7 and
            // drops 8.
            _unitOfWork.ExecuteCommand("UPDATE RegionOptionSet SET ValueData = {0} WHERE Id = 138", "0");
            using (var unitOfWork = new UnitOfWork())
                Assert.Equal(new long[] { 1, 3, 4, 6, 7, 88, 888 }, Ids(new EPGUStatementStatusTypeDAO(unitOfWork).GetForRegion35(8)));
        }

        [Fact]
        public void Region36_NextStatuses_UnknownThrows()
        {
            // Region 36 handles status 1, giving only 7, and does not handle status 8.
            Assert.Equal(new long[] { 7 }, Ids(_dao.GetForRegion36(1)));
            Assert.Throws<NotSupportedException>(() => _dao.GetForRegion36(8));
        }

        [Fact]
        public void Region48_AdministratorMayReturnStatus()
        {
            Assert.Equal(new long[] { 33, 44, 777 }, Ids(_dao.GetForRegion48(7, false)));
            // Passing true adds 1 in front of the 33, 44, 777 list for status 7.
            Assert.Equal(new long[] { 1, 33, 44, 777 }, Ids(_dao.GetForRegion48(7, true)));
        }

        [Fact]
        public void Region50_DependsOnService()
        {
            // For current status 79, the car registration and deregistration services give
            // different pairs; for 70, the attraction info service and the attraction registration
            // service diverge too.
            Assert.Equal(new long[] { 7, 25 }, Ids(_dao.GetForRegion50(79, "CarRegistrationMain")));
            Assert.Equal(new long[] { 25, 38 }, Ids(_dao.GetForRegion50(79, "CarDeregistration")));
            Assert.Equal(new long[] { 3, 4 }, Ids(_dao.GetForRegion50(70, "AttractionRegistrationInfo")));
            Assert.Equal(new long[] { 7 }, Ids(_dao.GetForRegion50(70, "AttractionRegistration")));
            // With a null status and true, the full per-service list is returned; the attraction
            // service's list lacks 7 and 57 compared with the car service.
            Assert.Equal(new long[] { 3, 4, 7, 22, 23, 25, 57, 70, 79, 81, 801 }, Ids(_dao.GetForRegion50(null, "CarRegistrationMain", true)));
            Assert.Equal(new long[] { 3, 4, 22, 23, 25, 70, 79, 81, 801 }, Ids(_dao.GetForRegion50(null, "AttractionRegistrationSvrChange", true)));
            // Unlike most regions, an unhandled status or unknown service name gives an empty list
            // here, not an exception.
            Assert.Empty(_dao.GetForRegion50(1, "CarRegistrationMain"));
            Assert.Empty(_dao.GetForRegion50(79, "Unknown"));
        }

        [Fact]
        public void Region59_DependsOnServiceGroup_UnknownThrows()
        {
            // The base result for status 11 is 3, 4, 44; the ONPD group adds 777, and
            // LimitAdjustment adds 7.
            Assert.Equal(new long[] { 3, 4, 44 }, Ids(_dao.GetForRegion59(11, (long)ServiceGroup.Salary)));
            Assert.Equal(new long[] { 3, 4, 44, 777 }, Ids(_dao.GetForRegion59(11, (long)ServiceGroup.ONPD)));
            Assert.Equal(new long[] { 3, 4, 7, 44 }, Ids(_dao.GetForRegion59(11, (long)ServiceGroup.LimitAdjustment)));
            // An unhandled status and a null service group both throw.
            Assert.Throws<NotSupportedException>(() => _dao.GetForRegion59(7, (long)ServiceGroup.Salary));
            Assert.Throws<NotSupportedException>(() => _dao.GetForRegion59(11, null));
        }

        [Fact]
        public void Region63_NextStatuses_UnknownThrows()
        {
            // Status 8 gives 3, 7, 44, 88 when the flag is false, while status 1 is not handled.
            Assert.Equal(new long[] { 3, 7, 44, 88 }, Ids(_dao.GetForRegion63(8, false)));
            Assert.Throws<NotSupportedException>(() => _dao.GetForRegion63(1, false));
        }

        [Fact]
        public void Region71_NextStatuses_UnknownThrows()
        {
            // Status 25 can be followed by itself, alongside 3, 35 and 44.
            Assert.Equal(new long[] { 3, 25, 35, 44 }, Ids(_dao.GetForRegion71(25, false)));
            Assert.Throws<NotSupportedException>(() => _dao.GetForRegion71(7, false));
        }

        [Fact]
        public void Region73_NextStatuses()
        {
            Assert.Equal(new long[] { 3, 25, 44 }, Ids(_dao.GetForRegion73(1, false)));
        }

        [Fact]
        public void Region76_NextStatuses_UnknownThrows()
        {
            // The region 76 rule handles status 8 but not 25.
            Assert.Equal(new long[] { 3, 7, 44 }, Ids(_dao.GetEPGUForRegion76(8)));
            Assert.Throws<NotSupportedException>(() => _dao.GetEPGUForRegion76(25));
        }

        [Fact]
        public void Region77_PortalStatementWaitsForPortal_FinalAndUnknownThrow()
        {
            // Region 77 uses these long ids, which the constructor does not seed.
            StatusTypes(771060102, 771080402, 770770002);

            // The last argument true gives an empty list from 771051202, while false gives the two
            // next statuses.
            Assert.Empty(_dao.GetEPGUForRegion77(7702, 771051202, null, null, null, true));
            Assert.Equal(new long[] { 771060102, 771080402 }, Ids(_dao.GetEPGUForRegion77(7702, 771051202, null, null, null, false)));
            // 770770002 has no successors and throws, and services 7705 and 7799 throw when the
            // current status is null.
            Assert.Throws<NotSupportedException>(() => _dao.GetEPGUForRegion77(7702, 770770002, null, null, null, false));
            Assert.Throws<NotSupportedException>(() => _dao.GetEPGUForRegion77(7705, null, null, null, null, false));
            Assert.Throws<NotSupportedException>(() => _dao.GetEPGUForRegion77(7799, null, null, null, null, false));
        }

        [Fact]
        public void AllStatusForRegion77_PrefixedOnlyForDeputyChief()
        {
            Option(368, "1");
            StatusType(101, "Принято", 1040, serviceType: 7701);
            StatusType(102, "Принято (новая модель)", 1040, isNewModel: true, serviceType: 7701);
            StatusType(103, "Согласовано", 1060, 2, "C", serviceType: 7701);
            StatusType(104, "Чужая услуга", 1040, serviceType: 7702);

            // With option 368 on, the first flag adds the prefixed 103, the second switches to the
            // new-model 102 alone, and 104 of service 7702 never appears.
            Assert.Equal(new long[] { 101 }, Ids(_dao.GetAllStatusForRegion77(7701, false, false)));
            Assert.Equal(new long[] { 101, 103 }, Ids(_dao.GetAllStatusForRegion77(7701, true, false)));
            Assert.Equal(new long[] { 102 }, Ids(_dao.GetAllStatusForRegion77(7701, true, true)));
            // A null service type gives an empty list.
            Assert.Empty(_dao.GetAllStatusForRegion77(null, true, false));
        }

        [Fact]
        public void Region24_PortalStatuses()
        {
            // For status 88 the newer portal rule gives 6 and 11, and for 25 it gives ten ids; the
            // older method gives 3 and 44 for status 1.
            Assert.Equal(new long[] { 6, 11 }, Ids(_dao.GetForPortalForRegion24New(88)));
            Assert.Equal(new long[] { 1, 3, 6, 11, 12, 44, 88, 444, 777, 888 }, Ids(_dao.GetForPortalForRegion24New(25)));
            Assert.Equal(new long[] { 3, 44 }, Ids(_dao.GetForPortalForRegion24(1)));
        }

        [Fact]
        public void TypicalEPGU_NextStatuses_UnknownThrows()
        {
            // The plain typical rule handles 8 but not 7, while the variant handles 1, including 7
            // in its result, but not 25.
            Assert.Equal(new long[] { 3, 44, 88 }, Ids(_dao.GetTypicalEPGU(8)));
            Assert.Throws<NotSupportedException>(() => _dao.GetTypicalEPGU(7));
            Assert.Equal(new long[] { 3, 7, 44 }, Ids(_dao.GetTypicalEPGUWith7(1)));
            Assert.Throws<NotSupportedException>(() => _dao.GetTypicalEPGUWith7(25));
        }

        [Fact]
        public void PortalRPGU_AndNotFromPortal_DependOnRegion()
        {
            // The region code alters the portal list: 48 adds 777, 76 adds 88, and 62 keeps the
            // shared 3, 7, 44.
            Assert.Equal(new long[] { 3, 7, 44, 777 }, Ids(_dao.GetForPortalRPGU(48)));
            Assert.Equal(new long[] { 3, 7, 44, 88 }, Ids(_dao.GetForPortalRPGU(76)));
            Assert.Equal(new long[] { 3, 7, 44 }, Ids(_dao.GetForPortalRPGU(62)));
            // The list for statements not from the portal likewise gains 777 only for region 48.
            Assert.Equal(new long[] { 1, 4, 7, 33, 44, 77, 777 }, Ids(_dao.GetForNotFromPortal(48)));
            Assert.Equal(new long[] { 1, 4, 7, 33, 44, 77 }, Ids(_dao.GetForNotFromPortal(62)));
        }

        [Fact]
        public void ForServiceType_Region76AddsTheServiceOwnStatuses()
        {
            StatusType(201, "Своё состояние услуги", serviceType: 7601);
            StatusType(202, "Состояние другой услуги", serviceType: 7602);

            // For region 76, the service's own status 201 is appended to a fixed list while 202 of
            // another service is left out; region 35 returns its own fixed list without 201.
            Assert.Equal(new long[] { 1, 3, 7, 44, 201 }, Ids(_dao.GetForServiceType(7601, 76)));
            Assert.Equal(new long[] { 1, 3, 4, 6, 7, 33, 44, 77, 888 }, Ids(_dao.GetForServiceType(7601, 35)));
        }

        [Fact]
        public void ForServiceType_Region77_Option368ChoosesStatusModel()
        {
            StatusType(774101, "Принято", 1040);
            StatusType(774102, "Принято (новая модель)", 1040, isNewModel: true);
            StatusType(774202, "Отказано", 1030);
            Option(368, "0");
            // With option 368 off, the old-model 774101 is returned together with 774202.
            Assert.Equal(new long[] { 774101, 774202 }, Ids(_dao.GetForServiceType(7701, 77)));

            // Turning the option on swaps 774101 for the new-model 774102 and keeps 774202.
            _unitOfWork.ExecuteCommand("UPDATE RegionOptionSet SET ValueData = {0} WHERE Id = 368", "1");
            using (var unitOfWork = new UnitOfWork())
                Assert.Equal(new long[] { 774102, 774202 }, Ids(new EPGUStatementStatusTypeDAO(unitOfWork).GetForServiceType(7701, 77)));
        }
    }
}
