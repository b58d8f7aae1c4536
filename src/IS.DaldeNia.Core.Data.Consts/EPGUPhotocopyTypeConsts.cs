namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Виды копий документов заявления: ObjectType копии — имя класса заявления и вид
    /// </summary>
    public static class EPGUPhotocopyTypeConsts
    {
        public const string AggregateDocument = "AggregateDocument";

        public const string OwnershipDocument = "OwnershipDocument";

        public const string EmpoweredIdentityDocument = "EmpoweredIdentityDocument";

        public const string EmpoweredPowerDocument = "EmpoweredPowerDocument";

        public const string PersonalData = "PersonalData";

        public const string IdentityDocument = "IdentityDocument";

        public const string Svr = "Svr";

        public const string Psm = "Psm";

        public const string Osago = "Osago";

        public const string Payment = "Payment";

        public const string Certificate = "Certificate";

        public const string CustomDeclaration = "CustomDeclaration";

        public const string ArmyAct = "ArmyAct";

        public const string DocDecision = "DocDecision";

        public const string ActHandover = "ActHandover";

        public const string ReceiptOrder = "ReceiptOrder";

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

        public const string UKEP1 = "UKEP1";

        public const string UKEP2 = "UKEP2";

        public const string PowerOfAttorneyForJointOwnership = "PowerOfAttorneyForJointOwnership";

        public const string StatuteOfChangeName = "StatuteOfChangeName";

        public const string ActOfDeregistration = "ActOfDeregistration";

        public const string StatementWithMarkMVD = "StatementWithMarkMVD";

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

        public const string Total = "Total";

        public const string OwnershipLegalityDocument = "OwnershipLegalityDocument";

        public const string Medical = "Medical";

        public const string DocumentConfirmingAgreementToDrive = "DocumentConfirmingAgreementToDrive";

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
    }
}
