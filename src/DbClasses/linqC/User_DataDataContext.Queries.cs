using System.Collections.Generic;
using System.Linq;

namespace RalteRex.DbClasses.linqC
{
    public partial class User_DataDataContext
    {
        /// <summary>The permissions row of a user (an empty one when the user has none, never null).</summary>
        public T_Permissions Get_PermissionID(int userId)
        {
            return T_Permissions.FirstOrDefault(p => p.UsrNo == userId) ?? new T_Permissions { UsrNo = userId, PassQty = "" };
        }

        /// <summary>The branches whose number contains filter ("" for all), in branch order.</summary>
        public IEnumerable<T_Branch> FillBranch_2(string filter)
        {
            return T_Branches.Where(b => b.Branch_no.Contains(filter)).OrderBy(b => b.Branch_ID);
        }
    
        /// <summary>The document of type invTyp numbered invNo (a blank one when there is none, never null).</summary>
        public T_INVHED StockInvHead(int invTyp, string invNo)
        {
            return T_INVHEDs.FirstOrDefault(h => h.InvTyp == invTyp && h.InvNo == invNo) ?? new T_INVHED { InvNo = "" };
        }
    }
}
