-- The program's database: the tables and columns that its code uses.
-- Run on a new company or branch database; batches are separated by GO.
CREATE TABLE [dbo].[T_SYSSETTING] (
    [SYSSETTING_ID] int NOT NULL PRIMARY KEY,
    [IsNotBackground] bit NULL,
    [BackgroundPic] image NULL
)
GO
CREATE TABLE [dbo].[T_Users] (
    [UsrNo] int NOT NULL PRIMARY KEY,
    [UsrNamA] nvarchar(50) NULL,
    [UsrNamE] nvarchar(50) NULL
)
GO
CREATE TABLE [dbo].[T_Permissions] (
    [UsrNo] int NOT NULL PRIMARY KEY,
    [PassQty] nvarchar(100) NULL
)
GO
CREATE TABLE [dbo].[T_Branch] (
    [Branch_ID] int NOT NULL PRIMARY KEY,
    [Branch_no] nvarchar(10) NULL,
    [Branch_Name] nvarchar(100) NULL,
    [Branch_NameE] nvarchar(100) NULL
)
GO
INSERT INTO [dbo].[T_SYSSETTING] ([SYSSETTING_ID], [IsNotBackground]) VALUES (1, 0)
INSERT INTO [dbo].[T_Users] ([UsrNo], [UsrNamA], [UsrNamE]) VALUES (1, N'المدير', N'Admin')
INSERT INTO [dbo].[T_Permissions] ([UsrNo], [PassQty]) VALUES (1, N'0000000000000000000000000000000000000000')
INSERT INTO [dbo].[T_Branch] ([Branch_ID], [Branch_no], [Branch_Name], [Branch_NameE]) VALUES (1, N'1', N'الفرع الرئيسي', N'Main branch')
GO
