-- Схема базы ДальдеНии для модуля ЕПГУ (SQL Server). Только таблицы и столбцы, которые читает и пишет библиотека.

CREATE TABLE [dbo].[RegionOptionSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [ValueData] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUStatementStatusTypeSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Code] INT NULL,
    [ReasonCode] INT NULL,
    [PrefixCode] NVARCHAR(MAX) NULL,
    [IsNewModel] BIT NULL,
    [EPGUServiceType_Id] BIGINT NULL,
    [OrderNumber] INT NULL
)
GO

CREATE TABLE [dbo].[EPGUStatementStatusSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Object_Id] NVARCHAR(MAX) NULL,
    [StatusCode] BIGINT NOT NULL REFERENCES [dbo].[EPGUStatementStatusTypeSet] ([Id]),
    [StatusChangeDate] DATETIME NOT NULL,
    [Note] NVARCHAR(MAX) NULL,
    [PackageId] NVARCHAR(MAX) NULL,
    [IsSended] BIT NOT NULL DEFAULT 0,
    [IsActive] BIT NULL,
    [Inspector] BIGINT NULL
)
GO

CREATE TABLE [dbo].[EPGUServiceGroupSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[PaidActionTypeSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY
)
GO

CREATE TABLE [dbo].[EPGUServiceTypeSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [ServiceCode] NVARCHAR(MAX) NULL,
    [RegionCode] INT NOT NULL,
    [ServiceGroup] BIGINT NULL REFERENCES [dbo].[EPGUServiceGroupSet] ([Id]),
    [PaidActionType_Id] BIGINT NULL REFERENCES [dbo].[PaidActionTypeSet] ([Id]),
    [IsAutoCharge] BIT NULL,
    [ShortDescription] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[InspectorateSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [Code] INT NULL,
    [RegionCode] INT NULL
)
GO

CREATE TABLE [dbo].[InspectorSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [FullName] NVARCHAR(MAX) NULL,
    [Inspectorate_Id] BIGINT NULL REFERENCES [dbo].[InspectorateSet] ([Id]),
    [IsAdministrator] BIT NOT NULL DEFAULT 0
)
GO

-- Инспекция видит заявления ЕПГУ с кодами инспекций, сопоставленными ей
CREATE TABLE [dbo].[EPGUInspectorateMappingSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Inspectorate_Id] BIGINT NULL REFERENCES [dbo].[InspectorateSet] ([Id]),
    [InspectorateCode] INT NULL
)
GO

CREATE TABLE [dbo].[EPGUOfficeWorkSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Inspectorate_Id] BIGINT NOT NULL REFERENCES [dbo].[InspectorateSet] ([Id]),
    [UnitNumber] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUStatementStatusNoteTypeSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id])
)
GO

CREATE TABLE [dbo].[EPGUStatementStatusNoteSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Note] NVARCHAR(MAX) NULL,
    [EPGUStatementStatusType_Id] BIGINT NOT NULL REFERENCES [dbo].[EPGUStatementStatusTypeSet] ([Id]),
    [EPGUServiceType_Id] BIGINT NOT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id])
)
GO

CREATE TABLE [dbo].[EPGUTextMessageSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [IsOutMessage] BIT NOT NULL,
    [MessageText] NVARCHAR(MAX) NULL,
    [MessageDate] DATETIME NOT NULL,
    [SendStatus] NVARCHAR(MAX) NULL,
    [SmevQuestion_Id] BIGINT NULL
)
GO

CREATE TABLE [dbo].[EPGURegistrationCarSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarRegistrationStatement_Id] BIGINT NULL,
    [Operation_Id] BIGINT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [PsmSerie] NVARCHAR(MAX) NULL,
    [PsmNumber] INT NULL,
    [SvrSerie] NVARCHAR(MAX) NULL,
    [SvrNumber] INT NULL
)
GO

CREATE TABLE [dbo].[EPGUVerificationActSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGURegistrationCar_Id] BIGINT NULL REFERENCES [dbo].[EPGURegistrationCarSet] ([Id]),
    [ActNumber] NVARCHAR(MAX) NULL,
    [ActIssued] NVARCHAR(MAX) NULL,
    [ActIssuedDate] DATETIME NULL
)
GO

CREATE TABLE [dbo].[GASUReportSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MessageId] NVARCHAR(MAX) NULL,
    [CreateDate] DATETIME NOT NULL
)
GO

CREATE TABLE [dbo].[MFCSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO

CREATE TABLE [dbo].[EPGUCarRegistrationStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MFC] NVARCHAR(MAX) NULL,
    [ResponsibleInspector_Id] BIGINT NULL,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [CustomClaimNumber] NVARCHAR(MAX) NULL,
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [LeftImplementationPeriod] DECIMAL(18, 2) NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [PositiveDecision_Id] BIGINT NULL,
    [NegativeDecision_Id] BIGINT NULL,
    [AgreementByDepartmentChief] BIT NULL,
    [AgreementByInspectionChief] BIT NULL,
    [UpdateTimestamp] BIGINT NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL,
    [TypePGU] INT NULL,
    [RequestResultUSMT] NVARCHAR(MAX) NULL,
    [RequestStatusCodeUSMT] INT NULL,
    [AddressOfInspection] NVARCHAR(MAX) NULL,
    [ServiceCode] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUCarCheckupStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MFC] NVARCHAR(MAX) NULL,
    [ResponsibleInspector_Id] BIGINT NULL,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [CustomClaimNumber] NVARCHAR(MAX) NULL,
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [LeftImplementationPeriod] DECIMAL(18, 2) NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [PositiveDecision_Id] BIGINT NULL,
    [NegativeDecision_Id] BIGINT NULL,
    [AgreementByDepartmentChief] BIT NULL,
    [AgreementByInspectionChief] BIT NULL,
    [UpdateTimestamp] BIGINT NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL,
    [TypePGU] INT NULL,
    [AddressOfInspection] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUCertificateIssueStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MFC] NVARCHAR(MAX) NULL,
    [ResponsibleInspector_Id] BIGINT NULL,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [LeftImplementationPeriod] DECIMAL(18, 2) NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [FullName] NVARCHAR(MAX) NULL,
    [CustomPguId] NVARCHAR(MAX) NULL,
    [ProtocolNumbers] NVARCHAR(MAX) NULL,
    [EducationInstitushionId] BIGINT NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [PositiveDecision_Id] BIGINT NULL,
    [NegativeDecision_Id] BIGINT NULL,
    [AgreementByDepartmentChief] BIT NULL,
    [AgreementByInspectionChief] BIT NULL,
    [UpdateTimestamp] BIGINT NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL,
    [TypePGU] INT NULL,
    [RequestResultUSMT] NVARCHAR(MAX) NULL,
    [RequestStatusCodeUSMT] INT NULL,
    [ServiceCode] NVARCHAR(MAX) NULL,
    [CustomClaimNumber] NVARCHAR(MAX) NULL,
    [RequestResultDeprivation] NVARCHAR(MAX) NULL,
    [RequestStatusCodeDeprivation] TINYINT NULL,
    [TheoryAI] BIT NULL,
    [PracticeAI] BIT NULL,
    [TheoryAII] BIT NULL,
    [PracticeAII] BIT NULL,
    [TheoryAIII] BIT NULL,
    [PracticeAIII] BIT NULL,
    [TheoryAIV] BIT NULL,
    [PracticeAIV] BIT NULL,
    [TheoryBOperationOfCar] BIT NULL,
    [TheoryBSafeExploitation] BIT NULL,
    [PracticeB] BIT NULL,
    [TheoryCOperationOfCar] BIT NULL,
    [TheoryCSafeExploitation] BIT NULL,
    [PracticeC] BIT NULL,
    [TheoryDOperationOfCar] BIT NULL,
    [TheoryDSafeExploitation] BIT NULL,
    [PracticeD] BIT NULL,
    [TheoryEOperationOfCar] BIT NULL,
    [TheoryESafeExploitation] BIT NULL,
    [PracticeE] BIT NULL,
    [TheoryFOperationOfCar] BIT NULL,
    [TheoryFSafeExploitation] BIT NULL,
    [PracticeF] BIT NULL
)
GO

