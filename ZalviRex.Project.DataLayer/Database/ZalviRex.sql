-- Schema and stored procedures of the ZalviRex user service, for MariaDB (standing in for SQL Server).
-- Load it into an empty database: mariadb ZalviRex < ZalviRex.sql
-- Inside the procedures a parameter hides a column of the same name, so columns are always
-- written with their table's alias.

CREATE TABLE Roles (
    RoleId INT PRIMARY KEY,
    RoleDescription VARCHAR(50) NOT NULL
);

INSERT INTO Roles (RoleId, RoleDescription) VALUES
    (1, 'ADMIN'), (2, 'SALES MANAGER'), (3, 'STORE MANAGER'), (4, 'STORE EMPLOYEE'),
    (5, 'USER'), (6, 'COLLABORATOR'), (7, 'CATALOG MANAGER'), (8, 'PRESET MANAGER');

CREATE TABLE Users (
    UserID INT AUTO_INCREMENT PRIMARY KEY,
    UserName VARCHAR(255),
    FirstName VARCHAR(255),
    LastName VARCHAR(255),
    Title VARCHAR(50),
    UserType VARCHAR(50),
    Email VARCHAR(255) NOT NULL UNIQUE,
    Password VARCHAR(255),
    HintQuestion VARCHAR(255),
    HintAnswer VARCHAR(255),
    Gender VARCHAR(20),
    Address VARCHAR(255),
    Address2 VARCHAR(255),
    City VARCHAR(100),
    State VARCHAR(100),
    Country VARCHAR(100),
    Zipcode VARCHAR(20),
    Phone VARCHAR(50),
    Mobile VARCHAR(50),
    AlternateEmail VARCHAR(255),
    IS_Role VARCHAR(50),
    ZalviRex_Role INT NOT NULL DEFAULT 5,
    IS_Approved VARCHAR(3),
    ZalviRex_Approved VARCHAR(3),
    Remarks VARCHAR(1000),
    SourceType VARCHAR(50),
    No_Projects INT NOT NULL DEFAULT 0,
    Status CHAR(1),
    TrustToken VARCHAR(36),
    Environment VARCHAR(50),
    Registration_Date DATETIME NOT NULL,
    Last_Sign_in DATETIME,
    Last_Sign_out DATETIME,
    IP_Address VARCHAR(50),
    Browser VARCHAR(255),
    Device VARCHAR(255),
    Log_details VARCHAR(1000),
    PreSetRooms_Assigned VARCHAR(1000),
    GrantedCategory VARCHAR(1000),
    GrantedPreset VARCHAR(1000),
    FOREIGN KEY (ZalviRex_Role) REFERENCES Roles (RoleId)
);

CREATE TABLE UserActivityLog (
    UserActivityLogId INT AUTO_INCREMENT PRIMARY KEY,
    UserId INT NOT NULL,
    LoggedInDateTime DATETIME NOT NULL,
    LoggedOutDateTime DATETIME,
    Device VARCHAR(255),
    Comments VARCHAR(255),
    IP_Address VARCHAR(50),
    Browser VARCHAR(255),
    FOREIGN KEY (UserId) REFERENCES Users (UserID)
);

-- A user with every column that the business layer reads of one.
CREATE VIEW UserDetails AS
    SELECT u.*, u.Password AS ConfirmPassword, r.RoleDescription
    FROM Users u JOIN Roles r ON r.RoleId = u.ZalviRex_Role;

DELIMITER //

-- With UserID: that user. With Email: the user whom Email and Password (or a Google or Facebook
-- SourceType alone) sign in, the sign-in logged as an activity row. Else: the users of Environment.
-- The role list follows.
CREATE PROCEDURE GetUserInfoByEmailAndPwd(IN UserID VARCHAR(50), IN Email VARCHAR(255),
    IN Password VARCHAR(255), IN SourceType VARCHAR(50), IN Environment VARCHAR(50),
    IN OperatingSystem VARCHAR(255), IN UpdateTrustToken VARCHAR(50), IN IP_Address VARCHAR(50),
    IN Browser VARCHAR(255))
