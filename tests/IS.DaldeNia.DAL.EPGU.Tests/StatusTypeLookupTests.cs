/*
 * Tests the EPGU statement status-type lookups against a test database. Each test seeds status
 * types through base-class helpers, then compares what the shared `_dao` returns: ids as ordered
 * arrays, or single fields. Tests that depend on a region option change it with a raw UPDATE
 * through `_unitOfWork`. They then repeat the lookup through a new UnitOfWork and DAO, so the
 * second call runs in a separate unit of work after the change.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.DAL.Operation;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Поиск типов состояний: по услуге и порядку, по коду, причине и префиксу, по списку кодов
    /// </summary>
    public class StatusTypeLookupTests : DatabaseTest
    {
        [Fact]
        public void GetNameById_ReturnsNameOfType()
        {
            StatusType(7, "Принято от заявителя");

            // The lookup is called once through the IEPGUStatementStatusTypeDAO interface and once
            // on the DAO itself; a null id is expected to give null rather than an exception.
            Assert.Equal("Принято от заявителя", ((IEPGUStatementStatusTypeDAO)_dao).GetNameById(7));
            Assert.Null(_dao.GetNameById(null));
        }

        [Fact]
        public void GetByIds_ReturnsOnlyListed()
        {
            // Three types exist but only ids 1 and 7 are requested, so 3 must be left out of the
            // result.
            StatusTypes(1, 3, 7);

            Assert.Equal(new long[] { 1, 7 }, Ids(_dao.GetByIds(new List<long> { 1, 7 })));
        }

        [Fact]
        public void ByServiceType_AndOrderNumber()
        {
            StatusType(201, "Принято", serviceType: 7601, orderNumber: 1);
            StatusType(202, "На рассмотрении", serviceType: 7601, orderNumber: 2);
            StatusType(203, "Выполнено", serviceType: 7601, orderNumber: 3);
            StatusType(204, "Другая услуга", serviceType: 7602, orderNumber: 5);

            // Only type 204 belongs to service 7602, so the single-result lookup has one candidate
            // there.
            Assert.Equal(7602, _dao.GetByServiceType(7602).EPGUServiceType_Id);
            // The order-number filter is strict. Under 7601 with orders 1, 2, 3: after 1 gives 202
            // and 203, after 2 gives 203, and after 3 gives nothing. Type 204 of the other service
            // never appears.
            Assert.Equal(new long[] { 202, 203 }, Ids(_dao.GetByServiceTypeAfterNumber(7601, 1)));
            Assert.Equal(new long[] { 203 }, Ids(_dao.GetByServiceTypeAfterNumber(7601, 2)));
            Assert.Empty(_dao.GetByServiceTypeAfterNumber(7601, 3));
            // The single-result form returns the first type past order 1, which is 202 with order
            // 2.
            Assert.Equal(202, _dao.GetOneByServiceTypeAfterNumber(7601, 1).Id);
        }

        [Fact]
        public void GetStatementStatusByCode_OnlyNewModel_PrefixNarrows()
        {
            // 301 and 302 share code 1060 and reason 1 and differ only by prefix C; 304 is the
            // only type here not marked as new model.
            StatusType(301, "Отказ", 1060, 1, isNewModel: true, serviceType: 7701);
            StatusType(302, "Отказ руководителя", 1060, 1, "C", isNewModel: true, serviceType: 7701);
            StatusType(303, "Принято", 1040, isNewModel: true, serviceType: 7701);
            StatusType(304, "Принято (старая модель)", 1050, serviceType: 7701);

            Assert.Equal(302, _dao.GetStatementStatusByCode(1060, 7701, 1, "C").Id);
            Assert.Equal(303, _dao.GetStatementStatusByCode(1040, 7701, null).Id);
            // Type 304 matches code and service but is old model, so this lookup is expected to
            // return null.
            Assert.Null(_dao.GetStatementStatusByCode(1050, 7701, null));
            // The overload taking one long resolves by type id: 301 is the id, while its code is
            // 1060.
            Assert.Equal("Отказ", _dao.GetStatementStatusByCode(301L).Name);
            // With no prefix argument, both the unprefixed 301 and the prefixed 302 match code
            // 1060 and reason 1.
            Assert.Equal(new long[] { 301, 302 }, Ids(_dao.GetStatementStatusByCodeAndReason(1060, 7701, 1)));
        }

        [Fact]
        public void GetByStatuCodeStruct_MatchesNullsExactly_DuplicateThrows()
        {
            StatusType(301, "Отказ", 1060, 1, isNewModel: true, serviceType: 7701);
            StatusType(302, "Отказ руководителя", 1060, 1, "C", isNewModel: true, serviceType: 7701);
            StatusType(303, "Отказ (старая модель)", 1060, 1, serviceType: 7701);
            var code = new StatementStatusTypeCodeStruct { Code = 1060, ReasonCode = 1 };

            // PrefixCode is still unset, and 302 with prefix C is not returned, so a null prefix
            // is matched exactly. The bool chooses between new model (301) and old model (303).
            Assert.Equal(301, _dao.GetByStatuCodeStruct(code, 7701, true).Id);
            Assert.Equal(303, _dao.GetByStatuCodeStruct(code, 7701, false).Id);

            // Adding 305 leaves two new-model types with 1060, reason 1 and prefix C. The lookup
            // then throws, and its message shows the code as code.reason followed by the prefix.
            StatusType(305, "Повтор", 1060, 1, "C", isNewModel: true, serviceType: 7701);
            code.PrefixCode = "C";
            var exception = Assert.Throws<InvalidOperationException>(() => _dao.GetByStatuCodeStruct(code, 7701, true));
            Assert.Contains("1060.1C", exception.Message);
        }

        [Fact]
        public void GetStatementStatusByListCodes_PrefersNewModelWhenOption368IsOn()
        {
            // With option 368 set to 1, the list lookup picks the new-model type when both models
            // exist for a code.
            Option(368, "1");
            StatusType(401, "Принято", 1040, serviceType: 7701);
            StatusType(402, "Принято (новая модель)", 1040, isNewModel: true, serviceType: 7701);
            StatusType(403, "Отказ", 1060, 2, serviceType: 7701);
            StatusType(404, "Отказ руководителя", 1060, 2, "C", serviceType: 7701);
            StatusType(405, "Принято без услуги", 1040);
            // For 1040 with no reason, the new-model 402 wins over 401; for 1060 with reason 2,
            // the unprefixed 403 is chosen and the prefixed 404 is not.
            var codes = new List<StatusTypeCode> { new StatusTypeCode(1040, null, null), new StatusTypeCode(1060, 2, null) };

            Assert.Equal(new long[] { 402, 403 }, Ids(_dao.GetStatementStatusByListCodes(codes, 7701)));
            // A null service type matches only 405, the one type seeded without a service.
            Assert.Equal(new long[] { 405 }, Ids(_dao.GetStatementStatusByListCodes(codes, null)));

            // With the option turned off, the same codes give the old-model 401 instead of 402.
            _unitOfWork.ExecuteCommand("UPDATE RegionOptionSet SET ValueData = {0} WHERE Id = 368", "0");
            using (var unitOfWork = new UnitOfWork())
                Assert.Equal(new long[] { 401, 403 }, Ids(new EPGUStatementStatusTypeDAO(unitOfWork).GetStatementStatusByListCodes(codes, 7701)));
        }

        [Fact]
        public void GetByServiceTypeIds_SplitsByModel()
        {
            StatusType(501, "Принято", serviceType: 7701);
            StatusType(502, "Принято (новая модель)", isNewModel: true, serviceType: 7702);
            StatusType(503, "Чужая услуга", serviceType: 7703);

            // A null flag returns only old-model types of the listed services and true returns
            // only new-model ones; 503, of an unlisted service, never appears.
            Assert.Equal(new long[] { 501 }, Ids(_dao.GetByServiceTypeIds(new List<long> { 7701, 7702 }, null)));
            Assert.Equal(new long[] { 502 }, Ids(_dao.GetByServiceTypeIds(new List<long> { 7701, 7702 }, true)));
        }

        [Fact]
        public void GetStatusesByPguIdFirstWithPrefix_LatestOfTheFirstPrefixedStatus()
        {
            StatusType(601, "Принято", 1050);
            // Types 602 and 603 carry prefix C, while 601 has none.
            StatusType(602, "На согласовании", 1060, 1, "C");
            StatusType(603, "Согласовано", 1070, null, "C");
            Status("P-1", 601, new DateTime(2024, 1, 1));
            Status("P-1", 602, new DateTime(2024, 1, 2), "первое");
            Status("P-1", 603, new DateTime(2024, 1, 3));
            // P-1 records 602 a second time after 603, so the expected result is that later 602
            // entry, not 603.
            Status("P-1", 602, new DateTime(2024, 1, 4, 10, 30, 0), "повторное");
            Status("P-2", 602, new DateTime(2024, 1, 2));
            Status("P-3", 602, new DateTime(2024, 1, 2));
            Status("P-3", 601, new DateTime(2024, 1, 3));

            // The first prefixed status in P-1's history is 602, and the result carries the note
            // and time of its latest recording.
            var status = _dao.GetStatusesByPguIdFirstWithPrefix("P-1", "C");

            Assert.Equal("повторное", status.Note);
            Assert.Equal(new DateTime(2024, 1, 4, 10, 30, 0), status.StatusChangeDate);
            Assert.Equal(602, status.StatusCode);
            // Null is expected for P-2, which holds only one prefixed status, and for P-3, whose
            // prefixed status is followed by an unprefixed one.
            Assert.Null(_dao.GetStatusesByPguIdFirstWithPrefix("P-2", "C"));
            Assert.Null(_dao.GetStatusesByPguIdFirstWithPrefix("P-3", "C"));
        }
    }
}