CREATE TABLE [dbo].[EPGUAttractionStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MFC] NVARCHAR(MAX) NULL,
    [ResponsibleInspector_Id] BIGINT NULL,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [CustomClaimNumber] NVARCHAR(MAX) NULL,
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [LeftImplementationPeriod] DECIMAL(18, 2) NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [PositiveDecision_Id] BIGINT NULL,
    [NegativeDecision_Id] BIGINT NULL,
    [AgreementByDepartmentChief] BIT NULL,
    [AgreementByInspectionChief] BIT NULL,
    [UpdateTimestamp] BIGINT NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL,
    [TypePGU] INT NULL
)
GO

CREATE TABLE [dbo].[PersonSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Number] BIGINT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Address] NVARCHAR(MAX) NULL,
    [Inspectorate_Id] BIGINT NULL
)
GO

CREATE TABLE [dbo].[GISGMPPaymentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Person_Id] BIGINT NULL REFERENCES [dbo].[PersonSet] ([Id])
)
GO

CREATE TABLE [dbo].[EPGUCarRegistrationPaymentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarRegistrationStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCarRegistrationStatementSet] ([Id]),
    [Code] NVARCHAR(MAX) NULL,
    [GISGMPPayment_Id] BIGINT NULL REFERENCES [dbo].[GISGMPPaymentSet] ([Id])
)
GO

CREATE TABLE [dbo].[EPGUPaymentGosTaxSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Object_Id] BIGINT NOT NULL,
    [Date] DATETIME NULL
)
GO

CREATE TABLE [dbo].[AggregateTypeSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY
)
GO

CREATE TABLE [dbo].[EPGUAggregateDocumentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarRegistrationStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCarRegistrationStatementSet] ([Id]),
    [AggregateType_Id] BIGINT NULL REFERENCES [dbo].[AggregateTypeSet] ([Id]),
    [AggregateDocumentType] INT NULL
)
GO

CREATE TABLE [dbo].[EPGURemovedAggregateSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarRegistrationStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCarRegistrationStatementSet] ([Id]),
    [AggregateType_Id] BIGINT NULL REFERENCES [dbo].[AggregateTypeSet] ([Id]),
    [Number] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUOwnershipDocumentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarRegistrationStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCarRegistrationStatementSet] ([Id]),
    [OwnershipDocumentType] INT NULL
)
GO

CREATE TABLE [dbo].[EPGUOwnershipLegalityDocumentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUTechnicalEstimation_Id] BIGINT NULL,
    [OwnershipDocumentType] INT NULL
)
GO

-- Копии документов: Object_Id — документ или заявление, ObjectType — имя класса заявления и вид копии
CREATE TABLE [dbo].[EPGUPhotocopySet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Object_Id] BIGINT NOT NULL,
    [ObjectType] NVARCHAR(MAX) NULL
)
GO

-- Операции регистрации ТС; EPGUStatement_Id — номер заявления на портале
CREATE TABLE [dbo].[OperationSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUStatement_Id] NVARCHAR(MAX) NULL
)
GO

-- Учёт ТС
CREATE TABLE [dbo].[CarSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Number] NVARCHAR(MAX) NULL,
    [CurrentPsm] NVARCHAR(MAX) NULL,
    [IssuedGrz] NVARCHAR(MAX) NULL,
    [RegistrationDate] DATETIME NOT NULL,
    [IsArchive] BIT NOT NULL DEFAULT 0,
    [IsDeleted] BIT NOT NULL DEFAULT 0,
    [IsInMortgage] BIT NOT NULL DEFAULT 0,
    [IsInLeasing] BIT NOT NULL DEFAULT 0,
    [Person_Id] BIGINT NULL REFERENCES [dbo].[PersonSet] ([Id]),
    [NextCheckupDate] DATETIME NULL
)
GO

CREATE TABLE [dbo].[CarConstraintRegisterSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [WorkNumber] NVARCHAR(MAX) NULL,
    [GrzNumber] NVARCHAR(MAX) NULL,
    [Mark] NVARCHAR(MAX) NULL,
    [OwnerName] NVARCHAR(MAX) NULL,
    [DateRemoval] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUCarCheckupPaymentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarCheckupStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCarCheckupStatementSet] ([Id]),
    [Code] NVARCHAR(MAX) NULL,
    [GISGMPPayment_Id] BIGINT NULL REFERENCES [dbo].[GISGMPPaymentSet] ([Id])
)
GO

