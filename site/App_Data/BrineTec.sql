-- The application database (connectionStrings ApplicationData, appSettings connectionString):
-- documents, links, watermarks and the exception audit, with their stored procedures.

CREATE TABLE [Documents] (
    [DocumentID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileName] NVARCHAR(255) NULL,
    [DisplayName] NVARCHAR(255) NULL,
    [Description] NVARCHAR(1000) NULL,
    [AuthorUserID] NVARCHAR(255) NULL,
    [CreatedDate] DATETIME NULL,
    [LastAccessed] DATETIME NULL,
    [LastModified] DATETIME NULL,
    [Content] IMAGE NULL,
    [ContentType] NVARCHAR(100) NULL,
    [ContentSize] INT NULL,
    [Enabled] BIT NULL,
    [Encrypted] BIT NULL,
    [Approved] BIT NULL,
    [IsPublic] BIT NULL,
    [AllowFriendsREAD] BIT NULL,
    [AllowFriendsWRITE] BIT NULL,
    [AllowFriendsDELETE] BIT NULL,
    [AllowRegisteredUsers] BIT NULL
)
GO
CREATE TABLE [Links] (
    [LinkID] NVARCHAR(25) NOT NULL PRIMARY KEY,
    [LinkCategoryID] NVARCHAR(25) NULL,
    [Title] NVARCHAR(255) NULL,
    [Description] NVARCHAR(1000) NULL,
    [Url] NVARCHAR(1000) NULL,
    [MobileUrl] NVARCHAR(1000) NULL,
    [AuthorUserID] NVARCHAR(255) NULL,
    [CreatedDate] DATETIME NULL,
    [Enabled] BIT NULL,
    [IsPublic] BIT NULL,
    [ClickCount] INT NULL
)
GO
CREATE TABLE [Watermarks] (
    [WatermarkGUID] NVARCHAR(25) NOT NULL PRIMARY KEY,
    [Copyright] NVARCHAR(255) NULL,
    [WatermarkText1] NVARCHAR(255) NULL,
    [WatermarkText2] NVARCHAR(255) NULL,
    [WatermarkText3] NVARCHAR(255) NULL,
    [WatermarkText4] NVARCHAR(255) NULL,
    [IsSystemDefault] BIT NULL
)
GO
INSERT INTO [Watermarks] VALUES ('A73C92D0301D4EA49AE3D7F1B', 'Brightwell Systems', 'WATERMARK', 'Do NOT Copy', 'WATERMARK', 'WATERMARK', 1)
GO
CREATE TABLE [ExceptionAudit] (
    [ExceptionAuditID] NVARCHAR(25) NOT NULL PRIMARY KEY,
    [ExceptionTime] DATETIME NULL,
    [Message] NVARCHAR(255) NULL,
    [Description] NTEXT NULL
)
GO

CREATE PROCEDURE GetDocument @DocumentID NVARCHAR(25) AS
SELECT * FROM [Documents] WHERE [DocumentID] = @DocumentID
GO
CREATE PROCEDURE GetDocumentDetails @DocumentID NVARCHAR(25) AS
SELECT [DocumentID], [FileName], [DisplayName], [Description], [AuthorUserID], [CreatedDate],
    [LastAccessed], [LastModified], [ContentType], [ContentSize], [Enabled], [Encrypted], [Approved],
    [IsPublic], [AllowFriendsREAD], [AllowFriendsWRITE], [AllowFriendsDELETE], [AllowRegisteredUsers]
FROM [Documents] WHERE [DocumentID] = @DocumentID
GO
CREATE PROCEDURE GetDocuments AS
SELECT * FROM [Documents] ORDER BY [DocumentID]
GO
CREATE PROCEDURE AddDocument @FileName NVARCHAR(255), @DisplayName NVARCHAR(255), @Description NVARCHAR(1000),
    @AuthorUserID NVARCHAR(255), @Content IMAGE, @ContentType NVARCHAR(100), @ContentSize INT, @Enabled BIT,
    @Encrypted BIT, @Approved BIT, @IsPublic BIT, @AllowFriendsREAD BIT, @AllowFriendsWRITE BIT,
    @AllowFriendsDELETE BIT, @AllowRegisteredUsers BIT AS
INSERT INTO [Documents] ([FileName], [DisplayName], [Description], [AuthorUserID], [CreatedDate], [LastAccessed],
    [LastModified], [Content], [ContentType], [ContentSize], [Enabled], [Encrypted], [Approved], [IsPublic],
    [AllowFriendsREAD], [AllowFriendsWRITE], [AllowFriendsDELETE], [AllowRegisteredUsers])
VALUES (@FileName, @DisplayName, @Description, @AuthorUserID, GETDATE(), GETDATE(), GETDATE(), @Content,
    @ContentType, @ContentSize, @Enabled, @Encrypted, @Approved, @IsPublic, @AllowFriendsREAD,
    @AllowFriendsWRITE, @AllowFriendsDELETE, @AllowRegisteredUsers)
GO
CREATE PROCEDURE UpdateDocument @DocumentID INT, @FileName NVARCHAR(255), @DisplayName NVARCHAR(255),
    @Description NVARCHAR(1000), @AuthorUserID NVARCHAR(255), @Content IMAGE, @ContentType NVARCHAR(100),
    @ContentSize INT, @Enabled BIT, @Encrypted BIT, @Approved BIT, @IsPublic BIT, @AllowFriendsREAD BIT,
    @AllowFriendsWRITE BIT, @AllowFriendsDELETE BIT, @AllowRegisteredUsers BIT AS
