/*
 * Tests lookups over service types, service groups and office-work units. The constructor, run
 * before each test, seeds three groups, one paid action type and four service types: 101 to 103
 * under 76 and 104 under 77, with 101 and 103 both in group 2. Some results depend on
 * Current.RegionCode as well as on the region passed in, so those tests set it first.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Типы и группы услуг, привязка подразделений к инспекциям
    /// </summary>
    public class ServiceTypeTests : DatabaseTest
    {
        /// <summary>
        /// DAO over _unitOfWork, created anew with each test instance.
        /// </summary>
        private readonly EPGUServiceTypeWebDAO _serviceTypes;

        public ServiceTypeTests()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUServiceGroupSet (Id, Name) VALUES (1, 'Регистрация'), (2, 'Техосмотр'), (3, 'Залог')");
            _unitOfWork.ExecuteCommand("INSERT INTO PaidActionTypeSet (Id) VALUES (5)");
            ServiceType(101, "CarCheckup", 76, 2, "Технический осмотр", 5);
            ServiceType(102, "CarRegistrationMain", 76, 1, "Регистрация машины");
            ServiceType(103, "PledgeRegistration", 76, 2, "Регистрация залога");
            ServiceType(104, "CarCheckup", 77, 2, "Технический осмотр (Москва)");
            _serviceTypes = new EPGUServiceTypeWebDAO(_unitOfWork);
        }

        [Fact]
        public void ServiceTypes_OfRegion_ByCode_AndTheirGroups()
        {
            // Region 76 returns 101 to 103, with group and paid action type filled, not only their
            // keys.
            var types = _serviceTypes.GetByRegion(76);

            Assert.Equal(new long[] { 101, 102, 103 }, Ids(types));
            Assert.Equal("Техосмотр", types.Single(x => x.Id == 101).EPGUServiceGroup.Name);
            Assert.Equal(5, types.Single(x => x.Id == 101).PaidActionType.Id);
            Assert.Equal(new long[] { 101, 102, 103 }, Ids(_serviceTypes.GetAllByRegionCode(76)));
            // Only 104 is under 77, and nothing is under 78.
            Assert.True(_serviceTypes.AnyRecordByRegionCode(77));
            Assert.False(_serviceTypes.AnyRecordByRegionCode(78));
            Assert.Equal(104, _serviceTypes.GetByServiceCode("CarCheckup", 77).Id);
            // CarRegistrationMain exists only under 76, so the lookup for 77 returns null.
            Assert.Null(_serviceTypes.GetByServiceCode("CarRegistrationMain", 77));
            // Each group id appears once, even though 101 and 103 share group 2, in no fixed
            // order, hence the sort.
            Assert.Equal(new long[] { 1, 2 }, _serviceTypes.GetByServiceGroup(76).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void GetByGroupAndRegion_Region76_KeepsOnlyCarServicesOfCarGroups()
        {
            Current.RegionCode = 76;

            // With Current.RegionCode 76, group 2 keeps CarCheckup (101) but drops
            // PledgeRegistration (103); with 77 the same call keeps both, so the filter follows
            // Current.RegionCode, not the region argument.
            Assert.Equal(new long[] { 101 }, Ids(_serviceTypes.GetByGroupAndRegion(2, 76)));

            Current.RegionCode = 77;

            Assert.Equal(new long[] { 101, 103 }, Ids(_serviceTypes.GetByGroupAndRegion(2, 76)));
        }

        [Fact]
        public void ProcessingFromGroupNumberRequest_Region76_OtherGroupsDropCarServices()
        {
            Current.RegionCode = 76;
            var list = new List<EPGUServiceType>
            {
                new EPGUServiceType { Id = 1, ServiceCode = "CarCheckup" },
                new EPGUServiceType { Id = 2, ServiceCode = "CarDeregistration" },
                new EPGUServiceType { Id = 3, ServiceCode = "PledgeRegistration" }
            };

            // For group number 3 under region 76, CarCheckup is removed and the other two codes
            // are kept.
            Assert.Equal(new long[] { 2, 3 }, Ids(EPGUServiceTypeDAO.ProcessingFromGroupNumberRequest(list, 3)));
        }

        [Fact]
        public void GetWithPaging_SearchesSortsAndPages()
        {
            // The search value is lower case while both matching names start with a capital, so
            // the expected count of 2 means the match ignores case.
            var searchBy = new Dictionary<string, SearchItem> { { "Name", new SearchItem { Value = "регистрация" } } };
            int count;

            // Of the two matches, 102 and 103, page 1 with size 1 is expected to hold 103.
            var page = _serviceTypes.GetWithPaging(76, 1, 1, searchBy, new Dictionary<string, string>(), "Name: true", "Id: false", out count);

            Assert.Equal(2, count);
            Assert.Equal(103, page.Single().Id);
            // Without search or filters all three region-76 types come back; the first under the
            // Id sort is 101, whose paid action type is filled.
            Assert.Equal(5, _serviceTypes.GetWithPaging(76, 0, 10, null, null, null, "Id: false", out count).First().PaidActionType.Id);
            var byGroup = new Dictionary<string, SearchItem> { { "ServiceGroup", new SearchItem { Value = "1" } } };
            // The ServiceGroup item is matched against the group id given as text, so "1" selects
            // only 102.
            Assert.Equal(102, _serviceTypes.GetWithPaging(76, 0, 10, byGroup, null, null, "Id: false", out count).Single().Id);
        }

        [Fact]
        public void ServiceGroups_ByNumbers_Name_AndActive()
        {
            var dao = new EPGUServiceGroupDAO(_unitOfWork);

            // The missing number 9 is skipped.
            Assert.Equal(new long[] { 1, 3 }, Ids(dao.GetByServiceNumbers(new long[] { 1, 3, 9 })));
            Assert.Equal("Техосмотр", dao.GetGroupNameById(2));
            Assert.Null(dao.GetGroupNameById(9));
            // Group 3 is expected to be absent; in this fixture it is also the only group without
            // a service type.
            Assert.Equal(new long[] { 1, 2 }, Ids(dao.GetByActiveForRegion()));
        }

        [Fact]
        public void OfficeWork_ByInspectorate_Bundles_AndWithoutInspectorate()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO InspectorateSet (Id, Code) VALUES (1, 10), (2, 20)");
            _unitOfWork.ExecuteCommand("INSERT INTO EPGUOfficeWorkSet (Inspectorate_Id, UnitNumber) VALUES (1, '001'), (1, '002'), (2, '003')");
            var dao = new EPGUOfficeWorkDAO(_unitOfWork);

            // Units come back in no fixed order, hence the sort before comparing.
            Assert.Equal(new[] { "001", "002" }, dao.GetByInspectorateId(1).Select(x => x.UnitNumber).OrderBy(x => x).ToArray());
            // The check holds only when the unit belongs to the given inspectorate id: 003 belongs
            // to 2, not 1.
            Assert.True(dao.CheckBundlesInspectorateAndUnitNumber(2, "003"));
            Assert.False(dao.CheckBundlesInspectorateAndUnitNumber(1, "003"));
            // Inspectorates are loaded into the same unit of work beforehand, so the null checks
            // below must hold even when the related rows are already in memory.
            _unitOfWork.DbSet<Inspectorate>().ToList();
            var all = dao.GetAllWithotInspectorate();
            // All three units are returned, each without its Inspectorate.
            Assert.Equal(3, all.Count);
            Assert.All(all, x => Assert.Null(x.Inspectorate));
        }
    }
}