CREATE TABLE [dbo].[EPGUCheckupCarSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarCheckupStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCarCheckupStatementSet] ([Id]),
    [Code] NVARCHAR(MAX) NULL,
    [CarName] NVARCHAR(MAX) NULL,
    [GrzFromOperation] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUCheckupTrakMashSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarCheckupStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCarCheckupStatementSet] ([Id]),
    [Code] NVARCHAR(MAX) NULL,
    [TrakMashIssueDate] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUCarCheckupStatementResultSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCarCheckupStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCarCheckupStatementSet] ([Id])
)
GO

CREATE TABLE [dbo].[EPGUCheckupCarResultSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCheckupCar_Id] BIGINT NULL REFERENCES [dbo].[EPGUCheckupCarSet] ([Id])
)
GO

CREATE TABLE [dbo].[EPGUTechnicalEstimationSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL
)
GO

-- Аттракционы на учёте
CREATE TABLE [dbo].[AttractionSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Number] NVARCHAR(MAX) NULL,
    [Person_Id] BIGINT NULL REFERENCES [dbo].[PersonSet] ([Id]),
    [NextCheckupDate] DATETIME NULL
)
GO

CREATE TABLE [dbo].[PreventionNoticeSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Person_Id] BIGINT NOT NULL REFERENCES [dbo].[PersonSet] ([Id]),
    [LastNoticeDatetime] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUTempCertificateIssueStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [LeftImplementationPeriod] DECIMAL(18, 2) NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUTimeResolutionIssueStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUEducationLicenseStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUCertificateIssuePaymentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCertificateIssueStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCertificateIssueStatementSet] ([Id]),
    [Code] NVARCHAR(MAX) NULL,
    [GISGMPPayment_Id] BIGINT NULL REFERENCES [dbo].[GISGMPPaymentSet] ([Id])
)
GO

CREATE TABLE [dbo].[EPGUDocumentChangePersonalDataSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Object_Id] BIGINT NOT NULL,
    [IssueDate] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUEducationDocumentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUCertificateIssueStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUCertificateIssueStatementSet] ([Id]),
    [EducationDocumentType] INT NULL,
    [IssueDate] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUEducationInfoSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUEducationLicenseStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUEducationLicenseStatementSet] ([Id]),
    [Code] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUTempEducationDocumentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUTempCertificateIssueStatement_Id] BIGINT NULL REFERENCES [dbo].[EPGUTempCertificateIssueStatementSet] ([Id]),
    [Code] NVARCHAR(MAX) NULL,
    [EducationDocumentType] INT NULL
)
GO

CREATE TABLE [dbo].[EPGUIssueBlankToManufacturerSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUMortgageStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUPretentionComissionSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [StatementDate] DATETIME NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [NotFromPortal] BIT NULL,
    [Inspectorate] INT NULL,
    [CreatedInspectorate] INT NULL,
    [Delo] NVARCHAR(MAX) NULL,
    [IsPhysical] BIT NULL,
    [PhysicalFirstname] NVARCHAR(MAX) NULL,
    [PhysicalSurname] NVARCHAR(MAX) NULL,
    [PhysicalPersonGroup] INT NULL,
    [PhysicalBirthDate] DATETIME NULL,
    [JuridicalInn] NVARCHAR(MAX) NULL,
    [SlotDatetime] DATETIME NULL
)
GO

CREATE TABLE [dbo].[EPGUAttractionDocumentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUAttractionStatement_Id] BIGINT NULL,
    [Code] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUIssueBlankToManufacturerPSMSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUIssueBlankToManufacturerId] BIGINT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Serie] NVARCHAR(MAX) NULL,
    [Number] NVARCHAR(MAX) NULL,
    [Notation] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUMortgagedCarSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUMortgageStatement_Id] BIGINT NULL,
    [CarName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUMortgageStopDocumentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUMortgageStatement_Id] BIGINT NULL,
    [MortgageStopDocumentType] INT NULL
)
GO

CREATE TABLE [dbo].[EPGUOwnershipComissionDocumentSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGUPretentionComission_Id] BIGINT NULL,
    [OwnershipDocumentType] INT NULL
)
GO

CREATE TABLE [dbo].[SchedulePlaceSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Inspectorate_Id] BIGINT NULL REFERENCES [dbo].[InspectorateSet] ([Id]),
    [Name] NVARCHAR(MAX) NULL,
    [IsActive] BIT NOT NULL DEFAULT 1
)
GO

CREATE TABLE [dbo].[SlotServiceTypeSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CodeForForm] BIGINT NOT NULL,
    [Duration] INT NULL
)
GO

-- Слоты записи на приём; Status — Free или Booked
CREATE TABLE [dbo].[SlotsScheduleSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SlotsId] UNIQUEIDENTIFIER NOT NULL,
    [Inspectorate_Id] BIGINT NULL REFERENCES [dbo].[InspectorateSet] ([Id]),
    [SchedulePlace_Id] BIGINT NULL REFERENCES [dbo].[SchedulePlaceSet] ([Id]),
    [ServiceType_Id] BIGINT NULL REFERENCES [dbo].[SlotServiceTypeSet] ([Id]),
    [VisitTime] DATETIME NULL,
    [Duration] INT NULL,
    [Status] NVARCHAR(MAX) NULL,
    [PguId] NVARCHAR(MAX) NULL,
    [PrebookDate] DATETIME NULL,
    [BookId] NVARCHAR(MAX) NULL,
    [EsiaId] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[CheckupScheduleSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Inspectorate_Id] BIGINT NULL REFERENCES [dbo].[InspectorateSet] ([Id]),
    [StartDate] DATETIME NULL,
    [Duration] INT NULL,
    [PguId] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[EPGUMailSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL
)
GO

-- Записи заявителей на экзамены
CREATE TABLE [dbo].[ExamineeExamSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [Exam_Id] BIGINT NULL,
    [InstitutionExam_Id] BIGINT NULL,
    [Institution_Guid] UNIQUEIDENTIFIER NULL,
    [IsActive] BIT NOT NULL DEFAULT 1
)
GO

-- Регион, для которого развёрнута база
CREATE TABLE [dbo].[DbVersionSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [RegionCode] INT NULL
)
GO

