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

-- The portal that the PriveRia library reads: one portal with its tabs, modules, module
-- settings, policies and theme settings, and the tables its two archive calls act on.
CREATE TABLE [Portals] (
    [PortalID] NVARCHAR(25) NOT NULL PRIMARY KEY,
    [PortalName] NVARCHAR(128) NOT NULL,
    [PortalBannerURL] NVARCHAR(255) NOT NULL,
    [TitleHTML] NVARCHAR(255) NOT NULL,
    [MenuInModule] BIT NOT NULL
)
GO
CREATE TABLE [Tabs] (
    [TabID] NVARCHAR(25) NOT NULL PRIMARY KEY,
    [PortalID] NVARCHAR(25) NOT NULL,
    [BranchID] NVARCHAR(25) NOT NULL,
    [TabName] NVARCHAR(128) NOT NULL,
    [TabOrder] INT NOT NULL,
    [ParentTabID] NVARCHAR(25) NULL,
    [IsSystemDefault] BIT NOT NULL,
    [Enabled] BIT NOT NULL,
    [BreadCrumbText] NVARCHAR(255) NOT NULL,
    [DisplayOnTabBar] BIT NOT NULL,
    [AttributeHash] NVARCHAR(64) NOT NULL
)
GO
CREATE TABLE [Modules] (
    [ModuleInstanceID] NVARCHAR(25) NOT NULL PRIMARY KEY,
    [ModuleTemplateID] NVARCHAR(25) NOT NULL,
    [TabID] NVARCHAR(25) NOT NULL,
    [PaneName] NVARCHAR(64) NOT NULL,
    [ModuleTitle] NVARCHAR(128) NOT NULL,
    [CacheTime] INT NOT NULL,
    [ModuleOrder] INT NOT NULL,
    [ShowMobile] BIT NOT NULL,
    [ContentHidden] BIT NOT NULL,
    [Borderless] BIT NOT NULL,
    [DisplayTitle] BIT NOT NULL,
    [DesktopSrc] NVARCHAR(255) NOT NULL,
    [MobileSrc] NVARCHAR(255) NOT NULL,
    [EditText] NVARCHAR(64) NOT NULL,
    [EditURL] NVARCHAR(255) NOT NULL,
    [IsSystemDefault] BIT NOT NULL
)
GO
CREATE TABLE [ModuleSettings] (
    [ModuleInstanceID] NVARCHAR(25) NOT NULL,
    [SettingName] NVARCHAR(64) NOT NULL,
    [SettingValue] NVARCHAR(255) NOT NULL
)
GO
CREATE TABLE [PortalPolicies] (
    [PortalID] NVARCHAR(25) NOT NULL,
    [PolicyID] NVARCHAR(25) NOT NULL,
    [Value] NVARCHAR(255) NULL
)
GO
CREATE TABLE [ThemeSettings] (
    [SettingName] NVARCHAR(64) NOT NULL,
    [SettingValue] NVARCHAR(255) NOT NULL
)
GO
CREATE TABLE [AuthTokens] (
    [TokenID] NVARCHAR(25) NOT NULL PRIMARY KEY,
    [UserID] NVARCHAR(255) NOT NULL,
    [CreatedDate] DATETIME NOT NULL
)
GO
CREATE TABLE [NewsArticles] (
    [ArticleID] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Title] NVARCHAR(255) NOT NULL,
    [CreatedDate] DATETIME NOT NULL,
    [Archived] BIT NOT NULL DEFAULT 0
)
GO
INSERT INTO [Portals] VALUES ('BRINETECPORTAL', 'BrineTec Portal', 'images/banner.gif', '<b>BrineTec</b>', 0)
GO
INSERT INTO [Tabs] VALUES ('HOMETAB', 'BRINETECPORTAL', '0000000000A', 'Home', 1, '', 1, 1, 'Home', 1, 'n/a')
GO
INSERT INTO [Tabs] VALUES ('DOCUMENTSTAB', 'BRINETECPORTAL', '0000000000A', 'Documents', 2, '', 0, 1, 'Documents', 1, 'n/a')
GO
INSERT INTO [Tabs] VALUES ('ARCHIVETAB', 'BRINETECPORTAL', '0000000000B', 'Archive', 3, 'DOCUMENTSTAB', 0, 1, 'Documents > Archive', 0, 'n/a')
GO
INSERT INTO [Modules] VALUES ('NEWSMODULE', 'NEWSTEMPLATE', 'HOMETAB', 'ContentPane', 'News', 0, 1, 1, 0, 0, 1,
    'DesktopModules/News.ascx', 'MobileModules/News.ascx', 'Edit', 'EditNews.aspx', 0)
