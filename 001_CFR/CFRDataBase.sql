CREATE TABLE [DataBase] ([LastUpdate] DATETIME);
-- Schema of CFRDataBase.mdb as the SQL of CFRDataBase.cs and the DatPass forms reads and writes it, run
-- by CFRDataBase.CreateDataBase when the file is missing. The SQLite ODBC driver runs a script of several
-- statements in one go only when it starts with CREATE, so this file does.
INSERT INTO [DataBase] VALUES ('2011-09-01 00:00:00');

CREATE TABLE [UserGroups] ([GroupIndex] INTEGER PRIMARY KEY AUTOINCREMENT, [GroupName] VARCHAR(64) NOT NULL UNIQUE,
  [Privileges] VARCHAR(255) NOT NULL DEFAULT '', [Administrators] BIT NOT NULL DEFAULT 0);
-- The user properties form reads the groups under these names.
CREATE VIEW [Groups] AS SELECT [GroupIndex] AS [Group], [GroupName] FROM [UserGroups];

-- CFRDataBase names the first block of columns, the DatPass forms the second; the triggers copy
-- what the DatPass forms write into the columns the login reads.
CREATE TABLE [Users] ([UserIndex] INTEGER PRIMARY KEY AUTOINCREMENT, [UserName] VARCHAR(64) NOT NULL UNIQUE,
  [UserID] VARCHAR(64), [Password] VARCHAR(64) NOT NULL DEFAULT '', [GroupIndex] INTEGER, [GroupName] VARCHAR(64),
  [AdminUserType] BIT NOT NULL DEFAULT 0, [IsActive] BIT NOT NULL DEFAULT 1, [DeleteState] INTEGER NOT NULL DEFAULT 0,
  [LastUpdated] DATETIME, [ExpiryPeriod] INTEGER, [InactivityTimeout] INTEGER,
  [UserIDMinimumLength] INTEGER, [PasswordMinimumLength] INTEGER,
  [Group] INTEGER, [Active] BIT, [UserIsActive] BIT, [PasswordExpirationTime] INTEGER, [PasswordExpirationInDays] INTEGER,
  [PasswordLastExpired] DATETIME, [InactivityTimeOutInMinutes] INTEGER, [CreationDate] DATETIME, [Comments] VARCHAR(255));
CREATE TRIGGER [UsersAdded] AFTER INSERT ON [Users] WHEN NEW.[Group] IS NOT NULL BEGIN
  UPDATE [Users] SET [UserIsActive] = NEW.[Active], [LastUpdated] = NEW.[CreationDate] WHERE [UserIndex] = NEW.[UserIndex];
END;
CREATE TRIGGER [UsersChanged] AFTER UPDATE OF [UserIsActive], [Group], [PasswordExpirationTime], [InactivityTimeOutInMinutes] ON [Users] BEGIN
  UPDATE [Users] SET [IsActive] = NEW.[UserIsActive], [GroupIndex] = NEW.[Group], [ExpiryPeriod] = NEW.[PasswordExpirationTime],
    [InactivityTimeout] = NEW.[InactivityTimeOutInMinutes], [GroupName] = (SELECT [GroupName] FROM [UserGroups] WHERE [GroupIndex] = NEW.[Group])
    WHERE [UserIndex] = NEW.[UserIndex];
END;

CREATE TABLE [AuditTrail] ([EventId] INTEGER PRIMARY KEY AUTOINCREMENT, [UserIndex] INTEGER, [DateTimeLocal] DATETIME,
  [EventIndex] INTEGER, [EventLocation] INTEGER, [Comment] VARCHAR(255) NOT NULL DEFAULT '',
  [EventReason] VARCHAR(255) NOT NULL DEFAULT '', [SerialNumber] VARCHAR(32), [FileName] VARCHAR(255));
CREATE TABLE [PerformedActions] ([ActionId] INTEGER PRIMARY KEY AUTOINCREMENT);

-- The first administrator group (every privilege) and user; the user sets a password at the first login.
INSERT INTO [UserGroups] ([GroupName], [Privileges], [Administrators]) VALUES ('Administrator', replace(hex(zeroblob(84)), '0', '1'), 1);
INSERT INTO [Users] ([UserName], [UserID], [AdminUserType], [Group], [Active], [PasswordExpirationTime], [InactivityTimeOutInMinutes],
  [UserIDMinimumLength], [PasswordMinimumLength], [CreationDate]) VALUES ('Administrator', 'admin', 0, 1, 1, 30, 5, 4, 4, datetime('now', 'localtime'));
-- The system users the audit trail names for failed logins and alarms.
INSERT INTO [Users] ([UserName], [AdminUserType]) VALUES ('[||\||\||]invalid_user', 1);
INSERT INTO [Users] ([UserName], [AdminUserType]) VALUES ('[||\||\||]no_user', 1);