BEGIN
    DECLARE signedInUserId INT;
    DECLARE activityLogId INT;
    IF UserID IS NOT NULL THEN
        SELECT d.*, NULL AS UserActivityLogId FROM UserDetails d WHERE d.UserID = UserID;
    ELSEIF Email IS NOT NULL THEN
        SELECT u.UserID INTO signedInUserId FROM Users u
        WHERE u.Email = Email AND (u.Password = Password OR SourceType IN ('Google', 'Facebook'));
        IF signedInUserId IS NOT NULL THEN
            INSERT INTO UserActivityLog (UserId, LoggedInDateTime, Device, Comments, IP_Address, Browser)
            VALUES (signedInUserId, NOW(), OperatingSystem, CONCAT_WS(' ', 'Signed in', SourceType), IP_Address, Browser);
            SET activityLogId = LAST_INSERT_ID();
            UPDATE Users u SET u.Last_Sign_in = NOW(), u.IP_Address = IFNULL(IP_Address, u.IP_Address),
                u.Browser = IFNULL(Browser, u.Browser)
            WHERE u.UserID = signedInUserId;
        END IF;
        SELECT d.*, activityLogId AS UserActivityLogId FROM UserDetails d WHERE d.UserID = signedInUserId;
    ELSE
        SELECT d.*,
            IF(EXISTS (SELECT 1 FROM UserActivityLog a WHERE a.UserId = d.UserID AND a.LoggedOutDateTime IS NULL), 'YES', 'NO') AS IsCurrently_LoggedIn,
            IF(d.Last_Sign_in >= NOW() - INTERVAL 7 DAY, 'YES', 'NO') AS Logged_in7Days,
            IF(d.Last_Sign_in >= NOW() - INTERVAL 15 DAY, 'YES', 'NO') AS Logged_in15Days,
            IF(d.Last_Sign_in >= NOW() - INTERVAL 30 DAY, 'YES', 'NO') AS Logged_in30Days
        FROM UserDetails d WHERE d.Environment = Environment ORDER BY d.UserID;
    END IF;
    SELECT r.RoleId AS RoleValue, r.RoleDescription AS RoleText FROM Roles r ORDER BY r.RoleId;
END //

-- Without UserId a new user is inserted (code 1), unless the email is already registered (code 3);
-- with it, that user is updated (code 1). The saved user comes back beside the code, then the roles.
CREATE PROCEDURE SetUserInfo(IN UserType VARCHAR(50), IN Title VARCHAR(50), IN FirstName VARCHAR(255),
    IN LastName VARCHAR(255), IN TrustToken VARCHAR(36), IN Address VARCHAR(255), IN City VARCHAR(100),
    IN ZipCode VARCHAR(20), IN country VARCHAR(100), IN Phone VARCHAR(50), IN Email VARCHAR(255),
    IN Password VARCHAR(255), IN Registration_Date DATETIME, IN IS_Approved VARCHAR(3),
    IN ZalviRex_Approved VARCHAR(3), IN IS_Role VARCHAR(50), IN ZalviRex_Role VARCHAR(10),
    IN Remarks VARCHAR(1000), IN No_Projects INT, IN PreSetRooms_Assigned VARCHAR(1000),
    IN Last_Sign_in DATETIME, IN Last_Sign_out DATETIME, IN IP_Address VARCHAR(50), IN Browser VARCHAR(255),
    IN Device VARCHAR(255), IN Log_details VARCHAR(1000), IN HintQuestion VARCHAR(255),
    IN HintAnswer VARCHAR(255), IN Gender VARCHAR(20), IN Address2 VARCHAR(255), IN State VARCHAR(100),
    IN Mobile VARCHAR(50), IN AlternateEmail VARCHAR(255), IN UserId VARCHAR(50), IN UserName VARCHAR(255),
    IN SourceType VARCHAR(50), IN Status CHAR(1), IN Environment VARCHAR(50))
BEGIN
    DECLARE returnCode INT DEFAULT 1;
    DECLARE savedUserId INT;
    IF NULLIF(UserId, '') IS NULL THEN
        SELECT u.UserID INTO savedUserId FROM Users u WHERE u.Email = Email;
        IF savedUserId IS NOT NULL THEN
            SET returnCode = 3;
        ELSE
            INSERT INTO Users (UserType, Title, FirstName, LastName, TrustToken, Address, City, Zipcode,
                Country, Phone, Email, Password, Registration_Date, IS_Approved, ZalviRex_Approved, IS_Role,
                ZalviRex_Role, Remarks, No_Projects, PreSetRooms_Assigned, Last_Sign_in, Last_Sign_out,
                IP_Address, Browser, Device, Log_details, HintQuestion, HintAnswer, Gender, Address2, State,
                Mobile, AlternateEmail, UserName, SourceType, Status, Environment)
            VALUES (UserType, Title, FirstName, LastName, TrustToken, Address, City, ZipCode,
                country, Phone, Email, Password, Registration_Date, IS_Approved, ZalviRex_Approved, IS_Role,
                IFNULL(NULLIF(ZalviRex_Role, ''), 5), Remarks, IFNULL(No_Projects, 0), PreSetRooms_Assigned,
                Last_Sign_in, Last_Sign_out, IP_Address, Browser, Device, Log_details, HintQuestion, HintAnswer,
                Gender, Address2, State, Mobile, AlternateEmail, UserName, SourceType, Status, Environment);
            SET savedUserId = LAST_INSERT_ID();
        END IF;
    ELSE
        UPDATE Users u SET u.UserType = IFNULL(UserType, u.UserType), u.Title = IFNULL(Title, u.Title),
            u.FirstName = IFNULL(FirstName, u.FirstName), u.LastName = IFNULL(LastName, u.LastName),
            u.Address = IFNULL(Address, u.Address), u.City = IFNULL(City, u.City),
            u.Zipcode = IFNULL(ZipCode, u.Zipcode), u.Country = IFNULL(country, u.Country),
            u.Phone = IFNULL(Phone, u.Phone), u.Email = IFNULL(Email, u.Email),
            u.Password = IFNULL(Password, u.Password), u.IS_Approved = IFNULL(IS_Approved, u.IS_Approved),
            u.ZalviRex_Approved = IFNULL(ZalviRex_Approved, u.ZalviRex_Approved),
            u.IS_Role = IFNULL(IS_Role, u.IS_Role),
            u.ZalviRex_Role = IFNULL(NULLIF(ZalviRex_Role, ''), u.ZalviRex_Role),
            u.Remarks = IFNULL(Remarks, u.Remarks), u.No_Projects = IFNULL(No_Projects, u.No_Projects),
            u.PreSetRooms_Assigned = IFNULL(PreSetRooms_Assigned, u.PreSetRooms_Assigned),
            u.HintQuestion = IFNULL(HintQuestion, u.HintQuestion), u.HintAnswer = IFNULL(HintAnswer, u.HintAnswer),
            u.Gender = IFNULL(Gender, u.Gender), u.Address2 = IFNULL(Address2, u.Address2),
            u.State = IFNULL(State, u.State), u.Mobile = IFNULL(Mobile, u.Mobile),
            u.AlternateEmail = IFNULL(AlternateEmail, u.AlternateEmail), u.UserName = IFNULL(UserName, u.UserName),
            u.SourceType = IFNULL(SourceType, u.SourceType), u.Status = IFNULL(Status, u.Status),
            u.Environment = IFNULL(Environment, u.Environment)
        WHERE u.UserID = UserId;
        SELECT u.UserID INTO savedUserId FROM Users u WHERE u.UserID = UserId;
    END IF;
    SELECT returnCode AS ReturnCode, d.*, NULL AS UserActivityLogId FROM UserDetails d WHERE d.UserID = savedUserId;
    SELECT r.RoleId AS RoleValue, r.RoleDescription AS RoleText FROM Roles r ORDER BY r.RoleId;