UPDATE [Documents] SET [FileName] = @FileName, [DisplayName] = @DisplayName, [Description] = @Description,
    [AuthorUserID] = @AuthorUserID, [LastModified] = GETDATE(), [Content] = @Content, [ContentType] = @ContentType,
    [ContentSize] = @ContentSize, [Enabled] = @Enabled, [Encrypted] = @Encrypted, [Approved] = @Approved,
    [IsPublic] = @IsPublic, [AllowFriendsREAD] = @AllowFriendsREAD, [AllowFriendsWRITE] = @AllowFriendsWRITE,
    [AllowFriendsDELETE] = @AllowFriendsDELETE, [AllowRegisteredUsers] = @AllowRegisteredUsers
WHERE [DocumentID] = @DocumentID
GO
CREATE PROCEDURE DeleteDocument @DocumentID INT AS
DELETE FROM [Documents] WHERE [DocumentID] = @DocumentID
GO

CREATE PROCEDURE GetLink @LinkID NVARCHAR(25) AS
SELECT * FROM [Links] WHERE [LinkID] = @LinkID
GO
CREATE PROCEDURE AddLink @LinkID NVARCHAR(25), @LinkCategoryID NVARCHAR(25), @Title NVARCHAR(255),
    @Description NVARCHAR(1000), @Url NVARCHAR(1000), @MobileUrl NVARCHAR(1000), @AuthorUserID NVARCHAR(255),
    @Enabled BIT, @IsPublic BIT AS
INSERT INTO [Links] ([LinkID], [LinkCategoryID], [Title], [Description], [Url], [MobileUrl], [AuthorUserID],
    [CreatedDate], [Enabled], [IsPublic], [ClickCount])
VALUES (@LinkID, @LinkCategoryID, @Title, @Description, @Url, @MobileUrl, @AuthorUserID, GETDATE(), @Enabled,
    @IsPublic, 0)
GO
CREATE PROCEDURE UpdateLink @LinkID NVARCHAR(25), @LinkCategoryID NVARCHAR(25), @Title NVARCHAR(255),
    @Description NVARCHAR(1000), @Url NVARCHAR(1000), @MobileUrl NVARCHAR(1000), @AuthorUserID NVARCHAR(255),
    @Enabled BIT, @IsPublic BIT, @ClickCount INT AS
UPDATE [Links] SET [LinkCategoryID] = @LinkCategoryID, [Title] = @Title, [Description] = @Description,
    [Url] = @Url, [MobileUrl] = @MobileUrl, [AuthorUserID] = @AuthorUserID, [Enabled] = @Enabled,
    [IsPublic] = @IsPublic, [ClickCount] = @ClickCount
WHERE [LinkID] = @LinkID
GO
CREATE PROCEDURE DeleteLink @LinkID NVARCHAR(25) AS
DELETE FROM [Links] WHERE [LinkID] = @LinkID
GO
CREATE PROCEDURE IncrementClickCount @LinkID NVARCHAR(25) AS
UPDATE [Links] SET [ClickCount] = [ClickCount] + 1 WHERE [LinkID] = @LinkID
GO
CREATE PROCEDURE DecrementClickCount @LinkID NVARCHAR(25) AS
UPDATE [Links] SET [ClickCount] = [ClickCount] - 1 WHERE [LinkID] = @LinkID AND [ClickCount] > 0
GO

CREATE PROCEDURE GetWatermark @WatermarkGUID NVARCHAR(25) AS
SELECT * FROM [Watermarks] WHERE [WatermarkGUID] = @WatermarkGUID
GO
CREATE PROCEDURE UpdateWatermark @WatermarkGUID NVARCHAR(25), @Copyright NVARCHAR(255),
    @WatermarkText1 NVARCHAR(255), @WatermarkText2 NVARCHAR(255), @WatermarkText3 NVARCHAR(255),
    @WatermarkText4 NVARCHAR(255), @IsSystemDefault BIT AS
UPDATE [Watermarks] SET [Copyright] = @Copyright, [WatermarkText1] = @WatermarkText1,
    [WatermarkText2] = @WatermarkText2, [WatermarkText3] = @WatermarkText3, [WatermarkText4] = @WatermarkText4,
    [IsSystemDefault] = @IsSystemDefault
WHERE [WatermarkGUID] = @WatermarkGUID
GO
CREATE PROCEDURE DeleteWatermark @WatermarkGUID NVARCHAR(25) AS
DELETE FROM [Watermarks] WHERE [WatermarkGUID] = @WatermarkGUID
GO

CREATE PROCEDURE UpdateExceptionAudit @ExceptionAuditID NVARCHAR(25), @Message NVARCHAR(255), @Description NTEXT AS
INSERT INTO [ExceptionAudit] ([ExceptionAuditID], [ExceptionTime], [Message], [Description])
VALUES (@ExceptionAuditID, GETDATE(), @Message, @Description)
GO
CREATE PROCEDURE GetException @ExceptionAuditID NVARCHAR(25) AS
SELECT * FROM [ExceptionAudit] WHERE [ExceptionAuditID] = @ExceptionAuditID
GO
CREATE PROCEDURE GetExceptions @Direction NVARCHAR(4), @RowsToReturn INT AS
SELECT TOP (@RowsToReturn) * FROM [ExceptionAudit]
ORDER BY CASE WHEN @Direction = 'DESC' THEN [ExceptionTime] END DESC, [ExceptionTime] ASC
GO
CREATE PROCEDURE DeleteException @ExceptionAuditID NVARCHAR(25) AS
DELETE FROM [ExceptionAudit] WHERE [ExceptionAuditID] = @ExceptionAuditID
GO
CREATE PROCEDURE DeleteExceptions AS
DELETE FROM [ExceptionAudit]
GO
