/*
 * Declares the data contract and the WCF client proxy used to call the PguSendService50 service.
 * EisouStatement carries one statement record returned by FindClaims. It holds its values as
 * optional strings and raises change notifications when a property is set. PguSendService50Client
 * derives from ClientBase and passes each IPguSendService50 operation through to the channel
 * unchanged. Its constructors either take a binding directly or resolve one from an endpoint name.
 */
#pragma warning disable 1591

namespace IS.DaldeNia.DAL.EPGU.PguServiceReference {
    
    /// <summary>
    /// DataContractSerializer uses the given contract name and namespace, so these must match the
    /// service's wire names; Serializable additionally allows binary serialization of the fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EisouStatement", Namespace="http://schemas.datacontract.org/2004/07/PguSendService50")]
    [global::System.SerializableAttribute()]
    public class EisouStatement : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Keeps XML members the contract does not declare, so they survive a read-then-write round
        /// trip; NonSerialized keeps it out of binary serialization.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets binary deserialization succeed when this field is absent from the
        /// stream; the same applies to the other string fields below.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CreateDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SenderNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ServiceNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusCodeField;
        
        /// <summary>
        /// Hidden from designer property grids. DataContractSerializer fills it when the reply
        /// contains elements this contract does not know.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CreateDate {
            get {
                return this.CreateDateField;
            }
            set {
                // The change test compares references, not text. Assigning an equal string held in
                // a different instance still updates the field and raises PropertyChanged.
                // Assigning the same instance, or null over null, does nothing.
                if ((object.ReferenceEquals(this.CreateDateField, value) != true)) {
                    this.CreateDateField = value;
                    this.RaisePropertyChanged("CreateDate");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                if ((object.ReferenceEquals(this.IdField, value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SenderName {
            get {
                return this.SenderNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SenderNameField, value) != true)) {
                    this.SenderNameField = value;
                    this.RaisePropertyChanged("SenderName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceName {
            get {
                return this.ServiceNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ServiceNameField, value) != true)) {
                    this.ServiceNameField = value;
                    this.RaisePropertyChanged("ServiceName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StatusCode {
            get {
                return this.StatusCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusCodeField, value) != true)) {
                    this.StatusCodeField = value;
                    this.RaisePropertyChanged("StatusCode");
                }
            }
        }

        /// <summary>
        /// Raised after CreateDate, Id, SenderName, ServiceName or StatusCode changes; the event
        /// arguments carry the property name.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

namespace IS.DaldeNia.DAL.EPGU.PguServiceReference {
    
    
    /// <summary>
    /// Each public operation goes through base.Channel. Nothing here adds behaviour around the
    /// call, so arguments and results pass unchanged between caller and contract.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PguSendService50Client : System.ServiceModel.ClientBase<IPguSendService50>, IPguSendService50 {

        /// <summary>
        /// Relies on ClientBase's default endpoint lookup from configuration instead of
        /// GetBindingForEndpoint.
        /// </summary>
        public PguSendService50Client() {
        }
        
        public PguSendService50Client(string endpointConfigurationName) : 
                base(GetBindingForEndpoint(endpointConfigurationName), null) {
        }
        
        public PguSendService50Client(string endpointConfigurationName, string remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfigurationName), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        public PguSendService50Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfigurationName), remoteAddress) {
        }
        
        // На .NET нет app.config с конечными точками: имя конечной точки даёт её привязку
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(string endpointConfigurationName) {
            // Only this exact name is recognised and maps to a default BasicHttpBinding. The
            // address always comes from the caller, so the name selects nothing but the binding.
            if ((endpointConfigurationName == "BasicHttpBinding_IPguSendService50")) {
                return new System.ServiceModel.BasicHttpBinding();
            }
            // Any other name, including null, fails here during construction, before a channel
            // exists.
            throw new System.InvalidOperationException(string.Format("Не найдена конечная точка с именем \'{0}\'.", endpointConfigurationName));
        }
        
        /// <summary>
        /// Lets the caller supply its own binding and skip the name lookup entirely.
        /// </summary>
        public PguSendService50Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Arguments are passed positionally, so their order must match IPguSendService50 exactly.
        /// outPersonId receives the value the service returns alongside the string result.
        /// </summary>
        public string SaveClaimRequest(out string outPersonId, string pguId, string personId, bool isFl, System.DateTime claimCreate, string customClaimNumber, string firstName, string surname, string middleName, string sex, System.Nullable<System.DateTime> dateOfBirth, string placeOfBirth, string citizenship, string snils, string inn, string ogrnIp, string kpp, string orgName, string shortName, string ogrn, string phone, string email, string country, string zipCode, string region, string regionDistrict, string city, string village, string cityDistrict, string street, string houseNumber, string building, string apartmentNumber, System.Nullable<int> identityDocumentTypeCode, string identityDocumentType, string identityDocumentSerie, string identityDocumentNumber, string identityDocumentIssued, System.Nullable<System.DateTime> identityDocumentIssueDate, string serviceType) {
            return base.Channel.SaveClaimRequest(out outPersonId, pguId, personId, isFl, claimCreate, customClaimNumber, firstName, surname, middleName, sex, dateOfBirth, placeOfBirth, citizenship, snils, inn, ogrnIp, kpp, orgName, shortName, ogrn, phone, email, country, zipCode, region, regionDistrict, city, village, cityDistrict, street, houseNumber, building, apartmentNumber, identityDocumentTypeCode, identityDocumentType, identityDocumentSerie, identityDocumentNumber, identityDocumentIssued, identityDocumentIssueDate, serviceType);
        }
        
        public string SetStatus(string orderId, long statusCode, string comment, string author, byte[] byteArray, string requestCode) {
            return base.Channel.SetStatus(orderId, statusCode, comment, author, byteArray, requestCode);
        }
        
        /// <summary>
        /// Three out values are filled from the service reply in addition to the int result.
        /// </summary>
        public int FindClaim(out int countError, out string error, out System.Collections.Generic.List<long> listFindClaim, string id, bool isTest) {
            return base.Channel.FindClaim(out countError, out error, out listFindClaim, id, isTest);
        }
        
        /// <summary>
        /// Sends the claim list and returns nothing to the caller.
        /// </summary>
        public void GetStatus(System.Collections.Generic.List<string> listClaim) {
            base.Channel.GetStatus(listClaim);
        }
        
        /// <summary>
        /// Returns the sender's statements deserialized into EisouStatement items.
        /// </summary>
        public System.Collections.Generic.List<EisouStatement> FindClaims(string senderCode) {
            return base.Channel.FindClaims(senderCode);
        }
        
        public void FillPhotocopy2401() {
            base.Channel.FillPhotocopy2401();
        }
    }
}
