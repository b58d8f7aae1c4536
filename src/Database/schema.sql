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
    [IsActive] BIT NULL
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
    [PaidActionType_Id] BIGINT NULL REFERENCES [dbo].[PaidActionTypeSet] ([Id])
)
GO

CREATE TABLE [dbo].[InspectorateSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [Code] INT NULL
)
GO

CREATE TABLE [dbo].[InspectorSet] (
    [Id] BIGINT NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(MAX) NULL,
    [Inspectorate_Id] BIGINT NULL REFERENCES [dbo].[InspectorateSet] ([Id])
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
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO

CREATE TABLE [dbo].[EPGUVerificationActSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EPGURegistrationCar_Id] BIGINT NULL REFERENCES [dbo].[EPGURegistrationCarSet] ([Id])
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
    [PguId] NVARCHAR(MAX) NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [PositiveDecision_Id] BIGINT NULL,
    [NegativeDecision_Id] BIGINT NULL,
    [AgreementByDepartmentChief] BIT NULL,
    [AgreementByInspectionChief] BIT NULL,
    [UpdateTimestamp] BIGINT NULL
)
GO

CREATE TABLE [dbo].[EPGUCarCheckupStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [PositiveDecision_Id] BIGINT NULL,
    [NegativeDecision_Id] BIGINT NULL,
    [AgreementByDepartmentChief] BIT NULL,
    [AgreementByInspectionChief] BIT NULL,
    [UpdateTimestamp] BIGINT NULL
)
GO

CREATE TABLE [dbo].[EPGUCertificateIssueStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [PositiveDecision_Id] BIGINT NULL,
    [NegativeDecision_Id] BIGINT NULL,
    [AgreementByDepartmentChief] BIT NULL,
    [AgreementByInspectionChief] BIT NULL,
    [UpdateTimestamp] BIGINT NULL
)
GO

CREATE TABLE [dbo].[EPGUAttractionStatementSet] (
    [Id] BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PguId] NVARCHAR(MAX) NULL,
    [EPGUServiceType_Id] BIGINT NULL REFERENCES [dbo].[EPGUServiceTypeSet] ([Id]),
    [LastEPGUStatementStatus_Id] BIGINT NULL,
    [PositiveDecision_Id] BIGINT NULL,
    [NegativeDecision_Id] BIGINT NULL,
    [AgreementByDepartmentChief] BIT NULL,
    [AgreementByInspectionChief] BIT NULL,
    [UpdateTimestamp] BIGINT NULL
)
GO

-- Заявления всех групп услуг
CREATE VIEW [dbo].[vwEPGUStatement] AS
SELECT s.Id, s.PguId, s.UpdateTimestamp, t.RegionCode AS ServiceTypeRegionCode, t.ServiceGroup
FROM (
    SELECT Id, PguId, EPGUServiceType_Id, UpdateTimestamp FROM [dbo].[EPGUCarRegistrationStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, UpdateTimestamp FROM [dbo].[EPGUCarCheckupStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, UpdateTimestamp FROM [dbo].[EPGUCertificateIssueStatementSet]
    UNION ALL SELECT Id, PguId, EPGUServiceType_Id, UpdateTimestamp FROM [dbo].[EPGUAttractionStatementSet]
) s
LEFT JOIN [dbo].[EPGUServiceTypeSet] t ON t.Id = s.EPGUServiceType_Id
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
SELECT w.Id, w.Inspectorate_Id, i.Code AS InspectorateCode, w.UnitNumber
FROM [dbo].[EPGUOfficeWorkSet] w
JOIN [dbo].[InspectorateSet] i ON i.Id = w.Inspectorate_Id
GO

-- Инспекторы, которых можно назначить ответственными, по видам услуг личного кабинета
CREATE VIEW [dbo].[vwEPGUAccountCarResponsibleInspectors] AS
SELECT Id, Name, Inspectorate_Id FROM [dbo].[InspectorSet]
GO

CREATE VIEW [dbo].[vwEPGUAccountCertificateResponsibleInspectors] AS
SELECT Id, Name, Inspectorate_Id FROM [dbo].[InspectorSet]
GO

CREATE VIEW [dbo].[vwEPGUAccountAttractionResponsibleInspectors] AS
SELECT Id, Name, Inspectorate_Id FROM [dbo].[InspectorSet]
GO

CREATE VIEW [dbo].[vwEPGUAccountResponsibleInspectors] AS
SELECT Id, Name, Inspectorate_Id FROM [dbo].[InspectorSet]
GO
