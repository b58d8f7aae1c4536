using System;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.EPGU.PguServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PguServiceReference.IPguSendService50")]
    public interface IPguSendService50 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPguSendService50/SaveClaimRequest", ReplyAction="http://tempuri.org/IPguSendService50/SaveClaimRequestResponse")]
        string SaveClaimRequest(out string outPersonId, 
            string pguId, 
            string personId, 
            bool isFl, 
            System.DateTime claimCreate, 
            string customClaimNumber, 
            string firstName, 
            string surname, 
            string middleName, 
            string sex, 
            System.Nullable<System.DateTime> dateOfBirth, 
            string placeOfBirth, 
            string citizenship, 
            string snils, 
            string inn, 
            string ogrnIp, 
            string kpp, 
            string orgName, 
            string shortName, 
            string ogrn, 
            string phone, 
            string email, 
            string country, 
            string zipCode, 
            string region, 
            string regionDistrict, 
            string city, 
            string village, 
            string cityDistrict, 
            string street, 
            string houseNumber, 
            string building, 
            string apartmentNumber, 
            System.Nullable<int> identityDocumentTypeCode, 
            string identityDocumentType, 
            string identityDocumentSerie, 
            string identityDocumentNumber, 
            string identityDocumentIssued, 
            System.Nullable<System.DateTime> identityDocumentIssueDate, 
            string serviceType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPguSendService50/SetStatus", ReplyAction="http://tempuri.org/IPguSendService50/SetStatusResponse")]
        string SetStatus(string orderId, long statusCode, string comment, string author, byte[] byteArray, string requestCode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPguSendService50/FindClaim", ReplyAction="http://tempuri.org/IPguSendService50/FindClaimResponse")]
        int FindClaim(out int countError, out string error, out System.Collections.Generic.List<long> listFindClaim, string id, bool isTest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPguSendService50/GetStatus", ReplyAction="http://tempuri.org/IPguSendService50/GetStatusResponse")]
        void GetStatus(System.Collections.Generic.List<string> listClaim);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPguSendService50/FindClaims", ReplyAction="http://tempuri.org/IPguSendService50/FindClaimsResponse")]
        System.Collections.Generic.List<EisouStatement> FindClaims(string senderCode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPguSendService50/FillPhotocopy2401", ReplyAction="http://tempuri.org/IPguSendService50/FillPhotocopy2401Response")]
        void FillPhotocopy2401();
    }
}
