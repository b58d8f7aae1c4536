/*
 * Supplies the document-kind strings for photocopies. Each value spells its own identifier
 * exactly, so renaming a constant must leave its value untouched. Because these are const, each
 * value is copied into calling assemblies at compile time: a changed value takes effect there only
 * after they are rebuilt. The values can also serve as switch case labels.
 */
namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Виды копий документов заявления: ObjectType копии — имя класса заявления и вид
    /// </summary>
    public static class EPGUPhotocopyTypeConsts
    {
        /// <summary>
        /// A kind with and without the Statement suffix, such as AggregateDocument and
        /// AggregateDocumentStatement, gives two separate values. A StartsWith prefix test matches
        /// both.
        /// </summary>
        public const string AggregateDocument = "AggregateDocument";

        public const string OwnershipDocument = "OwnershipDocument";

        public const string EmpoweredIdentityDocument = "EmpoweredIdentityDocument";

        public const string EmpoweredPowerDocument = "EmpoweredPowerDocument";

        public const string PersonalData = "PersonalData";

        public const string IdentityDocument = "IdentityDocument";

        /// <summary>
        /// Svr, Psm and Osago each have a Statement counterpart further down. Under C#'s ordinal,
        /// case-sensitive string ==, the short and long values never compare equal.
        /// </summary>
        public const string Svr = "Svr";

        public const string Psm = "Psm";

        public const string Osago = "Osago";

        /// <summary>
        /// Payment, PaymentOfService, PaymentOfServiceGostax, PaymentOfServiceTax, Tax and Gostax
        /// are six distinct values. For example,
        /// "PaymentOfServiceGostax".StartsWith("PaymentOfService") is true, so only exact
        /// comparison tells them apart.
        /// </summary>
        public const string Payment = "Payment";

        /// <summary>
        /// Certificate appears inside several other values, among them MortgageCertificate and
        /// NationalCertificateTranslate, so a Contains test also matches those.
        /// </summary>
        public const string Certificate = "Certificate";

        public const string CustomDeclaration = "CustomDeclaration";

        public const string ArmyAct = "ArmyAct";

        public const string DocDecision = "DocDecision";

        public const string ActHandover = "ActHandover";

        public const string ReceiptOrder = "ReceiptOrder";

        /// <summary>
        /// WriteOffEGRUL, WriteOffEGRIP and the later WriteOffEGRP differ only in their closing
        /// letters.
        /// </summary>
        public const string WriteOffEGRUL = "WriteOffEGRUL";

        public const string WriteOffEGRIP = "WriteOffEGRIP";

        public const string CheckupAct = "CheckupAct";

        public const string ConstraintRemovalResolution = "ConstraintRemovalResolution";

        public const string Transit = "Transit";

        public const string TempRegistrationAcceptance = "TempRegistrationAcceptance";

        public const string Talon = "Talon";

        public const string Leasing = "Leasing";

        public const string CourtDesicion = "CourtDesicion";

        public const string CourtOrder = "CourtOrder";

        public const string Tax = "Tax";

        public const string Gostax = "Gostax";

        public const string Claim = "Claim";

        public const string OtherDocument = "OtherDocument";

        public const string PaymentOfService = "PaymentOfService";

        public const string TransferOrderVS = "TransferOrderVS";

        public const string WrittenAgreement = "WrittenAgreement";

        public const string CarPassport = "CarPassport";

        public const string OwnershipDocumentStatement = "OwnershipDocumentStatement";

        /// <summary>
        /// UKEP1 and UKEP2 differ only in their last character.
        /// </summary>
        public const string UKEP1 = "UKEP1";

        public const string UKEP2 = "UKEP2";

        public const string PowerOfAttorneyForJointOwnership = "PowerOfAttorneyForJointOwnership";

        public const string StatuteOfChangeName = "StatuteOfChangeName";

        public const string ActOfDeregistration = "ActOfDeregistration";

        public const string StatementWithMarkMVD = "StatementWithMarkMVD";

        /// <summary>
        /// ExplanatoryNotePsmSvr and ExplanatoryNoteGrz contain Psm, Svr and Grz as substrings.
        /// Only whole-value comparison separates them from those kinds.
        /// </summary>
        public const string ExplanatoryNotePsmSvr = "ExplanatoryNotePsmSvr";

        public const string ExplanatoryNoteGrz = "ExplanatoryNoteGrz";

        public const string Grz = "Grz";

        public const string SaleContract = "SaleContract";

        public const string Vicarious = "Vicarious";

        public const string TerminationOfOwnerships = "TerminationOfOwnerships";

        public const string AggregateDocumentStatement = "AggregateDocumentStatement";

        public const string CertificateOfRegistrationUL = "CertificateOfRegistrationUL";

        public const string DocumentConfirmingLegalityAggregate = "DocumentConfirmingLegalityAggregate";

        public const string PassportAggregate = "PassportAggregate";

        /// <summary>
        /// Total has no statement prefix or suffix and is compared like every other value, by exact
        /// text.
        /// </summary>
        public const string Total = "Total";

        public const string OwnershipLegalityDocument = "OwnershipLegalityDocument";

        public const string Medical = "Medical";

        public const string DocumentConfirmingAgreementToDrive = "DocumentConfirmingAgreementToDrive";

        /// <summary>
        /// EPGUCheckupTrakMash ends with TrakMash, so an EndsWith test for TrakMash matches both
        /// values.
        /// </summary>
        public const string EPGUCheckupTrakMash = "EPGUCheckupTrakMash";

        public const string DriversCertificate = "DriversCertificate";

        public const string DocumentConfirmingAgreementToDriveStatement = "DocumentConfirmingAgreementToDriveStatement";

        public const string SvrStatement = "SvrStatement";

        public const string OsagoStatement = "OsagoStatement";

        public const string PsmStatement = "PsmStatement";

        public const string TrakMashStatement = "TrakMashStatement";

        public const string TransitStatement = "TransitStatement";

        public const string Snils = "Snils";

        public const string TrakMash = "TrakMash";

        public const string CertificateAnotherState = "CertificateAnotherState";

        public const string CertificationEmployment = "CertificationEmployment";

        public const string ChangePersonalData = "ChangePersonalData";

        public const string Charter = "Charter";

        public const string DeprivationInfo = "DeprivationInfo";

        public const string DocumentConfirmingRegistration = "DocumentConfirmingRegistration";

        public const string DriversLicense = "DriversLicense";

        public const string EducationDocument = "EducationDocument";

        public const string EducationDocumentStatement = "EducationDocumentStatement";

        public const string EducationLicense = "EducationLicense";

        public const string EducationProgram = "EducationProgram";

        public const string EducationProtocol = "EducationProtocol";

        public const string EducationalMaterialIndustrial = "EducationalMaterialIndustrial";

        public const string EducationalMaterialTheoretical = "EducationalMaterialTheoretical";

        /// <summary>
        /// EmpoweredPhoto ends with Photo and EmpoweredIdentityDocument ends with IdentityDocument.
        /// Suffix tests for the shorter kinds therefore also match these.
        /// </summary>
        public const string EmpoweredPhoto = "EmpoweredPhoto";

        public const string EmpoweredWithoutPowerDocument = "EmpoweredWithoutPowerDocument";

        public const string ExamProtocol = "ExamProtocol";

        public const string ExamRegister = "ExamRegister";

        public const string InfoEducationalInstitution = "InfoEducationalInstitution";

        public const string LiteratureInfo = "LiteratureInfo";

        public const string ManagementInfo = "ManagementInfo";

        public const string MaterialBase = "MaterialBase";

        public const string NationalCertificate = "NationalCertificate";

        public const string NationalCertificateTranslate = "NationalCertificateTranslate";

        /// <summary>
        /// Gostax and Tax appear both on their own and as endings of these payment kinds.
        /// </summary>
        public const string PaymentOfServiceGostax = "PaymentOfServiceGostax";

        public const string PaymentOfServiceTax = "PaymentOfServiceTax";

        public const string PersonalCard = "PersonalCard";

        public const string PersonnelInfo = "PersonnelInfo";

        public const string Photo = "Photo";

        /// <summary>
        /// RegisteredEGRP and UnregisteredEGRP are separate values. A case-insensitive Contains
        /// test for registeredEGRP matches both.
        /// </summary>
        public const string RegisteredEGRP = "RegisteredEGRP";

        public const string RegistrationCertificate = "RegistrationCertificate";

        public const string UnregisteredEGRP = "UnregisteredEGRP";

        public const string WriteOffEGRP = "WriteOffEGRP";

        public const string DecisionOnPuttingIntoProduction = "DecisionOnPuttingIntoProduction";

        public const string DocumentOnConformityAssessment = "DocumentOnConformityAssessment";

        public const string FSSPConstraint = "FSSPConstraint";

        public const string MaintenanceInstructions = "MaintenanceInstructions";

        public const string Manual = "Manual";

        /// <summary>
        /// The mortgage kinds are used as written. MortgageeEmpoweredPower has no Document ending,
        /// unlike MortgageeEmpoweredIdentityDocument.
        /// </summary>
        public const string MortgageAcceptance = "MortgageAcceptance";

        public const string MortgageAgreement = "MortgageAgreement";

        public const string MortgageCertificate = "MortgageCertificate";

        public const string MortgageeEmpoweredIdentityDocument = "MortgageeEmpoweredIdentityDocument";

        public const string MortgageeEmpoweredPower = "MortgageeEmpoweredPower";

        public const string OwnershipComissionDocument = "OwnershipComissionDocument";

        public const string ServiceBook = "ServiceBook";

        /// <summary>
        /// StopMortgageDocument also contains Mortgage, like the other mortgage kinds above it.
        /// </summary>
        public const string StopMortgageDocument = "StopMortgageDocument";
    }
}
