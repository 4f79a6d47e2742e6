using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;

namespace RalteRex.DbClasses
{
    /// <summary>Data contexts on the company database (dbBranchRt) and the branch database (dbBranchCS).</summary>
    public static class Cls_EntityConnect
    {
        public static User_DataDataContext dbBranchRt
        {
            get { return new User_DataDataContext(SharedSV.ConnectionString(SharedSV.DBNo)); }
        }

        public static User_DataDataContext dbBranchCS
        {
            get { return new User_DataDataContext(SharedSV.BranchCS); }
        }
    }
}