END //

CREATE PROCEDURE GetUserInfoByTrustTokenORUserId(IN TrustToken VARCHAR(36), IN UserId VARCHAR(50))
BEGIN
    SELECT d.UserID AS UserId, d.RoleDescription, d.TrustToken FROM UserDetails d
    WHERE d.TrustToken = TrustToken OR d.UserID = UserId;
END //

-- Stores what is given of the granted category, preset and rooms, and gives back what is stored.
CREATE PROCEDURE PresetDesignDetails(IN UserId VARCHAR(50), IN GrantedCategory VARCHAR(1000),
    IN GrantedPreset VARCHAR(1000), IN PresetRoomsAssigned VARCHAR(1000))
BEGIN
    UPDATE Users u SET u.GrantedCategory = IFNULL(GrantedCategory, u.GrantedCategory),
        u.GrantedPreset = IFNULL(GrantedPreset, u.GrantedPreset),
        u.PreSetRooms_Assigned = IFNULL(PresetRoomsAssigned, u.PreSetRooms_Assigned)
    WHERE u.UserID = UserId;
    SELECT d.GrantedCategory, d.GrantedPreset, d.UserName, d.RoleDescription FROM UserDetails d WHERE d.UserID = UserId;
END //

CREATE PROCEDURE VerifyZalviRexUserExists(IN Email VARCHAR(255))
BEGIN
    SELECT u.Email AS email, u.Password, u.UserName FROM Users u WHERE u.Email = Email;
END //

-- Closes the activity row and stamps the user's last sign-out; the rows found by this last update
-- are what the caller counts.
CREATE PROCEDURE UpdateLastSignOut(IN Email VARCHAR(255), IN Password VARCHAR(255),
    IN UserActivityLogId VARCHAR(50), IN UserId VARCHAR(50))
BEGIN
    UPDATE UserActivityLog a SET a.LoggedOutDateTime = NOW() WHERE a.UserActivityLogId = UserActivityLogId;
    UPDATE Users u SET u.Last_Sign_out = NOW()
    WHERE u.UserID = IFNULL(UserId, (SELECT a.UserId FROM UserActivityLog a WHERE a.UserActivityLogId = UserActivityLogId));
END //

CREATE PROCEDURE GetUserActivityLog(IN UserId VARCHAR(50))
BEGIN
    SELECT a.UserId, a.LoggedInDateTime, a.LoggedOutDateTime, a.Device, a.Comments, a.IP_Address, a.Browser
    FROM UserActivityLog a WHERE a.UserId = UserId ORDER BY a.UserActivityLogId;
END //

-- 1 when Password was the user's password and NewPassword replaced it, else 0.
CREATE PROCEDURE SetChangePassword(IN UserID VARCHAR(50), IN Password VARCHAR(255), IN NewPassword VARCHAR(255))
BEGIN
    IF EXISTS (SELECT 1 FROM Users u WHERE u.UserID = UserID AND u.Password = Password) THEN
        UPDATE Users u SET u.Password = NewPassword WHERE u.UserID = UserID;
        SELECT 1 AS Result;
    ELSE
        SELECT 0 AS Result;
    END IF;
END //

DELIMITER ;
