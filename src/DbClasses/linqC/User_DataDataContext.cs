/*
 * Maps the program's SQL Server tables to classes for LINQ to SQL. The context exposes one Table
 * property per mapped table, and each entity's Column attributes give the SQL type, key and
 * generated columns that queries and SubmitChanges rely on. Association attributes join rows by
 * key values: invoice lines to their head and item, items to five units and a category, accounts
 * to a representative, and journal heads to their lines. Properties without a Column attribute,
 * such as the account totals and the printer view of an invoice setting, are never loaded or saved
 * by the mapping.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace RalteRex.DbClasses.linqC
{
    /// <summary>The program's LINQ to SQL context: the tables and columns that its code uses.</summary>
    [Database(Name = "DBPROERP_default")]
    public partial class User_DataDataContext : DataContext
    {
        /// <summary>
        /// One AttributeMappingSource serves every instance and builds the model from the Table,
        /// Column and Association attributes below, so a change to the database means changing
        /// those attributes. Sharing it lets the contexts that Cls_EntityConnect creates on each
        /// property read reuse one model.
        /// </summary>
        private static MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// The connection string alone picks the database: dbBranchRt passes the company database's
        /// string and dbBranchCS passes SharedSV.BranchCS, and both get the same tables. The using
        /// blocks in Cls_Add_Customers_c dispose a context after one unit of work.
        /// </summary>
        public User_DataDataContext(string connection) : base(connection, mappingSource)
        {
        }

        /// <summary>
        /// GetTable returns the same Table object on every read for one context, so queries through
        /// these properties share that context's identity cache and pending changes; another
        /// context sees none of them until SubmitChanges.
        /// </summary>
        public Table<T_Branch> T_Branches => GetTable<T_Branch>();
        /// <summary>
        /// The property has the same name as its entity type. When a member follows, the name
        /// resolves to the property, as in T_Permissions.FirstOrDefault in Get_PermissionID; after
        /// new it resolves to the type, so both uses compile.
        /// </summary>
        public Table<T_Permissions> T_Permissions => GetTable<T_Permissions>();
        public Table<T_SYSSETTING> T_SYSSETTINGs => GetTable<T_SYSSETTING>();
        public Table<T_User> T_Users => GetTable<T_User>();
        public Table<T_Item> T_Items => GetTable<T_Item>();
        /// <summary>
        /// Stock on hand is kept as rows per item and store, and StockStoreMnd adds up stkQty over
        /// every matching row, so several rows for one store count together.
        /// </summary>
        public Table<T_STKSQTY> T_STKSQTies => GetTable<T_STKSQTY>();
        public Table<T_INVHED> T_INVHEDs => GetTable<T_INVHED>();
        public Table<T_INVDET> T_INVDETs => GetTable<T_INVDET>();
        public Table<T_GDHEAD> T_GDHEADs => GetTable<T_GDHEAD>();
        public Table<T_GDDET> T_GDDETs => GetTable<T_GDDET>();
        public Table<T_StoreMnd> T_StoreMnds => GetTable<T_StoreMnd>();
        public Table<T_EmpDoc> T_EmpDocs => GetTable<T_EmpDoc>();
        public Table<T_AccDef> T_AccDefs => GetTable<T_AccDef>();
        public Table<T_INVSETTING> T_INVSETTINGs => GetTable<T_INVSETTING>();
        public Table<T_Mndob> T_Mndobs => GetTable<T_Mndob>();
        public Table<T_CATEGORY> T_CATEGORies => GetTable<T_CATEGORY>();
        public Table<T_Curency> T_Curencies => GetTable<T_Curency>();
        public Table<T_CstTbl> T_CstTbls => GetTable<T_CstTbl>();
    }

    [Table(Name = "dbo.T_Branch")]
    public partial class T_Branch
    {
        /// <summary>
        /// Branch_ID is the key and also the order in which FillBranch_2 lists branches.
        /// </summary>
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int Branch_ID { get; set; }

        /// <summary>
        /// FillBranch_2 filters with Contains, which LINQ to SQL sends as LIKE: filter "2" matches
        /// "2" and "12", and "" matches every branch except those whose Branch_no is NULL, which
        /// LIKE never matches.
        /// </summary>
        [Column(DbType = "NVarChar(10)")]
        public string Branch_no { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Branch_Name { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Branch_NameE { get; set; }
    }

    [Table(Name = "dbo.T_Permissions")]
    public partial class T_Permissions
    {
        /// <summary>
        /// UsrNo is the key, so a user has at most one row. When there is none, Get_PermissionID
        /// returns a new object that it does not attach to the context, so SubmitChanges does not
        /// insert it unless a caller adds it.
        /// </summary>
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int UsrNo { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string PassQty { get; set; }

        /// <summary>The stores barred to the user: store numbers separated by commas.</summary>
        [Column(DbType = "NVarChar(200)")]
        public string StorePr { get; set; }

        /// <summary>
        /// Columns declared without NOT NULL map to nullable types throughout this file; mapping
        /// one to a plain int or double would make reading a row that holds NULL throw.
        /// </summary>
        [Column(DbType = "Int")]
        public int? CreateGaid { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string StkRep { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string SetStr { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string FilStr { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string RepInv2 { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string RepInv4 { get; set; }

        [Column(DbType = "Float")]
        public double? MaxDiscountSals { get; set; }
    }

    [Table(Name = "dbo.T_SYSSETTING")]
    public partial class T_SYSSETTING
    {
        /// <summary>
        /// SYSSETTING_ID is not marked as generated, so an insert sends the value the program sets,
        /// unlike the identity keys further down.
        /// </summary>
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int SYSSETTING_ID { get; set; }

        [Column(DbType = "Bit")]
        public bool? IsNotBackground { get; set; }

        /// <summary>
        /// Image columns cannot be compared in a SQL WHERE clause, so UpdateCheck.Never leaves
        /// BackgroundPic out of the concurrency check that LINQ to SQL adds to updates. The other
        /// columns keep the default check, so a row changed elsewhere since it was read makes
        /// SubmitChanges throw a ChangeConflictException.
        /// </summary>
        [Column(DbType = "Image", UpdateCheck = UpdateCheck.Never, CanBeNull = true)]
        public Binary BackgroundPic { get; set; }

        /// <summary>The system's switches, one flag a position ("1" on).</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Seting { get; set; }

        /// <summary>How many lines a new invoice's grid holds.</summary>
        [Column(DbType = "Int")]
        public int? LineOfInvoices { get; set; }

        /// <summary>The fiscal year's first day ("yyyy/MM/dd").</summary>
        [Column(DbType = "NVarChar(10)")]
        public string AccSupDes { get; set; }

        /// <summary>The fiscal year's last day ("yyyy/MM/dd").</summary>
        [Column(DbType = "NVarChar(10)")]
        public string AccCusDes { get; set; }

        /// <summary>The calendar of new documents: 0 Gregorian, otherwise Hijri.</summary>
        [Column(DbType = "Int")]
        public int? Calendr { get; set; }

        /// <summary>
        /// A NULL rate reads back as null, not 0, so a caller that needs a rate supplies its own
        /// default.
        /// </summary>
        [Column(DbType = "Float")]
        public double? DefSalesTax { get; set; }

        [Column(DbType = "Float")]
        public double? DefPurchaesTax { get; set; }

        /// <summary>The default currency's id.</summary>
        [Column(DbType = "NVarChar(20)")]
        public string ImportIp { get; set; }

        /// <summary>How a new invoice is paid: 0 cash, otherwise credit.</summary>
        [Column(DbType = "Int")]
        public int? InvMod { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string AccCus { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string smsUserName { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string smsPass { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string smsSenderName { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string smsMessage1 { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string smsMessage2 { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string smsMessage3 { get; set; }

        [Column(DbType = "NVarChar(400)")]
        public string smsMessage4 { get; set; }
    }

    [Table(Name = "dbo.T_Users")]
    public partial class T_User
    {
        /// <summary>
        /// UsrNo is the same number that T_Permissions uses as its key, but no association links
        /// the two, so they are matched by value.
        /// </summary>
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int UsrNo { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string UsrNamA { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string UsrNamE { get; set; }
    }

    [Table(Name = "dbo.T_Items")]
    public partial class T_Item
    {
        /// <summary>
        /// The key is a string, so lookups such as FillItem_2 compare text: "01" and "1" are
        /// different items. Invoice lines join to it through ItmNo, while T_STKSQTY rows carry
        /// itmNo with no association and are matched by value.
        /// </summary>
        [Column(DbType = "NVarChar(30) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string Itm_No { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Arb_Des { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Eng_Des { get; set; }

        [Column(DbType = "Float")]
        public double? ReorderLevel { get; set; }

        [Column(DbType = "Int")]
        public int? ItmCat { get; set; }

        /// <summary>
        /// StockItemListcat keeps only items whose Unit1 is not NULL, so an item without a first
        /// unit never reaches that list.
        /// </summary>
        [Column(DbType = "Int")]
        public int? Unit1 { get; set; }

        [Column(DbType = "Int")]
        public int? Unit2 { get; set; }

        [Column(DbType = "Int")]
        public int? Unit3 { get; set; }

        [Column(DbType = "Int")]
        public int? Unit4 { get; set; }

        [Column(DbType = "Int")]
        public int? Unit5 { get; set; }

        /// <summary>
        /// The EntityRef fields start empty. With the default deferred loading, the first read of
        /// an association property queries T_Unit by the matching column, and a NULL column gives
        /// null; after the context is disposed, that first read throws. Each property's number is
        /// one below its column's: T_Unit follows Unit1, T_Unit1 follows Unit2, and so on up to
        /// T_Unit4 for Unit5.
        /// </summary>
        private EntityRef<T_Unit> _T_Unit = default(EntityRef<T_Unit>);

        /// <summary>The item's unit 1.</summary>
        [Association(Storage = "_T_Unit", ThisKey = "Unit1", OtherKey = "Unit_ID", IsForeignKey = true)]
        public T_Unit T_Unit
        {
            get { return _T_Unit.Entity; }
            set { _T_Unit.Entity = value; }
        }

        private EntityRef<T_Unit> _T_Unit1 = default(EntityRef<T_Unit>);

        /// <summary>The item's unit 2.</summary>
        [Association(Storage = "_T_Unit1", ThisKey = "Unit2", OtherKey = "Unit_ID", IsForeignKey = true)]
        public T_Unit T_Unit1
        {
            get { return _T_Unit1.Entity; }
            set { _T_Unit1.Entity = value; }
        }

        private EntityRef<T_Unit> _T_Unit2 = default(EntityRef<T_Unit>);

        /// <summary>The item's unit 3.</summary>
        [Association(Storage = "_T_Unit2", ThisKey = "Unit3", OtherKey = "Unit_ID", IsForeignKey = true)]
        public T_Unit T_Unit2
        {
            get { return _T_Unit2.Entity; }
            set { _T_Unit2.Entity = value; }
        }

        private EntityRef<T_Unit> _T_Unit3 = default(EntityRef<T_Unit>);

        /// <summary>The item's unit 4.</summary>
        [Association(Storage = "_T_Unit3", ThisKey = "Unit4", OtherKey = "Unit_ID", IsForeignKey = true)]
        public T_Unit T_Unit3
        {
            get { return _T_Unit3.Entity; }
            set { _T_Unit3.Entity = value; }
        }

        private EntityRef<T_Unit> _T_Unit4 = default(EntityRef<T_Unit>);

        /// <summary>The item's unit 5.</summary>
        [Association(Storage = "_T_Unit4", ThisKey = "Unit5", OtherKey = "Unit_ID", IsForeignKey = true)]
        public T_Unit T_Unit4
        {
            get { return _T_Unit4.Entity; }
            set { _T_Unit4.Entity = value; }
        }

        /// <summary>
        /// ItmCat joins to T_CATEGORY.CAT_ID; StockItemListcat orders by the ItmCat number itself,
        /// not by the category's CAT_No or name.
        /// </summary>
        private EntityRef<T_CATEGORY> _T_CATEGORY = default(EntityRef<T_CATEGORY>);

        [Association(Storage = "_T_CATEGORY", ThisKey = "ItmCat", OtherKey = "CAT_ID", IsForeignKey = true)]
        public T_CATEGORY T_CATEGORY
        {
            get { return _T_CATEGORY.Entity; }
            set { _T_CATEGORY.Entity = value; }
        }

        [Column(DbType = "NVarChar(30)")]
        public string ItmUnt { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string ItmUntE { get; set; }

        [Column(DbType = "Int")]
        public int? ItmTyp { get; set; }

        [Column(DbType = "Float")]
        public double? ItmTax { get; set; }

        [Column(DbType = "Float")]
        public double? LastCost { get; set; }

        [Column(DbType = "Float")]
        public double? AvrageCost { get; set; }

        [Column(DbType = "Float")]
        public double? StartCost { get; set; }

        [Column(DbType = "Float")]
        public double? FirstCost { get; set; }

        [Column(DbType = "Int")]
        public int? DefultUnit { get; set; }

        [Column(DbType = "Float")]
        public double? Price1 { get; set; }

        [Column(DbType = "Float")]
        public double? Price2 { get; set; }

        [Column(DbType = "Float")]
        public double? Price3 { get; set; }

        [Column(DbType = "Float")]
        public double? Price4 { get; set; }

        [Column(DbType = "Float")]
        public double? Price5 { get; set; }

        /// <summary>
        /// FillItem_2 matches its argument against both Itm_No and BarCod1, so one value can return
        /// two items when it is one item's number and another item's barcode.
        /// </summary>
        [Column(DbType = "NVarChar(50)")]
        public string BarCod1 { get; set; }

        [Column(DbType = "Float")]
        public double? UntPri1 { get; set; }

        [Column(DbType = "Float")]
        public double? UntPri2 { get; set; }

        [Column(DbType = "Float")]
        public double? UntPri3 { get; set; }

        [Column(DbType = "Float")]
        public double? UntPri4 { get; set; }

        [Column(DbType = "Float")]
        public double? UntPri5 { get; set; }
    }

    [Table(Name = "dbo.T_STKSQTY")]
    public partial class T_STKSQTY
    {
        /// <summary>
        /// As an identity column, stk_ID is assigned by SQL Server on insert and read back after
        /// SubmitChanges, so a value set before that is not sent.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int stk_ID { get; set; }

        [Column(DbType = "Int")]
        public int? storeNo { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string itmNo { get; set; }

        /// <summary>
        /// StockStoreMnd sums stkQty. SQL SUM over no rows, or over only NULLs, gives NULL, which
        /// the query turns into 0, so a missing stock row counts as an empty store.
        /// </summary>
        [Column(DbType = "Float")]
        public double? stkQty { get; set; }
    }

    [Table(Name = "dbo.T_INVHED")]
    public partial class T_INVHED
    {
        /// <summary>
        /// InvHed_ID is the identity key that each T_INVDET.InvId points to; a new head has 0 here
        /// until SubmitChanges inserts it.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int InvHed_ID { get; set; }

        /// <summary>
        /// StockInvHead finds a document by InvTyp and InvNo together, not by the number alone.
        /// </summary>
        [Column(DbType = "NVarChar(20)")]
        public string InvNo { get; set; }

        [Column(DbType = "Int")]
        public int? InvTyp { get; set; }

        /// <summary>
        /// Held counts only lines whose head has IfDel equal to 0. A head whose IfDel is NULL also
        /// fails that SQL comparison, so its lines are left out just as a deleted head's are.
        /// </summary>
        [Column(DbType = "Int")]
        public int? IfDel { get; set; }

        /// <summary>
        /// The head's dates are text columns, so comparing them compares characters; only a
        /// fixed-width form such as yyyy/MM/dd sorts like dates.
        /// </summary>
        [Column(DbType = "NVarChar(10)")]
        public string GDat { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string HDat { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string DueDate { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string CusVenNm { get; set; }

        [Column(DbType = "Float")]
        public double? InvNet { get; set; }

        [Column(DbType = "Float")]
        public double? InvQty { get; set; }

        [Column(DbType = "Float")]
        public double? InvTax { get; set; }

        [Column(DbType = "Float")]
        public double? InvDisVal { get; set; }

        /// <summary>
        /// The head's StoreNo is text, while T_INVDET.StoreNo is an int; Held filters on the line's
        /// number.
        /// </summary>
        [Column(DbType = "NVarChar(20)")]
        public string StoreNo { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string StoreNoTo { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string DebitAcc { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string CreditAcc { get; set; }

        /// <summary>
        /// MndNo and CusVenNo decide whose documents Held counts: StockStoreMndReturn matches the
        /// head's MndNo and StockStoreCustReturn matches its CusVenNo.
        /// </summary>
        [Column(DbType = "Int")]
        public int? MndNo { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string CusVenNo { get; set; }

        /// <summary>1 a cash document, 0 a credit one.</summary>
        [Column(DbType = "Int")]
        public int? IsCash { get; set; }

        [Column(DbType = "Float")]
        public double? CashPay { get; set; }

        [Column(DbType = "Float")]
        public double? NetworkPay { get; set; }

        [Column(DbType = "Float")]
        public double? CreditPay { get; set; }

        /// <summary>The document's outside costs (freight and the like).</summary>
        [Column(DbType = "Float")]
        public double? CostExternal { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string CusVenNo2 { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string CarComp { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string CarType { get; set; }

        /// <summary>The document that a return refers to (its number).</summary>
        [Column(DbType = "NVarChar(20)")]
        public string RefNo { get; set; }

        /// <summary>Whom the document is for: 0 a representative, 1 a customer or supplier.</summary>
        [Column(DbType = "Int")]
        public int? InvSide { get; set; }

        /// <summary>
        /// The EntitySet keeps both ends in step: adding a line here sets that line's T_INVHED to
        /// this head, and removing it sets it to null, which in turn sets InvId.
        /// </summary>
        private EntitySet<T_INVDET> _T_INVDETs;

        public T_INVHED()
        {
            _T_INVDETs = new EntitySet<T_INVDET>(d => d.T_INVHED = this, d => d.T_INVHED = null);
        }

        [Association(Storage = "_T_INVDETs", ThisKey = "InvHed_ID", OtherKey = "InvId")]
        public EntitySet<T_INVDET> T_INVDETs
        {
            get { return _T_INVDETs; }
            // Assign copies the given lines into the existing set instead of replacing it, so the
            // callbacks set up in the constructor keep working.
            set { _T_INVDETs.Assign(value); }
        }

        /// <summary>Locked by an administrator: only an administrator may edit it.</summary>
        [Column(DbType = "Bit")]
        public bool? AdminLock { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string SalsManNo { get; set; }

        [Column(DbType = "Int")]
        public int? PaymentOrderTyp { get; set; }

        [Column(DbType = "Bit")]
        public bool? PriceIncludTax { get; set; }

        [Column(DbType = "Int")]
        public int? TaxGaidID { get; set; }

        [Column(DbType = "Int")]
        public int? DisGaidID1 { get; set; }

        [Column(DbType = "Int")]
        public int? CommGaidID { get; set; }

        /// <summary>The customer's loyalty points redeemed on the document, and the amount that they take off.</summary>
        [Column(DbType = "Float")]
        public double? PointsCount { get; set; }

        [Column(DbType = "Float")]
        public double? PointsValue { get; set; }

        /// <summary>The tax is posted as a separate entry (the tax-entry tick).</summary>
        [Column(DbType = "Bit")]
        public bool? CostGaidTax { get; set; }
    }

    [Table(Name = "dbo.T_INVDET")]
    public partial class T_INVDET
    {
        /// <summary>
        /// InvDet_ID is the line's own identity key; InvId, not this, ties the line to its head.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int InvDet_ID { get; set; }

        /// <summary>
        /// InvId holds the head's InvHed_ID; StockItmQtyInv picks a document's lines by comparing
        /// it with invHedId.
        /// </summary>
        [Column(DbType = "Int")]
        public int? InvId { get; set; }

        [Column(DbType = "Int")]
        public int? InvSer { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string ItmNo { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string InvNo { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string ItmDes { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string ItmDesE { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string ItmUnt { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string ItmUntE { get; set; }

        [Column(DbType = "Int")]
        public int? StoreNo { get; set; }

        [Column(DbType = "Float")]
        public double? Qty { get; set; }

        [Column(DbType = "Float")]
        public double? Price { get; set; }

        [Column(DbType = "Float")]
        public double? ItmDis { get; set; }

        [Column(DbType = "Float")]
        public double? Cost { get; set; }

        [Column(DbType = "Float")]
        public double? ItmUntPak { get; set; }

        /// <summary>
        /// Held and StockItmQtyInv sum RealQty and take the absolute value of the total, so lines
        /// stored as -5 and -3 count as 8, the same as 5 and 3.
        /// </summary>
        [Column(DbType = "Float")]
        public double? RealQty { get; set; }

        [Column(DbType = "Float")]
        public double? itmInvDsc { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string DatExper { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string RunCod { get; set; }

        [Column(DbType = "NVarChar(200)")]
        public string LineDetails { get; set; }

        [Column(DbType = "Float")]
        public double? ItmWight { get; set; }

        [Column(DbType = "Int")]
        public int? ItmTyp { get; set; }

        [Column(DbType = "Float")]
        public double? Amount { get; set; }

        [Column(DbType = "Float")]
        public double? ItmTax { get; set; }

        private EntityRef<T_INVHED> _T_INVHED;

        /// <summary>
        /// ThisKey = InvId with IsForeignKey marks the line as the child side of the head's
        /// EntitySet keyed by InvHed_ID.
        /// </summary>
        [Association(Storage = "_T_INVHED", ThisKey = "InvId", OtherKey = "InvHed_ID", IsForeignKey = true)]
        public T_INVHED T_INVHED
        {
            get { return _T_INVHED.Entity; }
            set
            {
                T_INVHED previous = _T_INVHED.Entity;
                // Assigning line.T_INVHED = head calls head.T_INVDETs.Add(line), whose callback
                // assigns the same head again. That second call returns here because the value is
                // unchanged and already assigned, which ends the round trip.
                if (previous == value && _T_INVHED.HasLoadedOrAssignedValue)
                    return;
                if (previous != null)
                {
                    // The reference is cleared before Remove, so the head's remove callback, which
                    // sets this property to null, finds the same value and returns at the check
                    // above.
                    _T_INVHED.Entity = null;
                    previous.T_INVDETs.Remove(this);
                }
                _T_INVHED.Entity = value;
                if (value != null)
                {
                    value.T_INVDETs.Add(this);
                    // For a head not yet inserted, InvHed_ID is still 0, so InvId is 0 until
                    // SubmitChanges, which inserts the head first and fills the key from the
                    // association.
                    InvId = value.InvHed_ID;
                }
                else
                    InvId = null;
            }
        }

        private EntityRef<T_Item> _T_Item;

        /// <summary>
        /// Joins the line's ItmNo to the item's Itm_No. Unlike the T_INVHED setter, which writes
        /// InvId, this setter does not write ItmNo.
        /// </summary>
        [Association(Storage = "_T_Item", ThisKey = "ItmNo", OtherKey = "Itm_No", IsForeignKey = true)]
        public T_Item T_Item
        {
            get { return _T_Item.Entity; }
            set { _T_Item.Entity = value; }
        }
    }

    [Table(Name = "dbo.T_GDHEAD")]
    public partial class T_GDHEAD
    {
        /// <summary>
        /// gdhead_ID is the identity key that StockGdHeadid looks up and that each T_GDDET.gdID
        /// refers to.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int gdhead_ID { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string gdNo { get; set; }

        [Column(DbType = "Bit")]
        public bool? gdLok { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string gdGDate { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string ChekNo { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string BName { get; set; }

        [Column(DbType = "Float")]
        public double? gdTot { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string gdHDate { get; set; }

        [Column(DbType = "NVarChar(200)")]
        public string ArbTaf { get; set; }

        [Column(DbType = "NVarChar(200)")]
        public string EngTaf { get; set; }

        [Column(DbType = "Int")]
        public int? CurTyp { get; set; }

        [Column(DbType = "Int")]
        public int? gdCstNo { get; set; }

        [Column(DbType = "Int")]
        public int? gdID { get; set; }

        [Column(DbType = "NVarChar(200)")]
        public string gdMem { get; set; }

        [Column(DbType = "Int")]
        public int? gdMnd { get; set; }

        /// <summary>
        /// Ck_StockGaidInv looks for a head whose gdRcptID equals an invoice id, and only when that
        /// id is above 0.
        /// </summary>
        [Column(DbType = "Int")]
        public int? gdRcptID { get; set; }

        [Column(DbType = "Int")]
        public int? gdTp { get; set; }

        [Column(DbType = "Int")]
        public int? gdTyp { get; set; }

        [Column(DbType = "Bit")]
        public bool? AdminLock { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string RefNo { get; set; }

        /// <summary>
        /// DATE_MODIFIED and DATE_CREATED are the only DateTime columns in this mapping; gdGDate
        /// and gdHDate are text.
        /// </summary>
        [Column(DbType = "DateTime")]
        public System.DateTime? DATE_MODIFIED { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string salMonth { get; set; }

        [Column(DbType = "Int")]
        public int? gdUser { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string gdUserNam { get; set; }

        [Column(DbType = "Int")]
        public int? CompanyID { get; set; }

        [Column(DbType = "DateTime")]
        public System.DateTime? DATE_CREATED { get; set; }

        /// <summary>
        /// Unlike the T_INVHED line set, this set has no attach callbacks, since T_GDDET has no
        /// reference back to its head; the link exists only through gdID.
        /// </summary>
        private EntitySet<T_GDDET> _T_GDDETs = new EntitySet<T_GDDET>();

        [Association(Storage = "_T_GDDETs", ThisKey = "gdhead_ID", OtherKey = "gdID")]
        public EntitySet<T_GDDET> T_GDDETs
        {
            get { return _T_GDDETs; }
            set { _T_GDDETs.Assign(value); }
        }
    }

    [Table(Name = "dbo.T_EmpDocs")]
    public partial class T_EmpDoc
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int EmpDoc_ID { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string EmpNo { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string DocEnd { get; set; }
    }

    [Table(Name = "dbo.T_AccDef")]
    public partial class T_AccDef
    {
        /// <summary>
        /// The key is the string AccDef_No, so LINQ to SQL identifies and updates accounts by
        /// number; AccDef_ID is an identity but not the key.
        /// </summary>
        [Column(DbType = "NVarChar(30) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string AccDef_No { get; set; }

        /// <summary>
        /// AutoSync.OnInsert copies the server's identity value into AccDef_ID after an insert, so
        /// the account that Save_Costomer_Data inserts holds its id once SubmitChanges returns.
        /// StockAccDefs finds accounts by this id with First, which throws when none matches.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public int AccDef_ID { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string Mobile { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Arb_Des { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Eng_Des { get; set; }

        /// <summary>
        /// Save_Costomer_Data creates customers with Lev 4, Sts 0 and AccCat 4.
        /// </summary>
        [Column(DbType = "Int")]
        public int? Lev { get; set; }

        [Column(DbType = "Int")]
        public int? Sts { get; set; }

        [Column(DbType = "Float")]
        public double? MaxLemt { get; set; }

        /// <summary>The account's type: 4 customer, 5 supplier (the account pickers list the type asked for).</summary>
        [Column(DbType = "Int")]
        public int? AccCat { get; set; }

        /// <summary>What the account may not do: 1 pay cash, 2 buy or sell on credit.</summary>
        [Column(DbType = "Int")]
        public int? StopInvTyp { get; set; }

        [Column(DbType = "NVarChar(200)")]
        public string Adders { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string Telphone1 { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string TaxNo { get; set; }

        [Column(DbType = "Float")]
        public double? MaxDisCust { get; set; }

        [Column(DbType = "Float")]
        public double? BankComm { get; set; }

        [Column(DbType = "Float")]
        public double? vColNum1 { get; set; }

        /// <summary>
        /// Mnd joins to T_Mndob.Mnd_ID through the association below; a NULL Mnd gives a null
        /// T_Mndob.
        /// </summary>
        [Column(DbType = "Int")]
        public int? Mnd { get; set; }

        [Column(DbType = "Float")]
        public double? TotPoints { get; set; }

        private EntityRef<T_Mndob> _T_Mndob;

        [Association(Storage = "_T_Mndob", ThisKey = "Mnd", OtherKey = "Mnd_ID", IsForeignKey = true)]
        public T_Mndob T_Mndob
        {
            get { return _T_Mndob.Entity; }
            set { _T_Mndob.Entity = value; }
        }

        /// <summary>Not columns: the account's journal totals, filled by the screens that check its limit.</summary>
        public double? Debit { get; set; }

        public double? Credit { get; set; }

        /// <summary>
        /// StockAccDefs sets Balance from AccountBalance after loading the account. None of the
        /// three totals carries a Column attribute, so a freshly loaded account has them null and
        /// changing them on a tracked account never produces an UPDATE.
        /// </summary>
        public double? Balance { get; set; }
    }

    [Table(Name = "dbo.T_INVSETTING")]
    public partial class T_INVSETTING
    {
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int InvID { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string InvSetting { get; set; }

        [Column(DbType = "Int")]
        public int? Orientation { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string TaxOptions { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string AccDebit { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string AccCredit { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string AccDebit2 { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string AccCredit2 { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string AccDebit1 { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string AccCredit1 { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string TaxDebit { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string TaxCredit { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string TaxDebitCredit { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string TaxCreditCredit { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string defPrn { get; set; }

        /// <summary>
        /// nTyp and defPrn can also be reached through InvpRINTERInfo, which returns this same
        /// object, so a write through either path changes the same row.
        /// </summary>
        [Column(DbType = "Int")]
        public int? nTyp { get; set; }

        /// <summary>The printer of the type's documents: its name (defPrn) and print kind (nTyp), kept in this row.</summary>
        public T_INVSETTING InvpRINTERInfo => this;

        [Column(DbType = "NVarChar(100)")]
        public string InvNamA { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string InvNamE { get; set; }
    }

    [Table(Name = "dbo.T_Mndob")]
    public partial class T_Mndob
    {
        /// <summary>
        /// Mnd_ID is the key that T_AccDef.Mnd refers to.
        /// </summary>
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int Mnd_ID { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Arb_Des { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Eng_Des { get; set; }

        [Column(DbType = "Int")]
        public int? Mnd_Typ { get; set; }
    }

    [Table(Name = "dbo.T_CATEGORY")]
    public partial class T_CATEGORY
    {
        /// <summary>
        /// CAT_ID is the key that T_Item.ItmCat joins to; CAT_No is a separate text number.
        /// </summary>
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int CAT_ID { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string CAT_No { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Arb_Des { get; set; }
    }

    [Table(Name = "dbo.T_Unit")]
    public partial class T_Unit
    {
        /// <summary>
        /// The context has no Table property for T_Unit; its rows are reached through the five unit
        /// associations on T_Item.
        /// </summary>
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int Unit_ID { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string Arb_Des { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string Eng_Des { get; set; }
    }

    /// <summary>A currency and its rate to the local one.</summary>
    [Table(Name = "dbo.T_Curency")]
    public partial class T_Curency
    {
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int Curency_ID { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string Arb_Des { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string Eng_Des { get; set; }

        /// <summary>
        /// Rate is nullable, so a currency saved without a rate reads back as null rather than as 0
        /// or 1.
        /// </summary>
        [Column(DbType = "Float")]
        public double? Rate { get; set; }
    }

    /// <summary>A cost centre.</summary>
    [Table(Name = "dbo.T_CstTbl")]
    public partial class T_CstTbl
    {
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int Cst_ID { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Arb_Des { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Eng_Des { get; set; }
    }

    /// <summary>A line of a journal entry: its account and signed amount (debit positive).</summary>
    [Table(Name = "dbo.T_GDDET")]
    public partial class T_GDDET
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int GDDET_ID { get; set; }

        /// <summary>
        /// gdID holds the head's gdhead_ID, matching the association on T_GDHEAD.T_GDDETs.
        /// </summary>
        [Column(DbType = "Int")]
        public int? gdID { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string AccNo { get; set; }

        /// <summary>
        /// AccountBalance sums gdValue over an account's lines. Lines of 100 and -40 give 60, SUM
        /// skips NULL values, and an account with no lines gives NULL, which becomes 0.
        /// </summary>
        [Column(DbType = "Float")]
        public double? gdValue { get; set; }
    }

    /// <summary>An item issued from a store to a representative or a customer.</summary>
    [Table(Name = "dbo.T_StoreMnd")]
    public partial class T_StoreMnd
    {
        /// <summary>
        /// Each row carries an item, a store, a MndNo and a CusVenNo, with no association to items,
        /// representatives or accounts, so these rows are matched by value.
        /// </summary>
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int StoreMnd_ID { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string itmNo { get; set; }

        [Column(DbType = "Int")]
        public int? MndNo { get; set; }

        [Column(DbType = "Int")]
        public int? storeNo { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string CusVenNo { get; set; }
    }

    /// <summary>The program's context under the name that the price rules give it.</summary>
    public class DBMSDataContext : User_DataDataContext
    {
        /// <summary>
        /// Passes the connection straight to User_DataDataContext, so it gets the same tables,
        /// queries and shared mapping source and adds nothing of its own.
        /// </summary>
        public DBMSDataContext(string connection) : base(connection)
        {
        }
    }
}
