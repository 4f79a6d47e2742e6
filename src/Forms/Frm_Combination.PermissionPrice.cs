/*
 * Checks the price typed into one row of the FlxInv grid against the selling-price levels that the
 * user's permission record allows, and writes a permitted price back into the cell when the typed
 * one breaks the rule. Two permission values choose the mode. With only the first set, the price
 * must equal one level; with only the second set, it must not exceed one level; with both set, it
 * must lie between the two levels. Each mode looks up the row's item by the code in column 1, and
 * for level 1 it also matches the unit text in column 3. Any other combination of the two values
 * checks nothing but still reaches GetInvTot, which recomputes the totals after the cell is
 * corrected.
 */
using C1.Win.C1FlexGrid;
using RalteRex.DbClasses.linqC;

using RalteRex.DbClasses;
using RalteRex.Properties;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Font = System.Drawing.Font;

namespace RalteRex.Forms
{
    public partial class Frm_Combination : Form
    {

        /// <summary>
        /// _row and _col address the grid cell holding the price. _Sts only decides whether the
        /// warning box appears; the cell is reset either way, so a caller can pass false to correct
        /// the price silently.
        /// </summary>
        private void PermissionPrice(int _row , int _col , bool _Sts)
        {
            // Every failure lands in the empty catch, leaving the cell as typed and skipping
            // GetInvTot. Failures include a permission value that is not a whole number, a cell
            // that does not parse as a number, a null price read through .Value and a null item
            // code.
            try
            {
                // RepInv2 names the level the price must equal, or one end of the range when
                // RepInv4 is also set. RepInv4 names the ceiling, or the other end. In both, 1
                // means the price of the row's unit, 2 to 5 mean Price1 to Price4, and any higher
                // number falls through to Price5.
                int _PriceSts = int.Parse(permission.RepInv2.Trim());
                int _PriceSts2 = int.Parse(permission.RepInv4.Trim());
                // Both prices start at 0. A level that yields 0 disables its check, because every
                // comparison below requires the level price to be above 0. A level yields 0 when
                // no unit matches at level 1 or when the stored price is zero.
                double _Price = 0, _Price2 = 0;
                // The data context is created for each call and disposed at the end of the using
                // block; only the item query runs against it.
                using (var fmDB = new DBMSDataContext(global::RalteRex.Properties.Settings.Default.RalsalinConnectionString3))
                {
                    List<T_Item> Item;

                    // Fixed mode: the typed price must match the chosen level exactly. Doubles are
                    // compared with !=, so a typed 9.99 against a level price of 10 triggers the
                    // reset.
                    if (_PriceSts > 0 && _PriceSts2 == 0)
                    {
                        _Price = 0;
                        // The item code in column 1 is compared as text with Itm_No. Only the
                        // first returned row is used below, read through repeated FirstOrDefault
                        // calls.
                        Item = (from t in fmDB.T_Items where t.Itm_No == FlxInv.GetData(_row, 1).ToString() select t).ToList();
                        // An unknown item code ends the call here, before GetInvTot, and leaves
                        // the cell untouched.
                        if (!(Item.Count > 0)) return;

                        // Level 1 checks each of the five unit slots in turn. A slot counts when
                        // its unit is set and that unit's Arb_Des equals the unit text in column
                        // 3. A later match overwrites an earlier one: if Unit2 and Unit4 both
                        // carry the row's unit text, UntPri4 wins.
                        if (_PriceSts == 1)
                        {
                            if (Item.FirstOrDefault().Unit1 != null && Item.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri1.Value;
                            if (Item.FirstOrDefault().Unit2 != null && Item.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri2.Value;
                            if (Item.FirstOrDefault().Unit3 != null && Item.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri3.Value;
                            if (Item.FirstOrDefault().Unit4 != null && Item.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri4.Value;
                            if (Item.FirstOrDefault().Unit5 != null && Item.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri5.Value;
                            // The cell content is turned into text and passed through
                            // SharedSV.TString.TEmpty before parsing. The check fires only when a
                            // level-1 price was found (above 0) and the typed value differs from
                            // it.
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) != _Price && _Price > 0)
                            {
                                // LangArEn chooses the text, with 0 selecting Arabic. The box is
                                // modal, so the reset on the next line runs only after it is
                                // dismissed.
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر البيع الإفتراضي .. راجع صلاحيات المستخدمين" : "You must sell at default selling .. Check the Users Authorizations", SharedSV.ProdectNam);
                                // Level 1 restores PriceLoc, the item's price that the item entry put
                                // on the line (column 19), instead of the looked-up unit price.
                                // The other levels restore the level price itself.
                                FlxInv.SetData(_row, _col, PriceLoc);

                            }
                        }
                        else if (_PriceSts == 2)
                        {
                            // Levels 2 to 5 each read one stored price per item, and .Value throws
                            // when that price is null. For example, RepInv2 = 3 with Price2 = 12.5
                            // and a typed 13 sets the cell back to 12.5.
                            _Price = Item.FirstOrDefault().Price1.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) != _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر الجملة .. راجع صلاحيات المستخدمين" : "You must sell at wholesale selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else if (_PriceSts == 3)
                        {
                            _Price = Item.FirstOrDefault().Price2.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) != _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر الموزع .. راجع صلاحيات المستخدمين" : "You must sell at the distributor selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else if (_PriceSts == 4)
                        {
                            _Price = Item.FirstOrDefault().Price3.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) != _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر المندوب .. راجع صلاحيات المستخدمين" : "You must sell at delegate selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else if (_PriceSts == 5)
                        {
                            _Price = Item.FirstOrDefault().Price4.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) != _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر التجزئة .. راجع صلاحيات المستخدمين" : "You must sell at retail selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else
                        {
                            // Any RepInv2 of 6 or more lands here and uses Price5.
                            _Price = Item.FirstOrDefault().Price5.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) != _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر آخر .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                    }
                    else if (_PriceSts == 0 && _PriceSts2 > 0)
                    {
                        // Ceiling mode rejects only prices above the chosen level, so any lower
                        // price, including 0, passes. For example, with Price2 = 8 at level 3, a
                        // typed 9 becomes 8 while a typed 5 stays.
                        _Price = 0;
                        Item = (from t in fmDB.T_Items where t.Itm_No == FlxInv.GetData(_row, 1).ToString() select t).ToList();
                        if (!(Item.Count > 0)) return;

                        if (_PriceSts2 == 1)
                        {
                            // Unit matching works as in fixed mode but is driven by RepInv4. If no
                            // unit matches, _Price stays 0 and the ceiling is skipped.
                            if (Item.FirstOrDefault().Unit1 != null && Item.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri1.Value;
                            if (Item.FirstOrDefault().Unit2 != null && Item.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri2.Value;
                            if (Item.FirstOrDefault().Unit3 != null && Item.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri3.Value;
                            if (Item.FirstOrDefault().Unit4 != null && Item.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri4.Value;
                            if (Item.FirstOrDefault().Unit5 != null && Item.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri5.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر البيع الإفتراضي .. راجع صلاحيات المستخدمين" : "You must sell at default selling .. Check the Users Authorizations", SharedSV.ProdectNam);
                                // As in the fixed mode, level 1 restores PriceLoc (column 19), not
                                // the unit price it compared against.
                                FlxInv.SetData(_row, _col, PriceLoc);

                            }
                        }
                        else if (_PriceSts2 == 2)
                        {
                            // Levels 2 to 5 read the same price columns as in fixed mode; only the
                            // comparison changes from != to >.
                            _Price = Item.FirstOrDefault().Price1.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر الجملة .. راجع صلاحيات المستخدمين" : "You must sell at wholesale selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else if (_PriceSts2 == 3)
                        {
                            _Price = Item.FirstOrDefault().Price2.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر الموزع .. راجع صلاحيات المستخدمين" : "You must sell at the distributor selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else if (_PriceSts2 == 4)
                        {
                            _Price = Item.FirstOrDefault().Price3.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر المندوب .. راجع صلاحيات المستخدمين" : "You must sell at delegate selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else if (_PriceSts2 == 5)
                        {
                            _Price = Item.FirstOrDefault().Price4.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر التجزئة .. راجع صلاحيات المستخدمين" : "You must sell at retail selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else
                        {
                            // A RepInv4 of 6 or more uses Price5 as the ceiling.
                            _Price = Item.FirstOrDefault().Price5.Value;
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price && _Price > 0)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر آخر .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                    }
                    else if (_PriceSts > 0 && _PriceSts2 > 0)
                    {
                        // Range mode takes _Price from the RepInv2 level and _Price2 from the
                        // RepInv4 level, both from the same item row. The two are compared only
                        // after both are resolved.
                        _Price = 0;
                        _Price2 = 0;
                        Item = (from t in fmDB.T_Items where t.Itm_No == FlxInv.GetData(_row, 1).ToString() select t).ToList();
                        if (!(Item.Count > 0)) return;

                        // _Price uses the fixed-mode level mapping but shows no message yet. A
                        // level-1 miss leaves _Price at 0, which sends control to the later
                        // branches that treat it as unset.
                        if (_PriceSts == 1)
                        {
                            if (Item.FirstOrDefault().Unit1 != null && Item.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri1.Value;
                            if (Item.FirstOrDefault().Unit2 != null && Item.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri2.Value;
                            if (Item.FirstOrDefault().Unit3 != null && Item.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri3.Value;
                            if (Item.FirstOrDefault().Unit4 != null && Item.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri4.Value;
                            if (Item.FirstOrDefault().Unit5 != null && Item.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price = Item.FirstOrDefault().UntPri5.Value;
                        }
                        else if (_PriceSts == 2)
                        {
                            _Price = Item.FirstOrDefault().Price1.Value;
                        }
                        else if (_PriceSts == 3)
                        {
                            _Price = Item.FirstOrDefault().Price2.Value;
                        }
                        else if (_PriceSts == 4)
                        {
                            _Price = Item.FirstOrDefault().Price3.Value;
                        }
                        else if (_PriceSts == 5)
                        {
                            _Price = Item.FirstOrDefault().Price4.Value;
                        }
                        else
                        {
                            _Price = Item.FirstOrDefault().Price5.Value;
                        }
                        // _Price2 uses the same mapping, driven by RepInv4. If both permission
                        // values name the same level, both variables hold the same price.
                        if (_PriceSts2 == 1)
                        {
                            if (Item.FirstOrDefault().Unit1 != null && Item.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price2 = Item.FirstOrDefault().UntPri1.Value;
                            if (Item.FirstOrDefault().Unit2 != null && Item.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price2 = Item.FirstOrDefault().UntPri2.Value;
                            if (Item.FirstOrDefault().Unit3 != null && Item.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price2 = Item.FirstOrDefault().UntPri3.Value;
                            if (Item.FirstOrDefault().Unit4 != null && Item.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price2 = Item.FirstOrDefault().UntPri4.Value;
                            if (Item.FirstOrDefault().Unit5 != null && Item.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(_row, 3).ToString()) _Price2 = Item.FirstOrDefault().UntPri5.Value;
                        }
                        else if (_PriceSts2 == 2)
                        {
                            _Price2 = Item.FirstOrDefault().Price1.Value;
                        }
                        else if (_PriceSts2 == 3)
                        {
                            _Price2 = Item.FirstOrDefault().Price2.Value;
                        }
                        else if (_PriceSts2 == 4)
                        {
                            _Price2 = Item.FirstOrDefault().Price3.Value;
                        }
                        else if (_PriceSts2 == 5)
                        {
                            _Price2 = Item.FirstOrDefault().Price4.Value;
                        }
                        else
                        {
                            _Price2 = Item.FirstOrDefault().Price5.Value;
                        }

                        // The code does not assume which end is lower: the range runs from the
                        // smaller to the larger of the two prices.
                        if (_Price > 0 && _Price2 > 0)
                        {
                            // Example: _Price is 10 (Price1, level 2) and _Price2 is 15 (Price4,
                            // level 5). A typed 12 passes, while a typed 9 or 16 is reset.
                            if (_Price < _Price2)
                            {
                                if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) < _Price || double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price2)
                                {
                                    if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + _Price.ToString() + " وعدم تجاوز السعر " + _Price2.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                    // An out-of-range price is replaced by _Price, the RepInv2
                                    // level, whichever side it fell on. In the example above, a
                                    // typed 16 becomes 10.
                                    FlxInv.SetData(_row, _col, _Price);

                                }
                            }
                            else if (_Price > _Price2)
                            {
                                // Example with the ends swapped: _Price 15 and _Price2 10 accept
                                // 10 to 15 inclusive. A typed 8 or 20 becomes 15, again the
                                // RepInv2 price.
                                if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price || double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) < _Price2)
                                {
                                    if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + _Price2.ToString() + " وعدم تجاوز السعر " + _Price.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                    FlxInv.SetData(_row, _col, _Price);

                                }
                            }
                            else if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) != _Price)
                            {
                                // This is reached when both levels give the same price. The range
                                // shrinks to one value, and the typed price must equal it exactly.
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + _Price.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else if (_Price > 0 && _Price2 <= 0)
                        {
                            // Only the RepInv2 level gave a price, so the rule falls back to an
                            // exact match against it, as in fixed mode.
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) != _Price)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + _Price.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price);

                            }
                        }
                        else if (_Price <= 0 && _Price2 > 0)
                        {
                            // Only the RepInv4 level gave a price, so it acts as a ceiling and the
                            // cell is reset to it. If neither level gave a price, nothing is
                            // checked.
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, _col) + "")) > _Price2)
                            {
                                if (_Sts) System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? " يجب عدم تجاوز السعر " + _Price2.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                FlxInv.SetData(_row, _col, _Price2);
                            }
                        }
                    }
                    // This runs after every mode, whether the price passed or was reset, and also
                    // when no mode applied. It is skipped only by the early returns for an unknown
                    // item and by exceptions.
                    GetInvTot();

                }
            }
            catch
            {

            }

        }
    }
}
