/*
 * Exercises PguAgent against a PguSendService50 object whose recorded Claims and statuses the
 * tests inspect; the constructor stores the service's Uri as region option 107, the address the
 * agent is shown to depend on. Send fills SendStatement's long positional argument list with fixed
 * applicant data and varies only the person or organisation flag, service code, identity document
 * type and number, SNILS and OGRN. Tests cover claim fields, posting statuses with and without a
 * file, searches by claim number and by SNILS or OGRN, and wrapping of faults and connection
 * failures in ApplicationException.
 */
using System;
using System.Linq;
using System.ServiceModel;
using PguSendService50StandIn;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    /// <summary>
    /// Заявления и состояния в областном сервисе ПГУ 50 (на его заменителе)
    /// </summary>
    public class PguAgentTests : DatabaseTest
    {
        private readonly PguSendService50 _service = new PguSendService50();
        private readonly PguAgent _agent = new PguAgent();

        public PguAgentTests()
        {
            // Option 107 holds the service address; emptying it makes the agent throw.
            Option(107, _service.Uri);
        }

        private string Send(bool isFl, string serviceCode, int? documentTypeCode, string documentNumber, string snils = null, string ogrn = null)
        {
            // The claim number passed is "C-" plus the service code, which FindClaim later
            // searches for; only an organisation (isFl false) gets an organisation name.
            return _agent.SendStatement(isFl, new DateTime(2024, 5, 6, 10, 0, 0), "C-" + serviceCode, "Иван", "Петров", "Сергеевич", new DateTime(1980, 1, 2), "Москва",
                "РФ", snils, null, null, null, isFl ? null : "ООО Ромашка", null, ogrn, null, null, "140000", "Московская обл.", null,
                "Люберцы", null, "Мира", "1", null, "2", documentTypeCode, "Паспорт", documentNumber, "УФМС", new DateTime(2010, 3, 4), serviceCode);
        }

        [Fact]
        public void SendStatement_StoresClaimWithServiceTypeAndDocument()
        {
            // Type 21 with "45 10 123456" is stored as serie "4510" and number "123456", and the
            // leasing registration code maps to "CAR_REG".
            var number = Send(true, "CarRegistrationLeasing", 21, "45 10 123456");

            var claim = _service.Claims.Single();
            Assert.Equal(claim.Number.ToString(), number);
            Assert.Equal("CAR_REG", claim.Fields["serviceType"]);
            Assert.Equal("4510", claim.Fields["identityDocumentSerie"]);
            Assert.Equal("123456", claim.Fields["identityDocumentNumber"]);
            Assert.Equal("Петров", claim.Fields["surname"]);
        }

        [Fact]
        public void SendStatement_ServiceCodes_AndDocumentsOfOtherTypes()
        {
            // Type 3 with "  II-МЮ   654 321 " gives serie "II-МЮ" and number "654321": outer
            // spaces trimmed and inner spaces of the number removed.
            Send(true, "CarRegistrationAggregate", 3, "  II-МЮ   654 321 ");
            Send(true, "CertificateIssueChange", 10, "7701234");
            // Expected: type 10 keeps "7701234" whole with an empty serie, an unknown service code
            // yields a null service type, type 21 "4510" yields empty serie and number "4510", and
            // a null document leaves both fields null.
            Send(true, "Unknown", 21, "4510");
            Send(true, "EducationLicense", 21, null);

            var fields = _service.Claims.Select(x => x.Fields).ToArray();
            Assert.Equal(new[] { "CAR_CHANGE", "CERTIFICATE", null, "EDUCATION" }, fields.Select(x => x["serviceType"]).ToArray());
            Assert.Equal(new[] { "II-МЮ", string.Empty, string.Empty, null }, fields.Select(x => x["identityDocumentSerie"]).ToArray());
            Assert.Equal(new[] { "654321", "7701234", "4510", null }, fields.Select(x => x["identityDocumentNumber"]).ToArray());
        }

        [Fact]
        public void SetStatus_WithAndWithoutFile_ThenFindAndList()
        {
            var number = Send(true, "CarDeregistration", 21, "4510 123456", snils: "123-456-789 01");
            Send(false, "CarRegistrationDuplicate", null, null, ogrn: "1027700000000");

            // Statuses 2 and then 4 go to the first claim; only the second carries file bytes and
            // request code "R-1".
            _agent.SetStatus(number, 2, "принято", "Иванов");
            _agent.SetStatus(number, 4, "Заявление удалено. Ошибка ввода.", "Иванов", new byte[] { 1, 2, 3 }, "R-1");

            var statuses = _service.Claims.First().Statuses;
            Assert.Equal(new long[] { 2, 4 }, statuses.Select(x => x.StatusCode).ToArray());
            Assert.Null(statuses[0].File);
            Assert.Equal(new byte[] { 1, 2, 3 }, statuses[1].File);
            Assert.Equal("R-1", statuses[1].RequestCode);

            int countError;
            // FindClaim returns the number of claims found and reports failures through
            // countError: the known claim gives 1 and 0, an unknown one 0 and 1.
            Assert.Equal(1, _agent.FindClaim("C-CarDeregistration", out countError));
            Assert.Equal(0, countError);
            Assert.Equal(0, _agent.FindClaim("C-Unknown", out countError));
            Assert.Equal(1, countError);

            // Searching by SNILS yields the person's claim with sender name as surname, name and
            // patronymic, the mapped service name and its last status code 4 as a string.
            var statement = _agent.FindClaims("123-456-789 01").Single();
            Assert.Equal(number, statement.Id);
            Assert.Equal("Петров Иван Сергеевич", statement.SenderName);
            Assert.Equal("CAR_DEREG", statement.ServiceName);
            Assert.Equal("4", statement.StatusCode);
            // Searching by OGRN returns the organisation's claim with the organisation name as
            // sender.
            Assert.Equal("ООО Ромашка", _agent.FindClaims("1027700000000").Single().SenderName);
            Assert.Empty(_agent.FindClaims("000"));
        }

        [Fact]
        public void NoAddressInOption107_Throws()
        {
            // Emptying the stored address makes the agent throw ApplicationException whose inner
            // exception gives the missing-address message.
            _unitOfWork.ExecuteCommand("UPDATE RegionOptionSet SET ValueData = '' WHERE Id = 107");

            var error = Assert.Throws<ApplicationException>(() => _agent.SetStatus("1", 2, null, null));

            Assert.Equal("Не указан адрес сервиса ПГУ 50. Необходимо указать адрес в Областных опциях.", error.InnerException.Message);
        }

        [Fact]
        public void ServiceFaultOrDown_WrappedInApplicationException()
        {
            // Claim "99" is unknown to the service, so the status send fails with an
            // ApplicationException wrapping FaultException.
            var fault = Assert.Throws<ApplicationException>(() => _agent.SetStatus("99", 2, null, null));
            Assert.Equal("Ошибка при отправке статуса в ЕИСОУ.", fault.Message);
            Assert.IsType<FaultException>(fault.InnerException);

            // With the service disposed, sending a statement fails with an ApplicationException
            // wrapping a CommunicationException.
            _service.Dispose();

            var down = Assert.Throws<ApplicationException>(() => Send(true, "CarRegistrationMain", 21, "4510 123456"));
            Assert.Equal("Ошибка при отправке заявления в ЕИСОУ.", down.Message);
            Assert.IsAssignableFrom<CommunicationException>(down.InnerException);
        }

        public override void Dispose()
        {
            // The service is disposed before the base unit of work.
            _service.Dispose();
            base.Dispose();
        }
    }
}