GO
INSERT INTO [ModuleSettings] VALUES ('NEWSMODULE', 'ItemsToShow', '5')
GO
INSERT INTO [PortalPolicies] VALUES
    ('BRINETECPORTAL', 'C1D88F6C44244432BAA87F951', 'False'),
    ('BRINETECPORTAL', 'E91588A5089A466EACF6946C5', 'False'),
    ('BRINETECPORTAL', 'EAB698369B724CDF85C6BF07B', 'True'),
    ('BRINETECPORTAL', 'F18E383455AB4425821EFA273', 'False'),
    ('BRINETECPORTAL', 'EFE0FF0E6D5145759936AF5DB', ''),
    ('BRINETECPORTAL', 'F7440E4C6FBE481EA49123FF8', ''),
    ('BRINETECPORTAL', 'B5930033286843399B2D1682B', ''),
    ('BRINETECPORTAL', 'A8DD4B8729DD42A5A7AAD6FAF', 'False'),
    ('BRINETECPORTAL', 'BC83FB4FC5724BA6BCA5BED52', 'False'),
    ('BRINETECPORTAL', 'FA580A917A0C46A49822E43A8', 'False'),
    ('BRINETECPORTAL', 'F2BC7B64860C4B22A8083532B', 'False'),
    ('BRINETECPORTAL', 'BDE43296B04E4D8585321CF1E', 'False'),
    ('BRINETECPORTAL', 'B53D01DF10114475A3805B538', 'False'),
    ('BRINETECPORTAL', 'C9F606680C9E4F1F8604ECF70', 'False'),
    ('BRINETECPORTAL', 'B365A089B1744592977451C4A', 'False'),
    ('BRINETECPORTAL', 'DC328C8DCA8F444EBA9DAD091', 'False'),
    ('BRINETECPORTAL', 'E5D593A83E594884827F44D1F', 'False'),
    ('BRINETECPORTAL', 'E2220E89BA1E44E88052E8A5B', 'en'),
    ('BRINETECPORTAL', 'B0D9FE780D8849969957CD1EA', 'http://www.helpdesk.example/help'),
    ('BRINETECPORTAL', 'D22AC14AEA0B46059FB7F733A', 'BrineTec Portal'),
    ('BRINETECPORTAL', 'DF8FDB743DC24ED998F3CA66A', '25'),
    ('BRINETECPORTAL', 'D9E6B3EB85574366BE3A4ED28', 'False'),
    ('BRINETECPORTAL', 'ECED689E08284800962DEF884', 'ENTERPRISE'),
    ('BRINETECPORTAL', 'C5ABDF0813B94C9F8E8842CD7', 'False'),
    ('BRINETECPORTAL', 'C6C0931F795F4F2DBBFAB8FC8', ''),
    ('BRINETECPORTAL', 'AF57442C7DF1462CAEFE26EA7', 'False'),
    ('BRINETECPORTAL', 'FC5C6B6F85E143EFA5C50264E', 'w3c/p3p.xml'),
    ('BRINETECPORTAL', 'CD2FA0E063AB4AACBFD650D62', 'w3c/privacy.htm'),
    ('BRINETECPORTAL', 'CC40E6D56138428E80CFA037D', 'w3c/p3pcodes.xml'),
    ('BRINETECPORTAL', 'A0B48EEC9F91434A96E5EC352', ''),
    ('BRINETECPORTAL', 'D57BF2D322B0477583A01D719', ''),
    ('BRINETECPORTAL', 'CB4D34DED2CF44E3B0CDBE3F1', ''),
    ('BRINETECPORTAL', 'BD31AEB2BA404AB7A09F0AC01', 'True'),
    ('BRINETECPORTAL', 'B2B087E02E4943ADBACA97B1F', 'images/HumanitySplash.jpg'),
    ('BRINETECPORTAL', 'EC141895EB4E4826B7ADDEFD9', ''),
    ('BRINETECPORTAL', 'B16DD85E4A954B23977E38D4C', 'True'),
    ('BRINETECPORTAL', 'F2CE2F7099B84DBD99ADBDC79', 'True'),
    ('BRINETECPORTAL', 'DD11711488FD4918961C3A8AB', 'False'),
    ('BRINETECPORTAL', 'F4E3C5C80B004987BCD78D5B3', 'images/humanityfooter.jpg'),
    ('BRINETECPORTAL', 'E454B1D6EA78407A843776C99', 'footer.aspx'),
    ('BRINETECPORTAL', 'DE62C899EF994BB188D0AD237', '')