-- Отправки на портал заявлений, внесённых вручную: Statement_Id — заявление группы услуг EPGUServiceGroup_Id
CREATE TABLE [dbo].[EPGUSentStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Statement_Id] BIGINT NULL,
    [EPGUServiceGroup_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceGroupSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [SendStatus] NVARCHAR(MAX) NULL,
    [SMEVQuestion_Id] BIGINT NULL,
    [CreateDate] DATETIME NULL
)
GO

CREATE TABLE [dbo].[RoleSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL
)
GO

-- Роли инспекторов; DelegatedBy_Id — инспектор, передавший роль
CREATE TABLE [dbo].[InspectorRoleSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Inspector_Id] BIGINT NOT NULL REFERENCES [dbo].[InspectorSet] ([Id]),
    [Role_Id] BIGINT NULL REFERENCES [dbo].[RoleSet] ([Id]),
    [DelegatedBy_Id] BIGINT NULL
)
GO

CREATE TABLE [dbo].[OperationTypeSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL
)
GO

-- Сообщения обмена с УСМТ: EventType_Id 1 — R01 (учёт ТС), 4 — R04 (удостоверение); ResultXml — ответ
CREATE TABLE [dbo].[USMTInformationMessageSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [MessageId] NVARCHAR(MAX) NULL,
    [EventType_Id] INT NULL,
    [ResultEventType] NVARCHAR(MAX) NULL,
    [ResultText] NVARCHAR(MAX) NULL,
    [ResultXml] NVARCHAR(MAX) NULL
)
GO

-- Выданные удостоверения; Categories — категории через запятую
CREATE TABLE [dbo].[CertificateSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Fullname] NVARCHAR(MAX) NULL,
    [BirthDate] DATETIME NULL,
    [Categories] NVARCHAR(MAX) NULL,
    [Inspectorate_Id] BIGINT NULL REFERENCES [dbo].[InspectorateSet] ([Id])
)
GO

-- Заявления всех групп услуг (StatementType — класс заявления): последнее состояние и время записи на приём
CREATE VIEW [dbo].[vwEPGUStatement] AS
SELECT s.Id, s.PguId, s.StatementDate, s.NotFromPortal, s.Inspectorate, s.CreatedInspectorate, s.ResponsibleInspector_Id, s.UpdateTimestamp,
    s.LeftImplementationPeriod, s.MFC, s.Delo, s.TypePGU, s.StatementType, s.EPGUServiceType_Id AS ServiceType_Id, s.EPGUServiceType_Id AS ServiceTypeId,
    t.RegionCode AS ServiceTypeRegionCode, t.ServiceGroup, t.ServiceCode, t.Name AS ServiceTypeName,
    st.StatusCode, st.StatusChangeDate, stt.Code, stt.Code AS StatusTypeCode, stt.ReasonCode, stt.PrefixCode, stt.OrderNumber,
    (SELECT MIN(sl.VisitTime) FROM [dbo].[SlotsScheduleSet] sl WHERE sl.PguId = s.PguId) AS SlotDateTime
