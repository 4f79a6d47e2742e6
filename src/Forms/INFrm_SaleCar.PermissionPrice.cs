/*
 * Enforces a user's selling-price permissions on one line of the sale invoice grid FlxInv, and
 * corrects the price cell when it breaks them. The method reads two levels from the permission
 * object: RepInv2 fixes the price the user must sell at, and RepInv4 caps the price. It then looks
 * up the row's item in db.T_Items by item number and picks the reference price that each level
 * names. If the grid price is out of bounds, it optionally shows a message in the UI language and
 * writes an allowed price back into the cell. All work is done through the form's shared fields
 * db, FlxInv, permission, LangArEn and PriceLoc.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
    public partial class INFrm_SaleCar : Form
    {
        /// <summary>
        /// Checks the price cell of grid row _row against the current user's price levels and
        /// rewrites it when it is not allowed. _Sts only decides whether a message box is shown, so
        /// with _Sts false the correction still happens, but silently. Exactly one of three
        /// branches can run: fixed only (RepInv2 &gt; 0, RepInv4 == 0), ceiling only (RepInv2 == 0,
        /// RepInv4 &gt; 0), or both. If both levels are 0, nothing happens. The same is true when
        /// either level is negative, unless the other is 0 and the negative one falls outside its
        /// branch.
        /// </summary>
        private void PermissionPrice(int _row, int _col, bool _Sts)
        {
            // Every later grid read and write goes through v._row, which is set here from the _row
            // argument.
            var v = new sv { dev = this, _row = _row };

            // Any exception below ends the method through the empty catch and leaves the cell as
            // it was at that moment. Such exceptions include a permission string that int.Parse
            // rejects, a price cell that double.Parse cannot read, and a null cell or unit
            // navigation.
            try
            {
                // Fixed-price mode: the line price must equal the reference price chosen by
                // RepInv2.
                if (int.Parse(permission.RepInv2.Trim()) > 0 && int.Parse(permission.RepInv4.Trim()) == 0)
                {
                    // D_Pri stays 0 when no reference price applies. The D_Pri > 0 test then skips
                    // enforcement, so a 0 price never forces the cell.
                    double D_Pri = 0;

                    // Matches the item on the text of the row's item-number cell. If several items
                    // share that number, only the first in the list is used further down.
                    List<RalteRex.DbClasses.linqC.T_Item> Ren = db.T_Items.Where(t => t.Itm_No == FlxInv.GetData(v._row, (int)CInv_Col.GRid_No).ToString()).ToList();
                    // No matching item means there is no reference price, so the cell is left
                    // untouched.
                    if (Ren.Count <= 0) return;

                    // Level 1 takes the unit price of whichever of the item's up to five units
                    // matches the row's unit cell.
                    if (int.Parse(permission.RepInv2.Trim()) == 1)
                    {
                        // A unit slot counts only when it is set and its Arabic or English
                        // description equals the unit text in the grid row. Slot 1 pairs with
                        // T_Unit and UntPri1.
                        if (Ren.FirstOrDefault().Unit1 != null && (Ren.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Ren.FirstOrDefault().T_Unit.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Ren.FirstOrDefault().UntPri1;

                        // Slots are tested in order and each match overwrites D_Pri. If two slots
                        // share a description, the higher-numbered slot's price wins.
                        if (Ren.FirstOrDefault().Unit2 != null && (Ren.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Ren.FirstOrDefault().T_Unit1.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Ren.FirstOrDefault().UntPri2;

                        if (Ren.FirstOrDefault().Unit3 != null && (Ren.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Ren.FirstOrDefault().T_Unit2.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Ren.FirstOrDefault().UntPri3;

                        if (Ren.FirstOrDefault().Unit4 != null && (Ren.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Ren.FirstOrDefault().T_Unit3.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Ren.FirstOrDefault().UntPri4;

                        // If no slot matches the row's unit, D_Pri remains 0 and the check below
                        // is skipped.
                        if (Ren.FirstOrDefault().Unit5 != null && (Ren.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Ren.FirstOrDefault().T_Unit4.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Ren.FirstOrDefault().UntPri5;

                        // string.Concat turns a null cell into an empty string before TEmpty and
                        // double.Parse see it. Any difference from D_Pri, higher or lower, counts
                        // as a breach: with D_Pri = 25, both 24 and 26 trigger it.
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) != D_Pri && D_Pri > 0)
                        {
                            // LangArEn == 0 picks the Arabic text, and any other value picks the
                            // English one.
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر البيع الإفتراضي .. راجع صلاحيات المستخدمين" : "You must sell at default selling .. Check the Users Authorizations", SharedSV.ProdectNam);
                            // This level resets the cell to PriceLoc, the item's price that the item
                            // entry put on the line (column 19), not to the D_Pri it compared
                            // against.
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, PriceLoc);
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 2)
                    {
                        // Level 2 ignores the row's unit and always uses Price1. For example, with
                        // Price1 = 40 and the cell at 35, the cell is set to 40.
                        D_Pri = (double)Ren.FirstOrDefault().Price1;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) != D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر الجملة .. راجع صلاحيات المستخدمين" : "You must sell at wholesale selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 3)
                    {
                        // Level 3 uses Price2 and writes it back in the same way.
                        D_Pri = (double)Ren.FirstOrDefault().Price2;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) != D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر الموزع .. راجع صلاحيات المستخدمين" : "You must sell at the distributor selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 4)
                    {
                        // Level 4 uses Price3.
                        D_Pri = (double)Ren.FirstOrDefault().Price3;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) != D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر المندوب .. راجع صلاحيات المستخدمين" : "You must sell at delegate selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 5)
                    {
                        // Level 5 uses Price4.
                        D_Pri = (double)Ren.FirstOrDefault().Price4;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) != D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر التجزئة .. راجع صلاحيات المستخدمين" : "You must sell at retail selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                    else
                    {
                        // Every level above 5 lands here and uses Price5.
                        D_Pri = (double)Ren.FirstOrDefault().Price5;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) != D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر آخر .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                }
                else if (int.Parse(permission.RepInv2.Trim()) == 0 && int.Parse(permission.RepInv4.Trim()) > 0)
                {
                    // Ceiling mode: the line price may be lower than the reference chosen by
                    // RepInv4, but not higher.
                    double D_Pri = 0;
                    // The lookup is the same as in the fixed branch. Only the first matching item
                    // is used, and an empty result leaves the cell unchanged.
                    List<RalteRex.DbClasses.linqC.T_Item> Renn = db.T_Items.Where(t => t.Itm_No == FlxInv.GetData(v._row, (int)CInv_Col.GRid_No).ToString()).ToList();
                    if (Renn.Count <= 0) return;

                    if (int.Parse(permission.RepInv4.Trim()) == 1)
                    {
                        // Level 1 resolves the ceiling from the unit slot matching the row's unit.
                        // Later slots win, exactly as in the fixed branch.
                        if (Renn.FirstOrDefault().Unit1 != null && (Renn.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Renn.FirstOrDefault().T_Unit.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Renn.FirstOrDefault().UntPri1;

                        if (Renn.FirstOrDefault().Unit2 != null && (Renn.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Renn.FirstOrDefault().T_Unit1.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Renn.FirstOrDefault().UntPri2;

                        if (Renn.FirstOrDefault().Unit3 != null && (Renn.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Renn.FirstOrDefault().T_Unit2.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Renn.FirstOrDefault().UntPri3;

                        if (Renn.FirstOrDefault().Unit4 != null && (Renn.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Renn.FirstOrDefault().T_Unit3.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Renn.FirstOrDefault().UntPri4;

                        if (Renn.FirstOrDefault().Unit5 != null && (Renn.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || Renn.FirstOrDefault().T_Unit4.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            D_Pri = (double)Renn.FirstOrDefault().UntPri5;

                        // Only a price strictly above the ceiling is corrected. With a ceiling of
                        // 30, a cell of 30 or 20 passes and a cell of 31 triggers. A ceiling of 0
                        // (no unit match or unset price) disables the check.
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر البيع الإفتراضي .. راجع صلاحيات المستخدمين" : "You must sell at default selling .. Check the Users Authorizations", SharedSV.ProdectNam);
                            // As in the fixed branch, level 1 resets to PriceLoc (column 19)
                            // rather than to the ceiling just tested.
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, PriceLoc);
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 2)
                    {
                        // Level 2 caps at Price1 and, if exceeded, lowers the cell to exactly
                        // Price1.
                        D_Pri = (double)Renn.FirstOrDefault().Price1;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر الجملة .. راجع صلاحيات المستخدمين" : "You must sell at wholesale selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 3)
                    {
                        // Level 3 caps at Price2.
                        D_Pri = (double)Renn.FirstOrDefault().Price2;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر الموزع .. راجع صلاحيات المستخدمين" : "You must sell at the distributor selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 4)
                    {
                        // Level 4 caps at Price3.
                        D_Pri = (double)Renn.FirstOrDefault().Price3;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر المندوب .. راجع صلاحيات المستخدمين" : "You must sell at delegate selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 5)
                    {
                        // Level 5 caps at Price4.
                        D_Pri = (double)Renn.FirstOrDefault().Price4;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر التجزئة .. راجع صلاحيات المستخدمين" : "You must sell at retail selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                    else
                    {
                        // Levels above 5 cap at Price5.
                        D_Pri = (double)Renn.FirstOrDefault().Price5;
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > D_Pri && D_Pri > 0)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر آخر .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, D_Pri);
                        }
                    }
                }
                else if (int.Parse(permission.RepInv2.Trim()) > 0 && int.Parse(permission.RepInv4.Trim()) > 0)
                {
                    // Both levels set: Z_Pri holds the reference from RepInv2 and T_Pri the one
                    // from RepInv4. The two values are combined into a range below.
                    double Z_Pri = 0;
                    double T_Pri = 0;

                    // One item lookup serves both prices, so Z_Pri and T_Pri always come from the
                    // same item record.
                    List<RalteRex.DbClasses.linqC.T_Item> REDD = db.T_Items.Where(t => t.Itm_No == FlxInv.GetData(v._row, (int)CInv_Col.GRid_No).ToString()).ToList();
                    if (REDD.Count <= 0) return;

                    // Z_Pri is chosen by RepInv2 with the same level mapping as the fixed branch:
                    // unit price for 1, and Price1 to Price5 for 2 to 6+.
                    if (int.Parse(permission.RepInv2.Trim()) == 1)
                    {
                        if (REDD.FirstOrDefault().Unit1 != null && (REDD.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            Z_Pri = (double)REDD.FirstOrDefault().UntPri1;

                        if (REDD.FirstOrDefault().Unit2 != null && (REDD.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit1.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            Z_Pri = (double)REDD.FirstOrDefault().UntPri2;

                        if (REDD.FirstOrDefault().Unit3 != null && (REDD.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit2.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            Z_Pri = (double)REDD.FirstOrDefault().UntPri3;

                        if (REDD.FirstOrDefault().Unit4 != null && (REDD.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit3.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            Z_Pri = (double)REDD.FirstOrDefault().UntPri4;

                        if (REDD.FirstOrDefault().Unit5 != null && (REDD.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit4.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            Z_Pri = (double)REDD.FirstOrDefault().UntPri5;
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 2)
                    {
                        // Level 2 gives Price1 as Z_Pri.
                        Z_Pri = (double)REDD.FirstOrDefault().Price1;
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 3)
                    {
                        Z_Pri = (double)REDD.FirstOrDefault().Price2;
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 4)
                    {
                        Z_Pri = (double)REDD.FirstOrDefault().Price3;
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 5)
                    {
                        Z_Pri = (double)REDD.FirstOrDefault().Price4;
                    }
                    else
                    {
                        // RepInv2 above 5 gives Price5.
                        Z_Pri = (double)REDD.FirstOrDefault().Price5;
                    }


                    // T_Pri is chosen by RepInv4 in the same way. Both levels can even point at
                    // the same price.
                    if (int.Parse(permission.RepInv4.Trim()) == 1)
                    {
                        if (REDD.FirstOrDefault().Unit1 != null && (REDD.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            T_Pri = (double)REDD.FirstOrDefault().UntPri1;

                        if (REDD.FirstOrDefault().Unit2 != null && (REDD.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit1.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            T_Pri = (double)REDD.FirstOrDefault().UntPri2;

                        if (REDD.FirstOrDefault().Unit3 != null && (REDD.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit2.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            T_Pri = (double)REDD.FirstOrDefault().UntPri3;

                        if (REDD.FirstOrDefault().Unit4 != null && (REDD.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit3.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            T_Pri = (double)REDD.FirstOrDefault().UntPri4;

                        if (REDD.FirstOrDefault().Unit5 != null && (REDD.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString() || REDD.FirstOrDefault().T_Unit4.Eng_Des == FlxInv.GetData(v._row, (int)CInv_Col.GRid_Nnt).ToString()))
                            T_Pri = (double)REDD.FirstOrDefault().UntPri5;
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 2)
                    {
                        // Level 2 gives Price1 as T_Pri.
                        T_Pri = (double)REDD.FirstOrDefault().Price1;
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 3)
                    {
                        T_Pri = (double)REDD.FirstOrDefault().Price2;
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 4)
                    {
                        T_Pri = (double)REDD.FirstOrDefault().Price3;
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 5)
                    {
                        T_Pri = (double)REDD.FirstOrDefault().Price4;
                    }
                    else
                    {
                        // RepInv4 above 5 gives Price5.
                        T_Pri = (double)REDD.FirstOrDefault().Price5;
                    }

                    // When both prices are positive they bound an allowed range. The smaller price
                    // is the floor, the larger is the ceiling, and they can be in either order.
                    if (Z_Pri > 0 && T_Pri > 0)
                    {
                        // Normal order: Z_Pri is the floor and T_Pri the ceiling.
                        if (Z_Pri < T_Pri)
                        {
                            // With Z_Pri = 10 and T_Pri = 15, any cell from 10 to 15 passes. A
                            // cell of 9 or 17 is reset.
                            if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) < Z_Pri || double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > T_Pri)
                            {
                                // The Arabic message embeds both limits, while the English text is
                                // generic.
                                if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + Z_Pri + " وعدم تجاوز السعر " + T_Pri + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                // Any breach, whether below or above the range, resets the cell to
                                // Z_Pri, the floor in this order.
                                FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, Z_Pri);
                            }
                        }
                        else if (Z_Pri > T_Pri)
                        {
                            // Reversed order: T_Pri is now the floor and Z_Pri the ceiling. With
                            // Z_Pri = 15 and T_Pri = 10, a cell of 8 or 16 breaks the range.
                            if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > Z_Pri || double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) < T_Pri)
                            {
                                if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + T_Pri + " وعدم تجاوز السعر " + Z_Pri + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                // Here too the reset goes to Z_Pri, which in this order is the
                                // upper bound.
                                FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, Z_Pri);
                            }
                        }
                        else
                        {
                            // Equal limits collapse the range to one price, so only an exact match
                            // passes.
                            if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) != Z_Pri)
                            {
                                if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + Z_Pri + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, Z_Pri);
                            }
                        }
                    }
                    else if (Z_Pri > 0 && T_Pri <= 0)
                    {
                        // Only the fixed reference is usable, so the line must equal Z_Pri
                        // exactly, as in fixed-price mode.
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) != Z_Pri)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + Z_Pri + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, Z_Pri);
                        }
                    }
                    else if (Z_Pri <= 0 && T_Pri > 0)
                    {
                        // Only the ceiling is usable, so just prices above T_Pri are corrected.
                        // For example, with T_Pri = 12 a cell of 14 becomes 12. If neither price
                        // is positive, no rule is applied.
                        if (double.Parse(SharedSV.TString.TEmpty(string.Concat(FlxInv.GetData(v._row, (int)CInv_Col.GRid_Pri)))) > T_Pri)
                        {
                            if (_Sts) MessageBox.Show(LangArEn == 0 ? " يجب عدم تجاوز السعر " + T_Pri + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            // The cell is lowered to the ceiling itself, not to Z_Pri, which is
                            // not positive here.
                            FlxInv.SetData(v._row, (int)CInv_Col.GRid_Pri, T_Pri);
                        }
                    }
                }
            }
            catch { }
        }
    }
}