GO
INSERT INTO [ThemeSettings] VALUES ('PortalSkin', 'FreshCutLawn')
GO

CREATE PROCEDURE GetPortalSettings @TabID NVARCHAR(25) AS
-- The portal, the active tab (the first tab for DEFAULT), the tabs of the portal, the modules
-- of the active tab and the policies of the portal.
SELECT [PortalID], [PortalName], [PortalBannerURL], [TitleHTML], [MenuInModule] FROM [Portals];
SELECT [TabOrder], [BreadCrumbText], [ParentTabID], [BranchID], [TabName], [DisplayOnTabBar], [IsSystemDefault], [Enabled]
FROM [Tabs] WHERE [TabID] = @TabID
    OR (@TabID IN ('DEFAULT', 'C8142FA245DE4565AA221A61D') AND [TabOrder] = (SELECT MIN([TabOrder]) FROM [Tabs]));
SELECT [TabID], [BranchID], [TabName], [TabOrder], [ParentTabID], [IsSystemDefault], [Enabled], [BreadCrumbText], [DisplayOnTabBar]
FROM [Tabs] WHERE [PortalID] = (SELECT [PortalID] FROM [Portals]) ORDER BY [TabOrder];
SELECT [ModuleInstanceID], [ModuleTemplateID], [TabID], [PaneName], [ModuleTitle], [CacheTime], [ModuleOrder], [ShowMobile],
    [ContentHidden], [Borderless], [DisplayTitle], [DesktopSrc], [MobileSrc], [EditText], [EditURL], [IsSystemDefault]
FROM [Modules] WHERE [TabID] = @TabID
    OR (@TabID IN ('DEFAULT', 'C8142FA245DE4565AA221A61D') AND [TabID] = (SELECT [TabID] FROM [Tabs] WHERE [TabOrder] = (SELECT MIN([TabOrder]) FROM [Tabs])))
ORDER BY [ModuleOrder];
SELECT [PolicyID], [Value] FROM [PortalPolicies] WHERE [PortalID] = (SELECT [PortalID] FROM [Portals])
GO
CREATE PROCEDURE GetModuleSettings @ModuleInstanceID NVARCHAR(25) AS
SELECT [SettingName], [SettingValue] FROM [ModuleSettings] WHERE [ModuleInstanceID] = @ModuleInstanceID
GO
CREATE PROCEDURE GetTabList @PortalID NVARCHAR(25) AS
SELECT * FROM [Tabs] WHERE [PortalID] = @PortalID ORDER BY [TabOrder]
GO
CREATE PROCEDURE GetTopLevelTabs @PortalID NVARCHAR(25) AS
SELECT * FROM [Tabs] WHERE [PortalID] = @PortalID AND [ParentTabID] = '' ORDER BY [TabOrder]
GO
CREATE PROCEDURE GetChildTabs @PortalID NVARCHAR(25), @ParentTabID NVARCHAR(25) AS
SELECT * FROM [Tabs] WHERE [PortalID] = @PortalID AND [ParentTabID] = @ParentTabID ORDER BY [TabOrder]
GO
CREATE PROCEDURE CountChildTabs @PortalID NVARCHAR(25), @ParentTabID NVARCHAR(25) AS
SELECT COUNT(*) AS [RecordCount] FROM [Tabs] WHERE [PortalID] = @PortalID AND [ParentTabID] = @ParentTabID
GO
CREATE PROCEDURE GetTab @PortalID NVARCHAR(25), @TabID NVARCHAR(25) AS
SELECT * FROM [Tabs] WHERE [PortalID] = @PortalID AND [TabID] = @TabID
GO
CREATE PROCEDURE GetThemeSettings AS
SELECT [SettingName], [SettingValue] FROM [ThemeSettings]
GO
CREATE PROCEDURE DeleteAuthTokens @TargetDateTime DATETIME AS
DELETE FROM [AuthTokens] WHERE [CreatedDate] < @TargetDateTime
GO
CREATE PROCEDURE ArchiveNewsArticles @ArchiveTargetDate DATETIME AS
UPDATE [NewsArticles] SET [Archived] = 1 WHERE [Archived] = 0 AND [CreatedDate] < @ArchiveTargetDate
GO
