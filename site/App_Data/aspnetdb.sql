-- Tables of Mono's SQLite membership, role and profile providers (web.config), with the seeded
-- administrator admin.user (password in the README, stored as the provider's HMAC-SHA1 hash
-- under the machine key of web.config).
CREATE TABLE Users (
    pId CHAR(36) NOT NULL PRIMARY KEY,
    Username VARCHAR(255) NOT NULL,
    ApplicationName VARCHAR(255) NOT NULL,
    Email VARCHAR(128) NOT NULL,
    Comment VARCHAR(128) NULL,
    Password VARCHAR(255) NOT NULL,
    PasswordQuestion VARCHAR(255) NULL,
    PasswordAnswer VARCHAR(255) NULL,
    IsApproved BOOLEAN NULL,
    LastActivityDate DATETIME NULL,
    LastLoginDate DATETIME NULL,
    LastPasswordChangedDate DATETIME NULL,
    CreationDate DATETIME NULL,
    IsOnLine BOOLEAN NULL,
    IsLockedOut BOOLEAN NULL,
    LastLockedOutDate DATETIME NULL,
    FailedPasswordAttemptCount INTEGER NULL,
    FailedPasswordAttemptWindowStart DATETIME NULL,
    FailedPasswordAnswerAttemptCount INTEGER NULL,
    FailedPasswordAnswerAttemptWindowStart DATETIME NULL,
    UNIQUE (Username, ApplicationName)
);
CREATE TABLE Roles (
    Rolename VARCHAR(255) NOT NULL,
    ApplicationName VARCHAR(255) NOT NULL,
    PRIMARY KEY (Rolename, ApplicationName)
);
CREATE TABLE UsersInRoles (
    Username VARCHAR(255) NOT NULL,
    Rolename VARCHAR(255) NOT NULL,
    ApplicationName VARCHAR(255) NOT NULL,
    PRIMARY KEY (Username, Rolename, ApplicationName)
);
CREATE TABLE Profiles (
    pId CHAR(36) NOT NULL PRIMARY KEY,
    Username VARCHAR(255) NOT NULL,
    ApplicationName VARCHAR(255) NOT NULL,
    IsAnonymous BOOLEAN NULL,
    LastActivityDate DATETIME NULL,
    LastUpdatedDate DATETIME NULL,
    UNIQUE (Username, ApplicationName, IsAnonymous)
);
CREATE TABLE ProfileData (
    pId CHAR(36) NOT NULL PRIMARY KEY,
    Profile CHAR(36) NOT NULL REFERENCES Profiles (pId) ON DELETE CASCADE,
    Name VARCHAR(255) NOT NULL,
    ValueString TEXT NULL,
    ValueBinary BLOB NULL,
    UNIQUE (Profile, Name)
);

INSERT INTO Users (pId, Username, ApplicationName, Email, Comment, Password, PasswordQuestion, PasswordAnswer, IsApproved,
    LastActivityDate, LastLoginDate, LastPasswordChangedDate, CreationDate, IsOnLine, IsLockedOut,
    LastLockedOutDate, FailedPasswordAttemptCount, FailedPasswordAttemptWindowStart,
    FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart)
VALUES ('0b5e6a1c-4f2d-4c1e-9a57-3d2f8e7c6b10', 'admin.user', 'BrineTec', 'admin.user@localhost',
    'Site Administrator', 'RgYHXgvYAl+z59wDY/9Cs0Tl28o=', '', '', 1,
    '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00', 0, 0,
    '2026-01-01 00:00:00', 0, '2026-01-01 00:00:00', 0, '2026-01-01 00:00:00');

INSERT INTO Roles (Rolename, ApplicationName) VALUES ('Administrators', 'BrineTec');
INSERT INTO Roles (Rolename, ApplicationName) VALUES ('BrineTecOwners', 'BrineTec');
INSERT INTO Roles (Rolename, ApplicationName) VALUES ('Friends', 'BrineTec');
INSERT INTO Roles (Rolename, ApplicationName) VALUES ('BrineTecFriends', 'BrineTec');
INSERT INTO UsersInRoles (Username, Rolename, ApplicationName) VALUES ('admin.user', 'Administrators', 'BrineTec');
INSERT INTO UsersInRoles (Username, Rolename, ApplicationName) VALUES ('admin.user', 'BrineTecOwners', 'BrineTec');
INSERT INTO UsersInRoles (Username, Rolename, ApplicationName) VALUES ('admin.user', 'Friends', 'BrineTec');
INSERT INTO UsersInRoles (Username, Rolename, ApplicationName) VALUES ('admin.user', 'BrineTecFriends', 'BrineTec');
