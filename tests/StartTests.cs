/*
 * Checks that program start creates the company and branch databases and loads settings row 1. It
 * also checks that Program.Start can run again and takes the user name from the program, not from
 * the login setting.
 */
using RalteRex.DbClasses;
using RalteRex.Properties;
using RalteRex.SharedV;
using System.Linq;
using Xunit;

namespace RalteRex.Tests
{
    [Collection("program")]
    public class StartTests
    {
        [Fact]
        public void Start_CreatesTheCompanyAndBranchDatabases_AndLoadsTheSettingsRow()
        {
            Assert.True(Cls_CreateDB.Exists("DBPROERP_default"));
            Assert.True(Cls_CreateDB.Exists("PROERP_default_1"));
            Assert.Equal(1, SharedSV.Settings_Sys.SYSSETTING_ID);
            Assert.False(SharedSV.Settings_Sys.IsNotBackground.Value);
            using (var db = Cls_EntityConnect.dbBranchRt)
            {
                Assert.Equal("1", db.FillBranch_2("").Single().Branch_no);
                Assert.NotNull(db.Get_PermissionID(1).PassQty);
            }
            // A second start must keep the same settings row.
            Program.Start();
            Assert.Equal(1, SharedSV.Settings_Sys.SYSSETTING_ID);
        }

        [Fact]
        public void Start_TakesTheProgramUsersName_NotTheSqlLogin()
        {
            Settings.Default.UserName = "runsetting";
            try
            {
                Program.Start();
                Assert.Equal("Admin", SharedSV.gUserName);
            }
            finally
            {
                // Restoring the login setting and starting again puts the shared setup back for
                // the other tests in the collection.
                Settings.Default.UserName = "sa";
                Program.Start();
            }
        }
    }
}
