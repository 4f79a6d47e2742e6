using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace RalteRex.DbClasses.linqC
{
    /// <summary>The program's LINQ to SQL context: the tables and columns that its code uses.</summary>
    [Database(Name = "DBPROERP_default")]
    public partial class User_DataDataContext : DataContext
    {
        private static MappingSource mappingSource = new AttributeMappingSource();

        public User_DataDataContext(string connection) : base(connection, mappingSource)
        {
        }

        public Table<T_Branch> T_Branches => GetTable<T_Branch>();
        public Table<T_Permissions> T_Permissions => GetTable<T_Permissions>();
        public Table<T_SYSSETTING> T_SYSSETTINGs => GetTable<T_SYSSETTING>();
        public Table<T_User> T_Users => GetTable<T_User>();
        public Table<T_Item> T_Items => GetTable<T_Item>();
        public Table<T_STKSQTY> T_STKSQTies => GetTable<T_STKSQTY>();
        public Table<T_INVHED> T_INVHEDs => GetTable<T_INVHED>();
        public Table<T_INVDET> T_INVDETs => GetTable<T_INVDET>();
        public Table<T_GDHEAD> T_GDHEADs => GetTable<T_GDHEAD>();
        public Table<T_EmpDoc> T_EmpDocs => GetTable<T_EmpDoc>();
    }

    [Table(Name = "dbo.T_Branch")]
    public partial class T_Branch
    {
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int Branch_ID { get; set; }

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
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int UsrNo { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string PassQty { get; set; }
    }

    [Table(Name = "dbo.T_SYSSETTING")]
    public partial class T_SYSSETTING
    {
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int SYSSETTING_ID { get; set; }

        [Column(DbType = "Bit")]
        public bool? IsNotBackground { get; set; }

        [Column(DbType = "Image", UpdateCheck = UpdateCheck.Never, CanBeNull = true)]
        public Binary BackgroundPic { get; set; }
    }

    [Table(Name = "dbo.T_Users")]
    public partial class T_User
    {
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
        [Column(DbType = "NVarChar(30) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string Itm_No { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Arb_Des { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string Eng_Des { get; set; }

        [Column(DbType = "Float")]
        public double? ReorderLevel { get; set; }
    }

    [Table(Name = "dbo.T_STKSQTY")]
    public partial class T_STKSQTY
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int stk_ID { get; set; }

        [Column(DbType = "Int")]
        public int? storeNo { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string itmNo { get; set; }

        [Column(DbType = "Float")]
        public double? stkQty { get; set; }
    }

    [Table(Name = "dbo.T_INVHED")]
    public partial class T_INVHED
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int InvHed_ID { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string InvNo { get; set; }

        [Column(DbType = "Int")]
        public int? InvTyp { get; set; }

        [Column(DbType = "Int")]
        public int? IfDel { get; set; }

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
    }

    [Table(Name = "dbo.T_INVDET")]
    public partial class T_INVDET
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int InvDet_ID { get; set; }

        [Column(DbType = "Int")]
        public int? InvId { get; set; }

        [Column(DbType = "NVarChar(30)")]
        public string ItmNo { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string ItmDes { get; set; }

        [Column(DbType = "Int")]
        public int? StoreNo { get; set; }

        [Column(DbType = "Float")]
        public double? RealQty { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string DatExper { get; set; }

        [Column(DbType = "NVarChar(50)")]
        public string RunCod { get; set; }
    }

    [Table(Name = "dbo.T_GDHEAD")]
    public partial class T_GDHEAD
    {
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
    }

    [Table(Name = "dbo.T_EmpDocs")]
    public partial class T_EmpDoc
    {
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int EmpDoc_ID { get; set; }

        [Column(DbType = "NVarChar(20)")]
        public string EmpNo { get; set; }

        [Column(DbType = "NVarChar(100)")]
        public string DocName { get; set; }

        [Column(DbType = "NVarChar(10)")]
        public string DocEnd { get; set; }
    }
}
