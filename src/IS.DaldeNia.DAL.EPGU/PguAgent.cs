/*
 * Wraps the PguSendService50 client for the data layer. Each public method reads the service
 * address from regional options, builds a new client with the fixed endpoint name, makes one call,
 * closes the client and returns the result. Any failure, including a missing address, is rethrown
 * as an ApplicationException with the cause as its inner exception. Before sending, SendStatement
 * also maps an internal service code to the service's type code and splits the identity document
 * number into series and number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU.PguServiceReference;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// Keeps no connection between calls; every method creates and closes its own client, so one
    /// instance can serve several calls.
    /// </summary>
    public class PguAgent
    {
        #region Untility: разбор документа
        /// <summary>
        /// Вычленяет серию и номер из удостоверения личности (в зависимости от типа документа)
        /// </summary>
        private void ParseIdentityDocument(string docNumber, int? docCode, out string serie, out string number)
        {
            // Blank or null input sets both parts to null. A single-token number, by contrast,
            // gets an empty series.
            if (string.IsNullOrWhiteSpace(docNumber))
            {
                serie = null;
                number = null;
                return;
            }
            // For document code 21, spaces are removed and the first four characters become the
            // series: "4509 123456" gives series "4509" and number "123456". Compact values
            // shorter than five characters fall through to the space-based split.
            if (docCode == 21 && docNumber.Replace(" ", "").Length >= 5)
            {
                docNumber = docNumber.Replace(" ", "");
                serie = docNumber.Substring(0, 4);
                number = docNumber.Substring(4);
            }
            else
            {
                // Two passes of double-to-single replacement shrink runs of up to four spaces to
                // one. Longer runs can leave extra spaces, but the number step below strips those
                // anyway.
                docNumber = docNumber.Trim()
                    .Replace("  ", " ")
                    .Replace("  ", " ");
                string[] splitArr = Regex.Split(docNumber, " ");
                // The first token is the series, and everything after it, with spaces removed, is
                // the number: "AB 123 456" gives "AB" and "123456".
                if (splitArr.Length > 1)
                {
                    serie = splitArr[0].Trim();
                    number = docNumber.Remove(0, serie.Length).Trim()
                        .Replace(" ", "");
                }
                else
                {
                    // A single token has no series part, so the whole value becomes the number.
                    serie = String.Empty;
                    number = docNumber.Replace(" ", "");
                }
            }
        }
        #endregion

        #region Utility: адрес сервиса ЕИСОУ
        /// <summary>
        /// Reads regional option 107 in a separate unit of work on every call, so a changed value
        /// is picked up by the next request.
        /// </summary>
        private string GetServiceUri()
        {
            using (var unitOfWork = new UnitOfWork(false))
            {
                var epguServiceUriOptionValue = new RegionOptionDAO(unitOfWork).Get(107L).ValueData;
                // An empty or whitespace value stops the call before any client is built.
                if (string.IsNullOrWhiteSpace(epguServiceUriOptionValue))
                {
                    throw new ApplicationException("Не указан адрес сервиса ПГУ 50. Необходимо указать адрес в Областных опциях.");
                }
                return epguServiceUriOptionValue;
            }
        }
        #endregion

        #region Отправка заявления в ЕИСОУ
        #region Экземпляр обращения
        /// <summary>
        /// Must equal the only name PguSendService50Client.GetBindingForEndpoint accepts, otherwise
        /// client construction throws.
        /// </summary>
        private string _nameEndPoint = "BasicHttpBinding_IPguSendService50";
        #endregion

        /// <summary>
        /// Отправка заявления
        /// </summary>
        public string SendStatement(bool isFl, DateTime claimCreate, string customClaimNumber, string firstName, string surname, string middleName, DateTime? dateOfBirth, string placeOfBirth, 
            string citizenship, string snils, string inn, string ogrnIp, string kpp, string orgName, string shortName, string ogrn, 
            string phone, string email, string zipCode, string region, string regionDistrict, 
            string city, string village, string street, string houseNumber, string building, string apartmentNumber, 
            int? identityDocumentTypeCode, string identityDocumentType, string identityDocumentNumber, string identityDocumentIssued, DateTime? identityDocumentIssueDate,
            string serviceCode)
        {
            try
            {
                //Текстовый код услуги будем парсить в код услуги ЕПГУ 50
                string serviceType = null;
                // Codes outside this list leave serviceType null, and the statement is still sent
                // with that null type.
                if (serviceCode == "CarRegistrationMain" || serviceCode == "CarRegistrationLeasing")
                {
                    serviceType = "CAR_REG";
                }
                else if (serviceCode == "CarRegistrationEdit" || serviceCode == "CarRegistrationAggregate")
                {
                    serviceType = "CAR_CHANGE";
                }
                else if (serviceCode == "CarDeregistration")
                {
                    serviceType = "CAR_DEREG";
                }
                else if (serviceCode == "CarRegistrationDuplicate")
                {
                    serviceType = "CAR_DUPLICATE";
                }
                else if (serviceCode == "CertificateIssueNew" || serviceCode == "CertificateIssueChange")
                {
                    serviceType = "CERTIFICATE";
                }
                else if (serviceCode == "EducationLicense")
                {
                    serviceType = "EDUCATION";
                }

                // The address is looked up before the identity document is parsed, so a missing
                // address is the first error reported.
                var client = new PguSendService50Client(_nameEndPoint, GetServiceUri());
                string serie;
                string number;
                ParseIdentityDocument(identityDocumentNumber, identityDocumentTypeCode, out serie, out number);

                string outPersonId;
                // Fixed values fill the fields this method does not take: null pguId, personId and
                // cityDistrict, sex "М" and country "РОССИЯ". outPersonId is received but not
                // returned.
                var result = client.SaveClaimRequest(out outPersonId, null, null, isFl, claimCreate, customClaimNumber, firstName, surname, middleName, "М",
                            dateOfBirth, placeOfBirth, citizenship, snils, inn, ogrnIp, kpp, orgName, shortName, ogrn, phone, email,
                            "РОССИЯ", zipCode, region, regionDistrict, city, village, null, street, houseNumber, building, apartmentNumber,
                            identityDocumentTypeCode, identityDocumentType, serie, number, identityDocumentIssued, identityDocumentIssueDate,
                            serviceType);
                // Close is reached only when the call succeeded.
                client.Close();
                return result;
            }
            catch (Exception exp)
            {
                // Wraps every failure, including the missing-address error from GetServiceUri, so
                // callers see a single exception type.
                throw new ApplicationException("Ошибка при отправке заявления в ЕИСОУ.", exp);
            }
        }
        #endregion

        /// <summary>
        /// Проставление статуса. Используется для подтверждения получения и ответа на вопрос (сообщение возвращается во статусе)
        /// </summary>
        public void SetStatus(string orderId, long statusCode, string comment, string author, byte[] byteArray = null, string requestCode = null)
        {
            try
            {
                // byteArray and requestCode default to null, so the short form sends only the
                // order, status code, comment and author.
                var client = new PguSendService50Client(_nameEndPoint, GetServiceUri());
                client.SetStatus(orderId, statusCode, comment, author, byteArray, requestCode);
                client.Close();
            }
            catch (Exception exp)
            {
                throw new ApplicationException("Ошибка при отправке статуса в ЕИСОУ.", exp);
            }
        }

        /// <summary>
        /// Поиск заявления
        /// </summary>
        public int FindClaim(string id, out int countError)
        {
            int result = 0;
            try
            {
                var client = new PguSendService50Client(_nameEndPoint, GetServiceUri());
                string error;
                List<long> listFindClaim;
                // isTest is always false here. The error text and the list of found claims are
                // discarded, leaving only the int result and countError for the caller.
                result = client.FindClaim(out countError, out error, out listFindClaim, id, false);
                client.Close();
            }
            catch (Exception exp)
            {
                throw new ApplicationException("Ошибка при отправке статуса в ЕИСОУ.", exp);
            }
            return result;
        }

        /// <summary>
        /// Получение списка заявлений
        /// </summary>
        public List<EisouStatement> FindClaims(string senderCode)
        {
            List<EisouStatement> eisouStatementCollection = null;
            try
            {
                var client = new PguSendService50Client(_nameEndPoint, GetServiceUri());
                eisouStatementCollection = client.FindClaims(senderCode);
                client.Close();
            }
            catch (Exception exp)
            {
                throw new ApplicationException("Ошибка при отправке статуса в ЕИСОУ.", exp);
            }

            // Returns a new list built from the reply, or null when the service returned null.
            return eisouStatementCollection?.ToList();
        }

    }
}
