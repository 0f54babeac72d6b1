-- The game's database (compass2012) for its server stand-in (stubs/GameServer). Safe to load again.
-- Columns: the enums SqlTableEditor.AP_*TableInfo (src/SqlTableEditor.cs:12-129) plus
-- AP_UserBaseTableInfo.LastWeekScore (written at src/UIConnect.cs:1187).
-- Number columns are read with Convert.ToInt32, so they are NOT NULL with a default.
-- Time columns hold DateTime.ToBinary() numbers (negative for local times): BIGINT.
CREATE DATABASE IF NOT EXISTS compass2012 DEFAULT CHARSET utf8mb4;
USE compass2012;

CREATE TABLE IF NOT EXISTS AP_UserBaseTableInfo (
	UserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	userName VARCHAR(64) NOT NULL DEFAULT '',
	UniqueName VARCHAR(128) NOT NULL UNIQUE,
	UserMDN VARCHAR(32) NOT NULL DEFAULT '',
	LeadConnectDateTime DATETIME NULL,
	LeftConnectDateTime DATETIME NULL,
	LaedConnectTime BIGINT NOT NULL DEFAULT 0,
	LeftConnectTime BIGINT NOT NULL DEFAULT 0,
	LeftGameTime BIGINT NOT NULL DEFAULT 0,
	LeftHeartTime BIGINT NOT NULL DEFAULT 0,
	LeftTodayFreepassTime BIGINT NOT NULL DEFAULT 0,
	LeftWeekFreepassTime BIGINT NOT NULL DEFAULT 0,
	FreeHintItem INT NOT NULL DEFAULT 0,
	FreeTimeItem INT NOT NULL DEFAULT 0,
	FreeBoomItem INT NOT NULL DEFAULT 0,
	FreeFeverItem INT NOT NULL DEFAULT 0,
	FreeLineupItem INT NOT NULL DEFAULT 0,
	FreeScoreItem INT NOT NULL DEFAULT 0,
	FreeWhistleItem INT NOT NULL DEFAULT 0,
	GameBoosterType INT NOT NULL DEFAULT 0,
	GoldMedal INT NOT NULL DEFAULT 0,
	SilverMedal INT NOT NULL DEFAULT 0,
	BronzeMedal INT NOT NULL DEFAULT 0,
	HighScore INT NOT NULL DEFAULT 0,
	TotalScore INT NOT NULL DEFAULT 0,
	LastWeekScore INT NOT NULL DEFAULT 0,
	TotalHeart INT NOT NULL DEFAULT 5,
	CurrentLevel INT NOT NULL DEFAULT 1,
	CurrentExp INT NOT NULL DEFAULT 0,
	AttendanceCount INT NOT NULL DEFAULT 0,
	CurrentPoint INT NOT NULL DEFAULT 0,
	TotalPoint INT NOT NULL DEFAULT 0,
	MaxSendPoint INT NOT NULL DEFAULT 0,
	MaxBoastPoint INT NOT NULL DEFAULT 0,
	RewardCount INT NOT NULL DEFAULT 0,
	GiftPoint INT NOT NULL DEFAULT 0,
	HintUpgradeLevel INT NOT NULL DEFAULT 0,
	CreateShellUpgradeLevel INT NOT NULL DEFAULT 0,
	LinkRandomUpgradeLevel INT NOT NULL DEFAULT 0,
	FeverTimeUpgradeLevel INT NOT NULL DEFAULT 0,
	ComboDealyUpgradeLevel INT NOT NULL DEFAULT 0,
	GoldIncreaseUpgradeLevel INT NOT NULL DEFAULT 0,
	LastPangScoreUpgradeLevel INT NOT NULL DEFAULT 0,
	CurrentWhaleState INT NOT NULL DEFAULT 0,
	WhaleLevel INT NOT NULL DEFAULT 1,
	KillerWhaleLevel INT NOT NULL DEFAULT 0,
	SharkLevel INT NOT NULL DEFAULT 0,
	MantaRayLevel INT NOT NULL DEFAULT 0,
	TodayMissionClear INT NOT NULL DEFAULT 0,
	TotalGold INT NOT NULL DEFAULT 0,
	TotalCash INT NOT NULL DEFAULT 0,
	BlockUser INT NOT NULL DEFAULT 0,
	UserNoticeInfo VARCHAR(255) NOT NULL DEFAULT '',
	GameReview INT NOT NULL DEFAULT 0,
	EventCount INT NOT NULL DEFAULT 0,
	PlayGameCount INT NOT NULL DEFAULT 0,
	InviteCount INT NOT NULL DEFAULT 0,
	PurchaseCash INT NOT NULL DEFAULT 0,
	FacebookLink INT NOT NULL DEFAULT 0,
	CouponCount INT NOT NULL DEFAULT 0,
	CouponValue VARCHAR(1024) NOT NULL DEFAULT '0',
	CaviarSlotID VARCHAR(1024) NOT NULL DEFAULT '',
	CaviarID VARCHAR(1024) NOT NULL DEFAULT '',
	CaviarLevel VARCHAR(1024) NOT NULL DEFAULT '',
	EquippedCaviar VARCHAR(64) NOT NULL DEFAULT '',
	CaviarBookList VARCHAR(1024) NOT NULL DEFAULT '',
	CurrentSlotCount INT NOT NULL DEFAULT 16,
	CaviarSlotCount INT NOT NULL DEFAULT 1,
	ClearShipLevel INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS AP_GameBaseTableInfo (
	GameID INT NOT NULL PRIMARY KEY,
	NoticeInfo TEXT NOT NULL DEFAULT '',
	ImageNoticeUrl VARCHAR(255) NOT NULL DEFAULT '',
	ImageNoticeUrl1 VARCHAR(255) NOT NULL DEFAULT '',
	Inspect INT NOT NULL DEFAULT 0,
	GameTestState INT NOT NULL DEFAULT 0,
	GoogleGameVersion INT NOT NULL DEFAULT 0,
	GameVersion INT NOT NULL DEFAULT 0,
	GameEventState INT NOT NULL DEFAULT 0
);

-- One row per user, made by the stand-in's createselectuser.php (the client never inserts it).
CREATE TABLE IF NOT EXISTS AP_ScoreTableInfo (
	UserID INT NOT NULL PRIMARY KEY,
	UniqueName VARCHAR(128) NOT NULL UNIQUE,
	userNickName VARCHAR(64) NOT NULL DEFAULT '',
	userLevel INT NOT NULL DEFAULT 1,
	userImageUrl VARCHAR(255) NOT NULL DEFAULT '',
	HighScore INT NOT NULL DEFAULT 0,
	TotalScore INT NOT NULL DEFAULT 0,
	LastWeekScore INT NOT NULL DEFAULT 0,
	LeftGameTime BIGINT NOT NULL DEFAULT 0,
	LeftGameDateTime DATETIME NULL,
	LastWeekTime BIGINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS AP_InviteFriendTableInfo (
	InviteCountID BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UniqueName VARCHAR(128) NOT NULL,
	SendUniqueName VARCHAR(128) NOT NULL DEFAULT '',
	LeftInviteTime BIGINT NOT NULL DEFAULT 0,
	CashCount INT NOT NULL DEFAULT 0,
	GiftCaviar INT NOT NULL DEFAULT 0,
	GiftCash INT NOT NULL DEFAULT 0,
	GiftGold INT NOT NULL DEFAULT 0,
	GiftCoin INT NOT NULL DEFAULT 0,
	Invited INT NOT NULL DEFAULT 0,
	KEY (UniqueName)
);

-- Version 0: the code never compares it (the check would be in the missing GameGUIManager), and
-- MainRoot.Release sets ServerGameVersion to 0 before the read, so 0 means "no version given".
INSERT IGNORE INTO AP_GameBaseTableInfo (GameID, NoticeInfo, GoogleGameVersion, GameVersion) VALUES (1, '', 0, 0);

CREATE USER IF NOT EXISTS 'game'@'localhost' IDENTIFIED BY 'game';
CREATE USER IF NOT EXISTS 'game'@'127.0.0.1' IDENTIFIED BY 'game';
GRANT ALL PRIVILEGES ON compass2012.* TO 'game'@'localhost';
GRANT ALL PRIVILEGES ON compass2012.* TO 'game'@'127.0.0.1';
