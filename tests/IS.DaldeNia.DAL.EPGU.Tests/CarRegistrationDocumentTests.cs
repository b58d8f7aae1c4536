/*
 * Checks the DAOs for what belongs to a vehicle registration statement. This covers its cars with
 * their operation link and view fields, payments and state tax entries, ownership, ownership
 * legality and aggregate documents, and removed aggregates. The constructor creates two statements
 * so each query can be shown to return rows of _statement and none of _other. A document deleted
 * through DeleteAndCommit must take along the photocopies filed under its own ObjectType and leave
 * those of other types with the same Object_Id; Photocopies lists what remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// ТС, платежи и документы заявления на регистрацию ТС
    /// </summary>
    public class CarRegistrationDocumentTests : DatabaseTest
    {
        /// <summary>
        /// Statement whose child rows the tests read; _other holds rows that must not show up in
        /// its results.
        /// </summary>
        private readonly long _statement;
        private readonly long _other;

        public CarRegistrationDocumentTests()
        {
            _statement = CarRegistration("P-1");
            _other = CarRegistration("P-2");
        }

        private void Photocopy(long objectId, string objectType)
        {
            Insert("EPGUPhotocopySet", "Object_Id, ObjectType", objectId, objectType);
        }

        private string[] Photocopies()
        {
            // Ordered by Id so assertions compare in insert order.
            return _unitOfWork.ExecuteQuery<string>("SELECT ObjectType FROM EPGUPhotocopySet ORDER BY Id").ToArray();
        }

        [Fact]
        public void Cars_OfStatement_OperationSetAndCleared()
        {
            var first = Insert("EPGURegistrationCarSet", "EPGUCarRegistrationStatement_Id, Code", _statement, "B");
            var second = Insert("EPGURegistrationCarSet", "EPGUCarRegistrationStatement_Id, Code", _statement, "A");
            Insert("EPGURegistrationCarSet", "EPGUCarRegistrationStatement_Id, Code", _other, "C");
            var dao = new EPGURegistrationCarWebDAO(_unitOfWork);

            // Linking the first car to operation 40 leaves only the second car as one without an
            // operation.
            dao.SetOperationId(first, 40);
            Assert.Equal(new[] { second }, Ids(dao.GetIsNotOperation(_statement)));
            // Get returns every car of the statement, oldest first, linked or not.
            Assert.Equal(new[] { first, second }, Ids(dao.Get(_statement)));
            Assert.Equal("B", ((IEPGURegistrationCarDAO)dao).GetById(first).Code);

            // Clearing by operation id unlinks each car tied to operation 40, so both count as
            // without an operation again.
            dao.SetOperationNullAfterDeleteOperation(40);
            Assert.Equal(new[] { first, second }, Ids(dao.GetIsNotOperation(_statement)));
        }

        [Fact]
        public void Cars_PageBySearchAndSort()
        {
            Insert("EPGURegistrationCarSet", "EPGUCarRegistrationStatement_Id, Code", _statement, "A1");
            Insert("EPGURegistrationCarSet", "EPGUCarRegistrationStatement_Id, Code", _statement, "B1");
            Insert("EPGURegistrationCarSet", "EPGUCarRegistrationStatement_Id, Code", _statement, "B2");
            var dao = new EPGURegistrationCarWebDAO(_unitOfWork);
            var search = new Dictionary<string, SearchItem> { { "Code", new SearchItem { Value = "b" } } };

            // With no sort the newest rows come first, so the order is the reverse of insertion:
            // B2, B1, A1.
            Assert.Equal(new[] { "B2", "B1", "A1" }, dao.GetAllByStatementId(_statement, null, null, null).Select(x => x.Code).ToArray());
            // The search value "b" matches B1 and B2 regardless of case, and "Code: false" orders
            // them by Code ascending.
            Assert.Equal(new[] { "B1", "B2" }, dao.GetAllByStatementId(_statement, search, null, "Code: false").Select(x => x.Code).ToArray());
        }

        [Fact]
        public void RegistrationCar_WithNumbersOperationAndVerificationAct()
        {
            // The car has PSM and SVR series and numbers and is linked to operation 7; the bare
            // car is linked to operation 8.
            var car = Insert("EPGURegistrationCarSet", "EPGUCarRegistrationStatement_Id, PsmSerie, PsmNumber, SvrSerie, SvrNumber, Operation_Id", _statement, "ВЕ", 1234, "СА", 765432, 7L);
            var bare = Insert("EPGURegistrationCarSet", "EPGUCarRegistrationStatement_Id, Operation_Id", _statement, 8L);
            // Operation 7 names P-1, the statement the cars belong to, while operation 8 names
            // P-2.
            _unitOfWork.ExecuteCommand("INSERT INTO OperationSet (Id, EPGUStatement_Id) VALUES (7, 'P-1'), (8, 'P-2')");
            var act = Insert("EPGUVerificationActSet", "EPGURegistrationCar_Id, ActNumber, ActIssued, ActIssuedDate", car, "15", "ГТН", new DateTime(2024, 3, 5));
            var dao = new EPGURegistrationCarViewDAO(_unitOfWork);

            var view = dao.GetRegistrationCar(car);
            // Series and number are joined with a space, and the number is padded to six digits,
            // so 1234 becomes 001234.
            Assert.Equal("ВЕ 001234", view.PsmSerieNumber);
            Assert.Equal("СА 765432", view.SvrSerieNumber);
            // Operation 7 names the car's own statement, and the result reads as performed.
            Assert.Equal("Операция проведена", view.RegistrationResult);
            Assert.Equal(act, view.EPGUVerificationAct_Id);
            // Act fields are joined as number, issuer and issue date in dd.MM.yyyy followed by
            // "г.".
            Assert.Equal("Номер: 15; Выдан: ГТН; Дата выдачи: 05.03.2024 г.", view.EPGUVerificationActInfo);

            var other = dao.GetRegistrationCar(bare);
            // Operation 8 exists but names P-2, and the result reads as no operation; with no act
            // the info is null.
            Assert.Equal("Операция не проводилась", other.RegistrationResult);
            Assert.Null(other.EPGUVerificationActInfo);
            // An unknown car id gives null.
            Assert.Null(dao.GetRegistrationCar(99));
        }

        [Fact]
        public void Payments_AndStateTaxes_OfStatement()
        {
            Insert("EPGUCarRegistrationPaymentSet", "EPGUCarRegistrationStatement_Id, Code", _statement, "1");
            Insert("EPGUCarRegistrationPaymentSet", "EPGUCarRegistrationStatement_Id, Code", _statement, "2");
            Insert("EPGUCarRegistrationPaymentSet", "EPGUCarRegistrationStatement_Id, Code", _other, "3");
            Insert("EPGUPaymentGosTaxSet", "Object_Id, Date", _statement, new DateTime(2024, 1, 1));
            Insert("EPGUPaymentGosTaxSet", "Object_Id, Date", _statement, new DateTime(2024, 2, 1));
            Insert("EPGUPaymentGosTaxSet", "Object_Id, Date", _other, new DateTime(2024, 3, 1));
            var payments = new EPGUCarRegistrationPaymentWebDAO(_unitOfWork);
            var taxes = new EPGUPaymentGosTaxWebDAO(_unitOfWork);

            Assert.Equal(2, payments.Get(_statement).Count);
            // Paged payments come newest first, and the payment of _other is not counted.
            Assert.Equal(new[] { "2", "1" }, payments.GetAllByStatementId(_statement, null, null, null).Select(x => x.Code).ToArray());
            // State tax entries are bound by Object_Id; the statement has two, and the paged list
            // gives February before January.
            Assert.Equal(2, taxes.GetByObject(_statement).Count);
            Assert.Equal(new[] { 2, 1 }, taxes.GetAllByStatementId(_statement, null, null, null).Select(x => x.Date.Value.Month).ToArray());
        }

        [Fact]
        public void OwnershipDocuments_ListDeleteWithPhotocopies()
        {
            var document = Insert("EPGUOwnershipDocumentSet", "EPGUCarRegistrationStatement_Id, OwnershipDocumentType", _statement, 2);
            Insert("EPGUOwnershipDocumentSet", "EPGUCarRegistrationStatement_Id, OwnershipDocumentType", _statement, 1);
            // The second photocopy shares the document id but has the legality document type, so
            // it must survive the delete.
            Photocopy(document, "EPGUCarRegistrationStatementOwnershipDocument");
            Photocopy(document, "EPGUTechnicalEstimationOwnershipLegalityDocument");
            var dao = new EPGUOwnershipDocumentDAO(_unitOfWork);

            Assert.Equal(2, dao.GetOwnershipDocuments(_statement).Count);
            Assert.Equal(2, dao.Get(_statement).Count);

            dao.DeleteAndCommit(dao.GetById(document));

            Assert.Single(dao.Get(_statement));
            // Only the photocopy of the other type is left.
            Assert.Equal(new[] { "EPGUTechnicalEstimationOwnershipLegalityDocument" }, Photocopies());
        }

        [Fact]
        public void OwnershipLegalityDocuments_ListDeleteWithPhotocopies()
        {
            // Legality documents belong to a technical estimation id, 3 or 4, rather than to a
            // registration statement.
            var document = Insert("EPGUOwnershipLegalityDocumentSet", "EPGUTechnicalEstimation_Id, OwnershipDocumentType", 3L, 1);
            Insert("EPGUOwnershipLegalityDocumentSet", "EPGUTechnicalEstimation_Id, OwnershipDocumentType", 4L, 1);
            Photocopy(document, "EPGUTechnicalEstimationOwnershipLegalityDocument");
            Photocopy(document, "EPGUCarRegistrationStatementOwnershipDocument");
            var dao = new EPGUOwnershipLegalityDocumentDAO(_unitOfWork);

            // Only the row of estimation 3 is returned.
            Assert.Single(dao.GetOwnershipDocuments(3));
            Assert.Single(dao.Get(3));

            dao.DeleteAndCommit(dao.GetById(document));

            Assert.Empty(dao.Get(3));
            // Only the photocopy filed under the registration ownership type remains.
            Assert.Equal(new[] { "EPGUCarRegistrationStatementOwnershipDocument" }, Photocopies());
        }

        [Fact]
        public void AggregateDocuments_WithType_ListDeleteWithPhotocopies()
        {
            // The aggregate type row must exist so that GetById can be checked to load
            // AggregateType.
            _unitOfWork.ExecuteCommand("INSERT INTO AggregateTypeSet (Id) VALUES (6)");
            var document = Insert("EPGUAggregateDocumentSet", "EPGUCarRegistrationStatement_Id, AggregateType_Id, AggregateDocumentType", _statement, 6L, 1);
            Insert("EPGUAggregateDocumentSet", "EPGUCarRegistrationStatement_Id, AggregateType_Id, AggregateDocumentType", _other, 6L, 1);
            Photocopy(document, "EPGUCarRegistrationStatementAggregateDocument");
            var dao = new EPGUAggregateDocumentDAO(_unitOfWork);

            Assert.Equal(6, dao.GetById(document).AggregateType.Id);
            Assert.Single(dao.GetAggregateDocuments(_statement));
            Assert.Single(dao.Get(_statement));

            dao.DeleteAndCommit(dao.GetById(document));

            Assert.Empty(dao.Get(_statement));
            // The only photocopy was filed under this document, so none remains.
            Assert.Empty(Photocopies());
        }

        [Fact]
        public void RemovedAggregates_WithType_ListAndDelete()
        {
            _unitOfWork.ExecuteCommand("INSERT INTO AggregateTypeSet (Id) VALUES (6)");
            var removed = Insert("EPGURemovedAggregateSet", "EPGUCarRegistrationStatement_Id, AggregateType_Id, Number", _statement, 6L, "N-1");
            Insert("EPGURemovedAggregateSet", "EPGUCarRegistrationStatement_Id, AggregateType_Id, Number", _statement, 6L, "N-2");
            var dao = new EPGURemovedAggregateDAO(_unitOfWork);

            Assert.Equal(6, dao.GetById(removed).AggregateType.Id);
            Assert.Equal(2, dao.Get(_statement).Count);

            // Deleting one removed-aggregate entry leaves the other entry of the same statement.
            dao.DeleteAndCommit(dao.GetById(removed));

            Assert.Single(dao.Get(_statement));
        }
    }
}
