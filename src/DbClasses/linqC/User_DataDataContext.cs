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
}
