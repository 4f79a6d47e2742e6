-- The program's database: the tables and columns that its code uses.
-- Run on a new company or branch database; batches are separated by GO.
CREATE TABLE [dbo].[T_SYSSETTING] (
    [SYSSETTING_ID] int NOT NULL PRIMARY KEY,
    [IsNotBackground] bit NULL,
    [BackgroundPic] image NULL,
    [Seting] nvarchar(100) NULL,
    [LineOfInvoices] int NULL,
    [AccSupDes] nvarchar(10) NULL,
    [AccCusDes] nvarchar(10) NULL,
    [Calendr] int NULL,
    [DefSalesTax] float NULL,
    [DefPurchaesTax] float NULL,
    [ImportIp] nvarchar(20) NULL,
    [InvMod] int NULL,
    [AccCus] nvarchar(10) NULL,
    [smsUserName] nvarchar(100) NULL,
    [smsPass] nvarchar(100) NULL,
    [smsSenderName] nvarchar(100) NULL,
    [smsMessage1] nvarchar(400) NULL,
    [smsMessage2] nvarchar(400) NULL,
    [smsMessage3] nvarchar(400) NULL,
    [smsMessage4] nvarchar(400) NULL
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
    [PassQty] nvarchar(100) NULL,
    [StorePr] nvarchar(200) NULL,
    [CreateGaid] int NULL DEFAULT 0,
    [StkRep] nvarchar(100) NULL,
    [SetStr] nvarchar(100) NULL,
    [FilStr] nvarchar(100) NULL,
    [RepInv2] nvarchar(10) NULL DEFAULT N'0',
    [RepInv4] nvarchar(10) NULL DEFAULT N'0',
    [MaxDiscountSals] float NULL DEFAULT 0
)
GO
CREATE TABLE [dbo].[T_Branch] (
    [Branch_ID] int NOT NULL PRIMARY KEY,
    [Branch_no] nvarchar(10) NULL,
    [Branch_Name] nvarchar(100) NULL,
    [Branch_NameE] nvarchar(100) NULL
)
GO
CREATE TABLE [dbo].[T_Items] (
    [Itm_No] nvarchar(30) NOT NULL PRIMARY KEY,
    [Arb_Des] nvarchar(100) NULL,
    [Eng_Des] nvarchar(100) NULL,
    [ReorderLevel] float NULL,
    [ItmCat] int NULL,
    [Unit1] int NULL,
    [Unit2] int NULL,
    [Unit3] int NULL,
    [Unit4] int NULL,
    [Unit5] int NULL,
    [ItmUnt] nvarchar(30) NULL,
    [ItmUntE] nvarchar(30) NULL,
    [ItmTyp] int NULL,
    [ItmTax] float NULL,
    [LastCost] float NULL,
    [AvrageCost] float NULL,
    [StartCost] float NULL,
    [FirstCost] float NULL,
    [DefultUnit] int NULL,
    [Price1] float NULL,
    [Price2] float NULL,
    [Price3] float NULL,
    [Price4] float NULL,
    [Price5] float NULL,
    [BarCod1] nvarchar(50) NULL,
    [UntPri1] float NULL,
    [UntPri2] float NULL,
    [UntPri3] float NULL,
    [UntPri4] float NULL,
    [UntPri5] float NULL,
    [BarCod2] nvarchar(50) NULL,
    [BarCod3] nvarchar(50) NULL,
    [BarCod4] nvarchar(50) NULL
)
GO
CREATE TABLE [dbo].[T_STKSQTY] (
    [stk_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [storeNo] int NULL,
    [itmNo] nvarchar(30) NULL,
    [stkQty] float NULL
)
GO
CREATE TABLE [dbo].[T_INVHED] (
    [InvHed_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [InvNo] nvarchar(20) NULL,
    [InvTyp] int NULL,
    [IfDel] int NULL,
    [GDat] nvarchar(10) NULL,
    [HDat] nvarchar(10) NULL,
    [DueDate] nvarchar(10) NULL,
    [CusVenNm] nvarchar(100) NULL,
    [InvNet] float NULL,
    [InvQty] float NULL,
    [InvTax] float NULL,
    [InvDisVal] float NULL,
    [StoreNo] nvarchar(20) NULL,
    [StoreNoTo] nvarchar(20) NULL,
    [DebitAcc] nvarchar(30) NULL,
    [CreditAcc] nvarchar(30) NULL,
    [MndNo] int NULL,
    [CusVenNo] nvarchar(30) NULL,
    [InvSide] int NULL,
    [IsCash] int NULL,
    [CashPay] float NULL,
    [NetworkPay] float NULL,
    [CreditPay] float NULL,
    [CostExternal] float NULL,
    [CusVenNo2] nvarchar(30) NULL,
    [CarComp] nvarchar(50) NULL,
    [CarType] nvarchar(50) NULL,
    [AdminLock] bit NULL,
    [SalsManNo] nvarchar(20) NULL,
    [PaymentOrderTyp] int NULL,
    [PriceIncludTax] bit NULL,
    [IsPoints] int NULL,
    [CurTyp] int NULL,
    [InvCstNo] int NULL,
    [CompanyID] int NULL,
    [InvTot] float NULL,
    [InvDisPrs] float NULL,
    [Remark] nvarchar(200) NULL,
    [TaxGaidID] int NULL,
    [DisGaidID1] int NULL,
    [CommGaidID] int NULL,
    [RefNo] nvarchar(20) NULL,
    [InvTotLocCur] float NULL,
    [InvNetLocCur] float NULL,
    [InvDisValLocCur] float NULL,
    [GadeNo] nvarchar(20) NULL,
    [CusVenAdd] nvarchar(100) NULL,
    [PointsCount] float NULL,
    [PointsValue] float NULL,
    [CostGaidTax] bit NULL
)
GO
CREATE TABLE [dbo].[T_INVDET] (
    [InvDet_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [InvId] int NULL,
    [InvSer] int NULL,
    [ItmNo] nvarchar(30) NULL,
    [InvNo] nvarchar(20) NULL,
    [ItmDes] nvarchar(100) NULL,
    [ItmDesE] nvarchar(100) NULL,
    [ItmUnt] nvarchar(30) NULL,
    [ItmUntE] nvarchar(30) NULL,
    [StoreNo] int NULL,
    [Qty] float NULL,
    [Price] float NULL,
    [ItmDis] float NULL,
    [Cost] float NULL,
    [ItmUntPak] float NULL,
    [RealQty] float NULL,
    [itmInvDsc] float NULL,
    [DatExper] nvarchar(10) NULL,
    [RunCod] nvarchar(50) NULL,
    [LineDetails] nvarchar(200) NULL,
    [ItmWight] float NULL,
    [ItmTyp] int NULL,
    [Amount] float NULL,
    [ItmTax] float NULL
)
GO
CREATE TABLE [dbo].[T_GDHEAD] (
    [gdhead_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [gdNo] nvarchar(20) NULL,
    [gdLok] bit NULL,
    [gdGDate] nvarchar(10) NULL,
    [ChekNo] nvarchar(50) NULL,
    [BName] nvarchar(100) NULL,
    [gdTot] float NULL,
    [gdHDate] nvarchar(10) NULL,
    [ArbTaf] nvarchar(200) NULL,
    [EngTaf] nvarchar(200) NULL,
    [CurTyp] int NULL,
    [gdCstNo] int NULL,
    [gdID] int NULL,
    [gdMem] nvarchar(200) NULL,
    [gdMnd] int NULL,
    [gdRcptID] int NULL,
    [gdTp] int NULL,
    [gdTyp] int NULL,
    [AdminLock] bit NULL,
    [RefNo] nvarchar(50) NULL,
    [DATE_MODIFIED] datetime NULL,
    [salMonth] nvarchar(20) NULL,
    [gdUser] int NULL,
    [gdUserNam] nvarchar(50) NULL,
    [CompanyID] int NULL,
    [DATE_CREATED] datetime NULL
)
GO
CREATE TABLE [dbo].[T_GDDET] (
    [GDDET_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [gdID] int NULL,
    [AccNo] nvarchar(30) NULL,
    [gdValue] float NULL,
    [gdNo] nvarchar(20) NULL,
    [gdDes] nvarchar(200) NULL,
    [gdDesE] nvarchar(200) NULL,
    [recptTyp] nvarchar(10) NULL,
    [AccName] nvarchar(100) NULL,
    [recptNo] nvarchar(20) NULL,
    [Lin] int NULL,
    [AccNoDestruction] nvarchar(30) NULL
)
GO
CREATE TABLE [dbo].[T_AccDef] (
    [AccDef_No] nvarchar(30) NOT NULL PRIMARY KEY,
    [AccDef_ID] int IDENTITY(1,1) NOT NULL,
    [Mobile] nvarchar(30) NULL,
    [Arb_Des] nvarchar(100) NULL,
    [Eng_Des] nvarchar(100) NULL,
    [Lev] int NULL,
    [Sts] int NULL,
    [MaxLemt] float NULL,
    [StopInvTyp] int NULL,
    [AccCat] int NULL,
    [Adders] nvarchar(200) NULL,
    [Telphone1] nvarchar(30) NULL,
    [TaxNo] nvarchar(30) NULL,
    [MaxDisCust] float NULL,
    [vColNum1] float NULL,
    [Mnd] int NULL,
    [TotPoints] float NULL,
    [BankComm] float NULL,
    [BankComm_Rate] float NULL,
    [BankComm_Tax] float NULL
)
GO
CREATE TABLE [dbo].[T_INVSETTING] (
    [InvID] int NOT NULL PRIMARY KEY,
    [InvSetting] nvarchar(50) NULL,
    [Orientation] int NULL,
    [TaxOptions] nvarchar(20) NULL,
    [AccDebit] nvarchar(30) NULL DEFAULT N'',
    [AccCredit] nvarchar(30) NULL DEFAULT N'',
    [AccDebit2] nvarchar(30) NULL DEFAULT N'',
    [AccCredit2] nvarchar(30) NULL DEFAULT N'',
    [AccDebit1] nvarchar(30) NULL DEFAULT N'',
    [AccCredit1] nvarchar(30) NULL DEFAULT N'',
    [TaxDebit] nvarchar(30) NULL DEFAULT N'',
    [TaxCredit] nvarchar(30) NULL DEFAULT N'',
    [TaxDebitCredit] nvarchar(30) NULL DEFAULT N'',
    [TaxCreditCredit] nvarchar(30) NULL DEFAULT N'',
    [defPrn] nvarchar(100) NULL,
    [nTyp] int NULL,
    [InvNamA] nvarchar(100) NULL,
    [InvNamE] nvarchar(100) NULL
)
GO
CREATE TABLE [dbo].[T_Mndob] (
    [Mnd_ID] int NOT NULL PRIMARY KEY,
    [Arb_Des] nvarchar(100) NULL,
    [Eng_Des] nvarchar(100) NULL,
    [Mnd_Typ] int NULL
)
GO
CREATE TABLE [dbo].[T_CATEGORY] (
    [CAT_ID] int NOT NULL PRIMARY KEY,
    [CAT_No] nvarchar(20) NULL,
    [Arb_Des] nvarchar(100) NULL,
    [Eng_Des] nvarchar(100) NULL,
    [TotalPurchaes] float NULL,
    [TotalPoint] float NULL
)
GO
CREATE TABLE [dbo].[T_Unit] (
    [Unit_ID] int NOT NULL PRIMARY KEY,
    [Arb_Des] nvarchar(50) NULL,
    [Eng_Des] nvarchar(50) NULL
)
GO
CREATE TABLE [dbo].[T_EmpDocs] (
    [EmpDoc_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EmpNo] nvarchar(20) NULL,
    [DocEnd] nvarchar(10) NULL
)
GO
CREATE TABLE [dbo].[T_Net_Printer] (
    [Net_Print_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Net_Print_Name] nvarchar(100) NULL,
    [CAT_No] nvarchar(20) NULL,
    [user_no] nvarchar(20) NULL
)
GO
CREATE TABLE [dbo].[T_StoreMnd] (
    [StoreMnd_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [itmNo] nvarchar(30) NULL,
    [MndNo] int NULL,
    [storeNo] int NULL,
    [CusVenNo] nvarchar(30) NULL
)
GO
CREATE PROCEDURE [dbo].[S_T_GDDET_INSERT] @GDDET_ID int, @gdID int, @gdNo nvarchar(20), @gdDes nvarchar(200), @gdDesE nvarchar(200), @recptTyp nvarchar(10), @AccNo nvarchar(30), @AccName nvarchar(100), @gdValue float, @recptNo nvarchar(20), @Lin int, @AccNoDestruction nvarchar(30)
AS
INSERT INTO [dbo].[T_GDDET] ([gdID], [gdNo], [gdDes], [gdDesE], [recptTyp], [AccNo], [AccName], [gdValue], [recptNo], [Lin], [AccNoDestruction]) VALUES (@gdID, @gdNo, @gdDes, @gdDesE, @recptTyp, @AccNo, @AccName, @gdValue, @recptNo, @Lin, @AccNoDestruction)
GO
CREATE PROCEDURE [dbo].[S_T_GDDET_DELETE] @GDDET_ID int
AS
DELETE FROM [dbo].[T_GDDET] WHERE [GDDET_ID] = @GDDET_ID
GO
CREATE TABLE [dbo].[T_Curency] (
    [Curency_ID] int NOT NULL PRIMARY KEY,
    [Arb_Des] nvarchar(50) NULL,
    [Eng_Des] nvarchar(50) NULL,
    [Rate] float NULL
)
GO
CREATE TABLE [dbo].[T_CstTbl] (
    [Cst_ID] int NOT NULL PRIMARY KEY,
    [Arb_Des] nvarchar(100) NULL,
    [Eng_Des] nvarchar(100) NULL
)
GO
INSERT INTO [dbo].[T_SYSSETTING] ([SYSSETTING_ID], [IsNotBackground], [Seting], [LineOfInvoices], [AccSupDes], [AccCusDes], [ImportIp]) VALUES (1, 0, N'0000000000000000000000000000000000000000', 100, N'', N'', N'1')
INSERT INTO [dbo].[T_Curency] ([Curency_ID], [Arb_Des], [Eng_Des], [Rate]) VALUES (1, N'ريال', N'Riyal', 1)
INSERT INTO [dbo].[T_CstTbl] ([Cst_ID], [Arb_Des], [Eng_Des]) VALUES (1, N'عام', N'General')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (5, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (6, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (3, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (4, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (7, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (8, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (10, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (11, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (14, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (17, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting]) VALUES (20, N'0000000000')
INSERT INTO [dbo].[T_INVSETTING] ([InvID], [InvSetting], [InvNamA], [InvNamE]) VALUES (1, N'0000000000', N'فاتورة مبيعات', N'Sales Invoice')
INSERT INTO [dbo].[T_Users] ([UsrNo], [UsrNamA], [UsrNamE]) VALUES (1, N'المدير', N'Admin')
INSERT INTO [dbo].[T_Permissions] ([UsrNo], [PassQty]) VALUES (1, N'0000000000000000000000000000000000000000')
INSERT INTO [dbo].[T_Branch] ([Branch_ID], [Branch_no], [Branch_Name], [Branch_NameE]) VALUES (1, N'1', N'الفرع الرئيسي', N'Main branch')
GO
