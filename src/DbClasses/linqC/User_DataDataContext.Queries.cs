using System;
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
    
        /// <summary>The account numbered accDefNo, without its balance (a blank one when there is none, never null).</summary>
        public T_AccDef StockAccDefWithOutBalance(string accDefNo)
        {
            return T_AccDefs.FirstOrDefault(a => a.AccDef_No == accDefNo) ?? new T_AccDef { AccDef_No = "" };
        }

        /// <summary>The account whose id is accDefId, with its balance: the sum of its journal lines.</summary>
        public T_AccDef StockAccDefs(int accDefId)
        {
            T_AccDef account = T_AccDefs.First(a => a.AccDef_ID == accDefId);
            account.Balance = AccountBalance(account.AccDef_No);
            return account;
        }

        /// <summary>The balance of an account: the sum of its journal lines.</summary>
        public double AccountBalance(string accNo)
        {
            return ExecuteQuery<double?>("select sum(gdValue) from T_GDDET where AccNo = {0}", accNo).FirstOrDefault() ?? 0;
        }

        /// <summary>The account numbered accNo (a blank one when there is none).</summary>
        public T_AccDef StockAccDefsByAcNO(string accNo)
        {
            return StockAccDefWithOutBalance(accNo);
        }

        /// <summary>The account numbered accNo (a blank one when there is none, never null).</summary>
        public T_AccDef SelectAccRootByCode(string accNo)
        {
            return StockAccDefWithOutBalance(accNo);
        }

        /// <summary>The items that have a unit, by category, with their units and category.</summary>
        public IEnumerable<T_Item> StockItemListcat()
        {
            return T_Items.Where(i => i.Unit1 != null).OrderBy(i => i.ItmCat).ThenBy(i => i.Itm_No).ToList();
        }

        /// <summary>True when the store holds at least qty of the item.</summary>
        public bool StockStoreMnd(string itmNo, double qty, int storeNo)
        {
            return (T_STKSQTies.Where(s => s.itmNo == itmNo && s.storeNo == storeNo).Sum(s => s.stkQty) ?? 0) >= qty;
        }

        /// <summary>
        /// What the lines of documents (not deleted) chosen by holder hold of an item from a store:
        /// issued (17) less returned (20), less sold (1) plus returned sales (3).
        /// </summary>
        private double Held(string itmNo, int storeNo, System.Linq.Expressions.Expression<Func<T_INVDET, bool>> holder)
        {
            var lines = T_INVDETs.Where(holder).Where(d => d.ItmNo == itmNo && d.StoreNo == storeNo && d.T_INVHED.IfDel == 0);
            double Sum(int invTyp) => Math.Abs(lines.Where(d => d.T_INVHED.InvTyp == invTyp).Sum(d => d.RealQty) ?? 0);
            return Sum(17) - Sum(20) - Sum(1) + Sum(3);
        }

        /// <summary>True when the representative holds at least qty of the item from the store, counting curQty (what the document being edited already returned) as held.</summary>
        public bool StockStoreMndReturn(string itmNo, int mndNo, double qty, int storeNo, double curQty)
        {
            return Held(itmNo, storeNo, d => d.T_INVHED.MndNo == mndNo) + curQty >= qty;
        }

        /// <summary>The same for a customer or supplier account.</summary>
        public bool StockStoreCustReturn(string itmNo, string custNo, double qty, int storeNo, double curQty)
        {
            return Held(itmNo, storeNo, d => d.T_INVHED.CusVenNo == custNo) + curQty >= qty;
        }

        /// <summary>The representative holds qty of the item, counting curQty (what the invoice being edited already took) as held.</summary>
        public bool StockStoreMndInvSal(string itmNo, int mndNo, double qty, int storeNo, double curQty)
        {
            return StockStoreMndReturn(itmNo, mndNo, qty, storeNo, curQty);
        }

        /// <summary>The same for a customer or supplier account.</summary>
        public bool StockStoreCustInvSal(string itmNo, string custNo, double qty, int storeNo, double curQty)
        {
            return StockStoreCustReturn(itmNo, custNo, qty, storeNo, curQty);
        }

        /// <summary>The quantity of an item (base units) on a document.</summary>
        public double StockItmQtyInv(int invHedId, string itmNo)
        {
            return Math.Abs(T_INVDETs.Where(d => d.InvId == invHedId && d.ItmNo == itmNo).Sum(d => d.RealQty) ?? 0);
        }

        /// <summary>The items whose number or barcode is itmNo.</summary>
        public IEnumerable<T_Item> FillItem_2(string itmNo)
        {
            return T_Items.Where(i => i.Itm_No == itmNo || i.BarCod1 == itmNo);
        }

        /// <summary>The journal head whose id is gdheadId.</summary>
        public IEnumerable<T_GDHEAD> StockGdHeadid(int gdheadId)
        {
            return T_GDHEADs.Where(g => g.gdhead_ID == gdheadId);
        }

        /// <summary>The receipt voucher paid against the invoice whose id is invHedId, or null.</summary>
        public T_GDHEAD Ck_StockGaidInv(string invHedId)
        {
            int id = int.Parse(invHedId);
            return T_GDHEADs.FirstOrDefault(g => g.gdRcptID == id && id > 0);
        }
    }
}
