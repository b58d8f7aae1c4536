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
    [Note] NVARCHAR(MAX) NULL
)
GO