FROM (
    SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, ResponsibleInspector_Id, UpdateTimestamp, LeftImplementationPeriod, MFC, Delo, TypePGU,
        'EPGUCarRegistrationStatement' AS StatementType FROM [dbo].[EPGUCarRegistrationStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, ResponsibleInspector_Id, UpdateTimestamp, LeftImplementationPeriod, MFC, Delo, TypePGU, 'EPGUCarCheckupStatement' FROM [dbo].[EPGUCarCheckupStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, ResponsibleInspector_Id, UpdateTimestamp, LeftImplementationPeriod, MFC, Delo, TypePGU, 'EPGUCertificateIssueStatement' FROM [dbo].[EPGUCertificateIssueStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, ResponsibleInspector_Id, UpdateTimestamp, LeftImplementationPeriod, MFC, Delo, TypePGU, 'EPGUAttractionStatement' FROM [dbo].[EPGUAttractionStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, NULL, NULL, LeftImplementationPeriod, NULL, Delo, NULL, 'EPGUTempCertificateIssueStatement' FROM [dbo].[EPGUTempCertificateIssueStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, NULL, NULL, NULL, NULL, Delo, NULL, 'EPGUTimeResolutionIssueStatement' FROM [dbo].[EPGUTimeResolutionIssueStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, NULL, NULL, NULL, NULL, Delo, NULL, 'EPGUEducationLicenseStatement' FROM [dbo].[EPGUEducationLicenseStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, NULL, NULL, NULL, NULL, Delo, NULL, 'EPGUTechnicalEstimation' FROM [dbo].[EPGUTechnicalEstimationSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, NULL, NULL, NULL, NULL, Delo, NULL, 'EPGUMortgageStatement' FROM [dbo].[EPGUMortgageStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, NULL, NULL, NULL, NULL, Delo, NULL, 'EPGUPretentionComission' FROM [dbo].[EPGUPretentionComissionSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, StatementDate, NotFromPortal, Inspectorate, CreatedInspectorate, NULL, NULL, NULL, NULL, Delo, NULL, 'EPGUIssueBlankToManufacturer' FROM [dbo].[EPGUIssueBlankToManufacturerSet]
) s
LEFT JOIN [dbo].[EPGUServiceTypeSet] t ON t.Id = s.EPGUServiceType_Id
LEFT JOIN [dbo].[EPGUStatementStatusSet] st ON st.Id =
    (SELECT TOP (1) x.Id FROM [dbo].[EPGUStatementStatusSet] x WHERE x.Object_Id = s.PguId ORDER BY x.StatusChangeDate DESC, x.Id DESC)
LEFT JOIN [dbo].[EPGUStatementStatusTypeSet] stt ON stt.Id = st.StatusCode
GO

-- Отчёт по заявлениям класса @StatementType инспекции (или всех при NULL) за период, по номеру дела (или всех при NULL);
-- отчёты fnEPGU…Report — он же для своего класса заявлений
CREATE FUNCTION [dbo].[fnEPGUStatementReport] (@StatementType NVARCHAR(MAX), @Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (
    SELECT s.Id, s.PguId, s.StatementDate
    FROM [dbo].[vwEPGUStatement] s
    LEFT JOIN [dbo].[InspectorateSet] i ON i.Code = s.Inspectorate AND i.RegionCode = s.ServiceTypeRegionCode
    WHERE s.StatementType = @StatementType AND (@Inspectorate_Id IS NULL OR i.Id = @Inspectorate_Id)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
        AND (@Delo IS NULL OR s.Delo = @Delo)
)
GO

CREATE VIEW [dbo].[vwEPGUStatementExport] AS
SELECT Id, PguId, ServiceTypeRegionCode, UpdateTimestamp FROM [dbo].[vwEPGUStatement]
GO

-- Состояния заявлений с кодами их типов
CREATE VIEW [dbo].[vwEPGUStatementStatus] AS
SELECT s.Id, s.Object_Id, s.StatusCode, s.StatusChangeDate, s.Note, t.Code, t.ReasonCode, t.PrefixCode
FROM [dbo].[EPGUStatementStatusSet] s
JOIN [dbo].[EPGUStatementStatusTypeSet] t ON t.Id = s.StatusCode
GO

CREATE VIEW [dbo].[vwEPGUStatementAllStatus] AS
SELECT * FROM [dbo].[vwEPGUStatementStatus]
GO

CREATE VIEW [dbo].[vwEPGUStatementStatusNote] AS
SELECT n.Id, n.Note, n.EPGUStatementStatusType_Id AS StatusCode, t.Code, t.ReasonCode,
    st.ServiceCode, st.RegionCode, st.Name AS EPGUServiceTypeName
FROM [dbo].[EPGUStatementStatusNoteSet] n
JOIN [dbo].[EPGUStatementStatusTypeSet] t ON t.Id = n.EPGUStatementStatusType_Id
JOIN [dbo].[EPGUServiceTypeSet] st ON st.Id = n.EPGUServiceType_Id
GO

CREATE VIEW [dbo].[vwGASUReport] AS
SELECT Id, MessageId, CreateDate FROM [dbo].[GASUReportSet]
GO

CREATE VIEW [dbo].[vwEPGUInspectorateMapping] AS
SELECT Id, Inspectorate_Id, InspectorateCode FROM [dbo].[EPGUInspectorateMappingSet]
GO

-- Инспекторы, которых можно назначить ответственными, по видам услуг личного кабинета
CREATE VIEW [dbo].[vwEPGUAccountCarResponsibleInspectors] AS
SELECT Id, FullName AS Name, Inspectorate_Id FROM [dbo].[InspectorSet]
GO

CREATE VIEW [dbo].[vwEPGUAccountCertificateResponsibleInspectors] AS
SELECT Id, FullName AS Name, Inspectorate_Id FROM [dbo].[InspectorSet]
GO

CREATE VIEW [dbo].[vwEPGUAccountAttractionResponsibleInspectors] AS
SELECT Id, FullName AS Name, Inspectorate_Id FROM [dbo].[InspectorSet]
GO

CREATE VIEW [dbo].[vwEPGUAccountResponsibleInspectors] AS
SELECT Id, FullName AS Name, Inspectorate_Id FROM [dbo].[InspectorSet]
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUCarRegistrationStatement] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUCarRegistrationStatement'
GO

-- ТС учёта на дату: без архивных и удалённых при @IsArchive = 0 и @IsDeleted = 0; ограничение — по записи реестра ограничений
CREATE FUNCTION [dbo].[fnGetCar] (@Car_Id BIGINT, @Date DATETIME, @IsArchive BIT, @IsDeleted BIT)
RETURNS TABLE AS RETURN (
    SELECT c.Id AS Car_Id, c.Number, c.CurrentPsm, c.IssuedGrz, c.IsInMortgage, c.IsInLeasing,
        CAST(CASE WHEN EXISTS (SELECT r.Id FROM [dbo].[CarConstraintRegisterSet] r WHERE r.GrzNumber = c.IssuedGrz AND r.DateRemoval IS NULL) THEN 1 ELSE 0 END AS BIT) AS IsInConstraint
    FROM [dbo].[CarSet] c
    WHERE (@Car_Id IS NULL OR c.Id = @Car_Id) AND c.RegistrationDate <= @Date AND c.IsArchive = @IsArchive AND c.IsDeleted = @IsDeleted
)
GO

CREATE FUNCTION [dbo].[fnEPGUCarRegistrationStatementReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUCarRegistrationStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUCarCheckupStatement] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUCarCheckupStatement'
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUTechnicalEstimation] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUTechnicalEstimation'
GO

CREATE VIEW [dbo].[vwEPGUCheckupCar] AS
SELECT c.Id, c.EPGUCarCheckupStatement_Id, s.PguId, c.CarName, c.GrzFromOperation
FROM [dbo].[EPGUCheckupCarSet] c
LEFT JOIN [dbo].[EPGUCarCheckupStatementSet] s ON s.Id = c.EPGUCarCheckupStatement_Id
GO

CREATE FUNCTION [dbo].[fnEPGUCarCheckupStatementReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUCarCheckupStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

CREATE FUNCTION [dbo].[fnEPGUTechnicalEstimationReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUTechnicalEstimation', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

-- Владельцы ТС (не в архиве и не удалённых), срок технического осмотра которых наступил
CREATE VIEW [dbo].[vwCarCheckupPrevention] AS
SELECT p.Id, p.Number AS PersonNumber, p.Name AS PersonName, p.Address, p.Inspectorate_Id
FROM [dbo].[PersonSet] p
WHERE EXISTS (SELECT c.Id FROM [dbo].[CarSet] c WHERE c.Person_Id = p.Id AND c.IsArchive = 0 AND c.IsDeleted = 0 AND c.NextCheckupDate <= GETDATE())
GO

CREATE VIEW [dbo].[vwCarCheckupPreventionForNotice] AS
SELECT c.Id, p.Number AS PersonNumber, c.Number, c.NextCheckupDate
FROM [dbo].[CarSet] c
JOIN [dbo].[PersonSet] p ON p.Id = c.Person_Id
WHERE c.IsArchive = 0 AND c.IsDeleted = 0 AND c.NextCheckupDate <= GETDATE()
GO

-- Владельцы аттракционов, срок технического осмотра которых наступил
CREATE VIEW [dbo].[vwAttractionCheckupPrevention] AS
SELECT p.Id, p.Number AS PersonNumber, p.Name AS PersonName, p.Address, p.Inspectorate_Id
FROM [dbo].[PersonSet] p
WHERE EXISTS (SELECT a.Id FROM [dbo].[AttractionSet] a WHERE a.Person_Id = p.Id AND a.NextCheckupDate <= GETDATE())
GO

CREATE VIEW [dbo].[vwAttractionCheckupPreventionForNotice] AS
SELECT a.Id, p.Number AS PersonNumber, a.Number, a.NextCheckupDate
FROM [dbo].[AttractionSet] a
JOIN [dbo].[PersonSet] p ON p.Id = a.Person_Id
WHERE a.NextCheckupDate <= GETDATE()
GO

-- Реестр заявлений на выдачу удостоверений с заявителем, протоколами экзаменов и образовательной организацией
CREATE VIEW [dbo].[vwEPGUCertificateIssueStatement] AS
SELECT v.*, c.FullName, c.CustomPguId, c.ProtocolNumbers, c.EducationInstitushionId, v.StatusCode AS RequestStatusCode
FROM [dbo].[vwEPGUStatement] v
JOIN [dbo].[EPGUCertificateIssueStatementSet] c ON c.Id = v.Id
WHERE v.StatementType = 'EPGUCertificateIssueStatement'
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUTempCertificateIssueStatement] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUTempCertificateIssueStatement'
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUTimeResolutionIssueStatement] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUTimeResolutionIssueStatement'
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUEducationLicenseStatement] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUEducationLicenseStatement'
GO

CREATE FUNCTION [dbo].[fnEPGUCertificateIssueStatementReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUCertificateIssueStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

-- Отчёт по заявлениям на выдачу удостоверений, временных удостоверений и временных разрешений
CREATE FUNCTION [dbo].[fnEPGUCertificateAllStatementReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (
    SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUCertificateIssueStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo)
    UNION ALL SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUTempCertificateIssueStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo)
    UNION ALL SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUTimeResolutionIssueStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo)
)
GO

CREATE FUNCTION [dbo].[fnEPGUTempCertificateIssueStatementReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUTempCertificateIssueStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

CREATE FUNCTION [dbo].[fnEPGUTimeResolutionIssueStatementReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUTimeResolutionIssueStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

CREATE FUNCTION [dbo].[fnEPGUEducationLicenseStatementReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUEducationLicenseStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUAttractionStatement] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUAttractionStatement'
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUIssueBlankToManufacturer] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUIssueBlankToManufacturer'
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUMortgageStatement] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUMortgageStatement'
GO

-- Реестр заявлений одной группы услуг
CREATE VIEW [dbo].[vwEPGUPretentionComission] AS
SELECT * FROM [dbo].[vwEPGUStatement] WHERE StatementType = 'EPGUPretentionComission'
GO

CREATE FUNCTION [dbo].[fnEPGUAttractionStatementReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUAttractionStatement', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

CREATE FUNCTION [dbo].[fnEPGUIssueBlankToManufacturerReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUIssueBlankToManufacturer', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

CREATE FUNCTION [dbo].[fnEPGUPretentionComissionReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME, @Delo NVARCHAR(MAX))
RETURNS TABLE AS RETURN (SELECT * FROM [dbo].[fnEPGUStatementReport](N'EPGUPretentionComission', @Inspectorate_Id, @BeginDate, @EndDate, @Delo))
GO

CREATE VIEW [dbo].[vwEPGUSlotsSchedule] AS
SELECT s.Id, s.Inspectorate_Id, s.ServiceType_Id, s.VisitTime, s.Status, s.PguId, p.Name AS SchedulePlaceName
FROM [dbo].[SlotsScheduleSet] s
LEFT JOIN [dbo].[SchedulePlaceSet] p ON p.Id = s.SchedulePlace_Id
GO

-- Записи на экзамены заявителей Московской области
CREATE VIEW [dbo].[vwExamineeExam50] AS
SELECT Id, PguId, Exam_Id, InstitutionExam_Id, Institution_Guid, IsActive FROM [dbo].[ExamineeExamSet]
GO

-- Платежи по заявлениям
CREATE VIEW [dbo].[vwEPGUPayment] AS
SELECT p.Id, s.PguId, p.Code, p.GISGMPPayment_Id FROM [dbo].[EPGUCarRegistrationPaymentSet] p JOIN [dbo].[EPGUCarRegistrationStatementSet] s ON s.Id = p.EPGUCarRegistrationStatement_Id
UNION ALL SELECT p.Id, s.PguId, p.Code, p.GISGMPPayment_Id FROM [dbo].[EPGUCarCheckupPaymentSet] p JOIN [dbo].[EPGUCarCheckupStatementSet] s ON s.Id = p.EPGUCarCheckupStatement_Id
UNION ALL SELECT p.Id, s.PguId, p.Code, p.GISGMPPayment_Id FROM [dbo].[EPGUCertificateIssuePaymentSet] p JOIN [dbo].[EPGUCertificateIssueStatementSet] s ON s.Id = p.EPGUCertificateIssueStatement_Id
GO

-- Заявления личных кабинетов по ответственным инспекторам
CREATE VIEW [dbo].[vwEPGUAccountStatementsByResponsibleInspectors] AS
SELECT Id, PguId, StatementDate, ResponsibleInspector_Id FROM [dbo].[vwEPGUStatement] WHERE ResponsibleInspector_Id IS NOT NULL
GO

-- Отчёты по заявлениям ЕПГУ региона @RegionCode (инспекции @InspectorateCode или всех при NULL) за период:
-- @HandAdd — заявления, внесённые вручную, @FromPortal — поступившие с портала

-- по видам услуг
CREATE FUNCTION [dbo].[fnReportEpguStatementByType] (@RegionCode INT, @InspectorateCode INT, @BeginDate DATETIME, @EndDate DATETIME, @HandAdd BIT, @FromPortal BIT)
RETURNS TABLE AS RETURN (
    SELECT s.ServiceTypeName AS Name, COUNT(*) AS Count
    FROM [dbo].[vwEPGUStatement] s
    WHERE s.ServiceTypeRegionCode = @RegionCode AND (@InspectorateCode IS NULL OR s.Inspectorate = @InspectorateCode)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
        AND ((@HandAdd = 1 AND s.NotFromPortal = 1) OR (@FromPortal = 1 AND COALESCE(s.NotFromPortal, 0) = 0))
    GROUP BY s.ServiceTypeName
)
GO

-- по инспекциям, группы услуг @ServiceGroup_Id или всех при NULL
CREATE FUNCTION [dbo].[fnReportEpguStatementByInspectorate] (@RegionCode INT, @InspectorateCode INT, @BeginDate DATETIME, @EndDate DATETIME, @HandAdd BIT, @FromPortal BIT, @ServiceGroup_Id BIGINT)
RETURNS TABLE AS RETURN (
    SELECT s.Inspectorate AS Code, COUNT(*) AS Count
    FROM [dbo].[vwEPGUStatement] s
    WHERE s.ServiceTypeRegionCode = @RegionCode AND (@InspectorateCode IS NULL OR s.Inspectorate = @InspectorateCode)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
        AND ((@HandAdd = 1 AND s.NotFromPortal = 1) OR (@FromPortal = 1 AND COALESCE(s.NotFromPortal, 0) = 0))
        AND (@ServiceGroup_Id IS NULL OR s.ServiceGroup = @ServiceGroup_Id)
    GROUP BY s.Inspectorate
)
GO

-- по инспекциям Московской области: регистрация ТС, выдача и замена удостоверений
CREATE FUNCTION [dbo].[fnReportEpguStatementByInspectorate50] (@RegionCode INT, @InspectorateCode INT, @BeginDate DATETIME, @EndDate DATETIME, @HandAdd BIT, @FromPortal BIT, @Registration BIT, @Certificate BIT, @CertificateEdit BIT)
RETURNS TABLE AS RETURN (
    SELECT s.Inspectorate AS Code, COUNT(*) AS Count
    FROM [dbo].[vwEPGUStatement] s
    WHERE s.ServiceTypeRegionCode = @RegionCode AND (@InspectorateCode IS NULL OR s.Inspectorate = @InspectorateCode)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
        AND ((@HandAdd = 1 AND s.NotFromPortal = 1) OR (@FromPortal = 1 AND COALESCE(s.NotFromPortal, 0) = 0))
        AND ((@Registration = 1 AND s.ServiceGroup = 1) OR (@Certificate = 1 AND s.ServiceCode = 'CertificateIssueNew') OR (@CertificateEdit = 1 AND s.ServiceCode = 'CertificateIssueChange'))
    GROUP BY s.Inspectorate
)
GO

-- Москвы по инспекциям
CREATE FUNCTION [dbo].[fnReportEpguStatementByInspectorateMoscow] (@RegionCode INT, @InspectorateCode INT, @BeginDate DATETIME, @EndDate DATETIME, @HandAdd BIT, @FromPortal BIT, @ServiceGroup_Id BIGINT)
RETURNS TABLE AS RETURN (
    SELECT s.Inspectorate AS Code, COUNT(*) AS Count
    FROM [dbo].[vwEPGUStatement] s
    WHERE s.ServiceTypeRegionCode = @RegionCode AND (@InspectorateCode IS NULL OR s.Inspectorate = @InspectorateCode)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
        AND ((@HandAdd = 1 AND s.NotFromPortal = 1) OR (@FromPortal = 1 AND COALESCE(s.NotFromPortal, 0) = 0))
        AND (@ServiceGroup_Id IS NULL OR s.ServiceGroup = @ServiceGroup_Id)
    GROUP BY s.Inspectorate
)
GO

-- Москвы по ответственным инспекторам
CREATE FUNCTION [dbo].[fnReportEpguStatementByInspectorMoscow] (@RegionCode INT, @InspectorateCode INT, @BeginDate DATETIME, @EndDate DATETIME, @HandAdd BIT, @FromPortal BIT, @ServiceGroup_Id BIGINT)
RETURNS TABLE AS RETURN (
    SELECT CAST(s.ResponsibleInspector_Id AS INT) AS Code, i.FullName AS Name, COUNT(*) AS Count
    FROM [dbo].[vwEPGUStatement] s
    JOIN [dbo].[InspectorSet] i ON i.Id = s.ResponsibleInspector_Id
    WHERE s.ServiceTypeRegionCode = @RegionCode AND (@InspectorateCode IS NULL OR s.Inspectorate = @InspectorateCode)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
        AND ((@HandAdd = 1 AND s.NotFromPortal = 1) OR (@FromPortal = 1 AND COALESCE(s.NotFromPortal, 0) = 0))
        AND (@ServiceGroup_Id IS NULL OR s.ServiceGroup = @ServiceGroup_Id)
    GROUP BY s.ResponsibleInspector_Id, i.FullName
)
GO

-- Москвы по видам услуг
CREATE FUNCTION [dbo].[fnReportEpguStatementByTypeMoscow] (@RegionCode INT, @InspectorateCode INT, @BeginDate DATETIME, @EndDate DATETIME, @HandAdd BIT, @FromPortal BIT, @ServiceGroup_Id BIGINT)
RETURNS TABLE AS RETURN (
    SELECT s.ServiceTypeName, COUNT(*) AS Count
    FROM [dbo].[vwEPGUStatement] s
    WHERE s.ServiceTypeRegionCode = @RegionCode AND (@InspectorateCode IS NULL OR s.Inspectorate = @InspectorateCode)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
        AND ((@HandAdd = 1 AND s.NotFromPortal = 1) OR (@FromPortal = 1 AND COALESCE(s.NotFromPortal, 0) = 0))
        AND (@ServiceGroup_Id IS NULL OR s.ServiceGroup = @ServiceGroup_Id)
    GROUP BY s.ServiceTypeName
)
GO

-- Москвы по видам услуг и последним состояниям
CREATE FUNCTION [dbo].[fnReportEpguStatementByStatusMoscow] (@RegionCode INT, @InspectorateCode INT, @BeginDate DATETIME, @EndDate DATETIME, @HandAdd BIT, @FromPortal BIT, @ServiceGroup_Id BIGINT)
RETURNS TABLE AS RETURN (
    SELECT s.ServiceTypeName, t.OrderNumber, t.Name AS StatusName, COUNT(*) AS Count
    FROM [dbo].[vwEPGUStatement] s
    JOIN [dbo].[EPGUStatementStatusTypeSet] t ON t.Id = s.StatusCode
    WHERE s.ServiceTypeRegionCode = @RegionCode AND (@InspectorateCode IS NULL OR s.Inspectorate = @InspectorateCode)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
        AND ((@HandAdd = 1 AND s.NotFromPortal = 1) OR (@FromPortal = 1 AND COALESCE(s.NotFromPortal, 0) = 0))
        AND (@ServiceGroup_Id IS NULL OR s.ServiceGroup = @ServiceGroup_Id)
    GROUP BY s.ServiceTypeName, t.OrderNumber, t.Name
)
GO

-- Запросы СМЭВ по заявлениям инспекции (или всех при NULL) за период, по группам и видам услуг
CREATE FUNCTION [dbo].[fnEPGUSmevQuestionReport] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME)
RETURNS TABLE AS RETURN (
    SELECT s.ServiceGroup, s.ServiceTypeName AS ServiceCodeName, COUNT(*) AS Count
    FROM [dbo].[EPGUTextMessageSet] m
    JOIN [dbo].[vwEPGUStatement] s ON s.PguId = m.PguId
    LEFT JOIN [dbo].[InspectorateSet] i ON i.Code = s.Inspectorate AND i.RegionCode = s.ServiceTypeRegionCode
    WHERE m.SmevQuestion_Id IS NOT NULL AND (@Inspectorate_Id IS NULL OR i.Id = @Inspectorate_Id)
        AND (@BeginDate IS NULL OR m.MessageDate >= @BeginDate) AND (@EndDate IS NULL OR m.MessageDate <= @EndDate)
    GROUP BY s.ServiceGroup, s.ServiceTypeName
)
GO

-- Заявления Ярославской области инспекции (или всех при NULL) за период по видам услуг
CREATE FUNCTION [dbo].[fnReportEpguStatement76] (@InspectorateCode INT, @BeginDate DATETIME, @EndDate DATETIME)
RETURNS TABLE AS RETURN (
    SELECT s.ServiceTypeName, COUNT(*) AS Count
    FROM [dbo].[vwEPGUStatement] s
    WHERE s.ServiceTypeRegionCode = 76 AND (@InspectorateCode IS NULL OR s.Inspectorate = @InspectorateCode)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
    GROUP BY s.ServiceTypeName
)
GO

-- Заявления инспекции (или всех при NULL) за период, по которым проведены операции
CREATE FUNCTION [dbo].[fnGetOperationEPGUStatementByInspectorate] (@Inspectorate_Id BIGINT, @BeginDate DATETIME, @EndDate DATETIME)
RETURNS TABLE AS RETURN (
    SELECT o.Id AS Operation_Id, s.PguId, s.StatementDate
    FROM [dbo].[OperationSet] o
    JOIN [dbo].[vwEPGUStatement] s ON s.PguId = o.EPGUStatement_Id
    LEFT JOIN [dbo].[InspectorateSet] i ON i.Code = s.Inspectorate AND i.RegionCode = s.ServiceTypeRegionCode
    WHERE (@Inspectorate_Id IS NULL OR i.Id = @Inspectorate_Id)
        AND (@BeginDate IS NULL OR s.StatementDate >= @BeginDate) AND (@EndDate IS NULL OR s.StatementDate <= @EndDate)
)
GO

CREATE VIEW [dbo].[vwEPGUSentStatement] AS
SELECT ss.Id, v.PguId, ss.SendStatus, ss.CreateDate
FROM [dbo].[EPGUSentStatementSet] ss
LEFT JOIN [dbo].[vwEPGUStatement] v ON v.Id = ss.Statement_Id AND v.ServiceGroup = ss.EPGUServiceGroup_Id
GO

-- Заявления личного кабинета: регистрация ТС и технический осмотр; срок — по дням до окончания срока исполнения
CREATE VIEW [dbo].[vwEPGUAccountCarStatement] AS
SELECT Id, PguId, StatementDate, Inspectorate, ResponsibleInspector_Id, Code, ReasonCode, PrefixCode,
    CAST(CASE WHEN LeftImplementationPeriod < 0 THEN 1 ELSE 0 END AS BIT) AS Overdue,
    CAST(CASE WHEN LeftImplementationPeriod = 0 THEN 1 ELSE 0 END AS BIT) AS DeadlineToday,
    CAST(CASE WHEN LeftImplementationPeriod = 1 THEN 1 ELSE 0 END AS BIT) AS DeadlineTomarrow
FROM [dbo].[vwEPGUStatement]
WHERE ServiceGroup IN (1, 2)
GO

-- Заявления личного кабинета: выдача удостоверений; срок — по дням до окончания срока исполнения
CREATE VIEW [dbo].[vwEPGUAccountCertificateIssueStatement] AS
SELECT Id, PguId, StatementDate, Inspectorate, ResponsibleInspector_Id, Code, ReasonCode, PrefixCode,
    CAST(CASE WHEN LeftImplementationPeriod < 0 THEN 1 ELSE 0 END AS BIT) AS Overdue,
    CAST(CASE WHEN LeftImplementationPeriod = 0 THEN 1 ELSE 0 END AS BIT) AS DeadlineToday,
    CAST(CASE WHEN LeftImplementationPeriod = 1 THEN 1 ELSE 0 END AS BIT) AS DeadlineTomarrow
FROM [dbo].[vwEPGUStatement]
WHERE ServiceGroup IN (4)
GO

-- Заявления личного кабинета: регистрация аттракционов; срок — по дням до окончания срока исполнения
CREATE VIEW [dbo].[vwEPGUAccountAttractionStatement] AS
SELECT Id, PguId, StatementDate, Inspectorate, ResponsibleInspector_Id, Code, ReasonCode, PrefixCode,
    CAST(CASE WHEN LeftImplementationPeriod < 0 THEN 1 ELSE 0 END AS BIT) AS Overdue,
    CAST(CASE WHEN LeftImplementationPeriod = 0 THEN 1 ELSE 0 END AS BIT) AS DeadlineToday,
    CAST(CASE WHEN LeftImplementationPeriod = 1 THEN 1 ELSE 0 END AS BIT) AS DeadlineTomarrow
FROM [dbo].[vwEPGUStatement]
WHERE ServiceGroup IN (11)
GO

-- Реестр выданных удостоверений
CREATE VIEW [dbo].[vwRegisterCertificate] AS
SELECT Id, Fullname, BirthDate, Categories, Inspectorate_Id FROM [dbo].[CertificateSet]
GO
