-- Схема базы библиотек прототипов: таблицы и поля, которые читают диалоги, с ключами для их
-- связей, поиска и построителей команд, и только те справочные строки, без которых код не работает.

CREATE TABLE TProtoLib (
	LibID           INTEGER PRIMARY KEY,
	ProtoLibName    VARCHAR(255),
	ProtoLibCaption VARCHAR(255),
	ProtoFullPath   VARCHAR(255),
	ProtoLibSort    INTEGER,
	UseAsDefault    BIT DEFAULT 0
);

CREATE TABLE TProto (
	ProtoID      INTEGER PRIMARY KEY,
	ProtoSort    INTEGER,
	ProtoName    VARCHAR(255),
	ProtoPic     VARCHAR(255),
	ProtoMacro   VARCHAR(255),
	LibID        INTEGER,
	ProtoDLL     VARCHAR(255),
	ProtoDLLFunc VARCHAR(255)
);

CREATE TABLE TProtoPar (
	ParID      INTEGER PRIMARY KEY,
	ProtoID    INTEGER,
	ParName    VARCHAR(255),
	ParPrompt  VARCHAR(255),
	ParType    INTEGER,
	DefValue   DOUBLE,
	MinValue   DOUBLE,
	MaxValue   DOUBLE,
	ParSort    INTEGER,
	CategoryID INTEGER,
	ReadOnly   BIT DEFAULT 0,
	Invisible  BIT DEFAULT 0,
	ParPic     VARCHAR(255),
	LibID      INTEGER,
	TypeLibID  INTEGER,
	IsStandart BIT DEFAULT 0,
	DefSValue  VARCHAR(255),
	ParMean    INTEGER
);

-- Набор значений параметра (ValueKitDlg); ID - счётчик
CREATE TABLE TProtoParSubst (
	ID        INTEGER PRIMARY KEY AUTOINCREMENT,
	ParID     INTEGER,
	Value     DOUBLE,
	TValue    VARCHAR(255),
	SubstSort INTEGER,
	LibID     INTEGER
);

-- Значения групповых подстановок (ProtoSubstDlg); ID - счётчик
CREATE TABLE TProtoSubst (
	ID        INTEGER PRIMARY KEY AUTOINCREMENT,
	ParType   INTEGER,
	Value     DOUBLE,
	TValue    VARCHAR(255),
	SubstSort INTEGER,
	LibID     INTEGER
);

CREATE TABLE TProtoParType (
	ID     INTEGER PRIMARY KEY,
	Name   VARCHAR(255),
	KindID INTEGER,
	Sort   INTEGER,
	LibID  INTEGER
);

-- KindTypeID: пусто - свободный текст, 1 - номенклатура, 2 - товары
CREATE TABLE TProtoParKind (
	ID         INTEGER PRIMARY KEY,
	Name       VARCHAR(255),
	USort      INTEGER,
	KindTypeID INTEGER
);

CREATE TABLE TProtoCategory (
	ID        INTEGER PRIMARY KEY,
	Category  VARCHAR(255),
	Collapsed BIT DEFAULT 0,
	Sort      INTEGER
);

CREATE TABLE TProtoParMean (
	ID    INTEGER PRIMARY KEY,
	Name  VARCHAR(255),
	USort INTEGER
);

-- Номенклатура и товары: из них выбирают SelFromNomenclatureDlg и SelFromGoodsDlg
CREATE TABLE NNomenclature (
	ID     INTEGER PRIMARY KEY,
	Name   VARCHAR(255),
	KindID INTEGER
);

CREATE TABLE NGoods (
	ID   INTEGER PRIMARY KEY,
	Name VARCHAR(255)
);

-- Библиотека 1: её типы предлагаются во всех библиотеках
INSERT INTO TProtoLib (LibID, ProtoLibName, ProtoLibCaption, ProtoFullPath, ProtoLibSort, UseAsDefault)
	VALUES (1, 'STD', 'Стандарт графики', '<PROTO>', 1, 1);

-- Тип 1 библиотеки 1 получает новый параметр; тип 4 - набор значений (ValueKit)
INSERT INTO TProtoParType (ID, Name, KindID, Sort, LibID) VALUES (1, 'Число', NULL, 1, 1);
INSERT INTO TProtoParType (ID, Name, KindID, Sort, LibID) VALUES (4, 'Набор значений', NULL, 4, 1);

-- Первая категория получает новый параметр
INSERT INTO TProtoCategory (ID, Category, Collapsed, Sort) VALUES (1, 'Основные', 0, 1);

INSERT INTO TProtoParKind (ID, Name, USort, KindTypeID) VALUES (1, 'Текст', 1, NULL);
INSERT INTO TProtoParKind (ID, Name, USort, KindTypeID) VALUES (2, 'Номенклатура', 2, 1);
INSERT INTO TProtoParKind (ID, Name, USort, KindTypeID) VALUES (3, 'Товары', 3, 2);
