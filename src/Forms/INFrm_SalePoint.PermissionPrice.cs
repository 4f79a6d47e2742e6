/*
 * Enforces per-user selling-price rules on one row of the invoice grid FlxInv. Two permission
 * settings, RepInv2 and RepInv4, are parsed as integers and pick the mode. RepInv2 alone demands
 * an exact price, RepInv4 alone sets a ceiling, and both together set a range between two prices.
 * The value of each setting picks the item price that applies: 1 uses the unit price matching the
 * row's unit text, 2 to 5 use Price1 to Price4, and any other positive value uses Price5. The item
 * is looked up in db.T_Items by the item number in column 1, and the price in column 8 is compared
 * with the chosen price. On a breach, column 8 is rewritten and, when _Sts is true, a message is
 * shown in the language chosen by LangArEn.
 */
using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Drawing.Printing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using FastReport;
using RalteRex.SharedV;
using RalteRex.DbClasses.linqC;

namespace RalteRex.Forms
{
    public partial class INFrm_SalePoint : Form
    {
        /// <summary>
        /// Checks column 8 of grid row _row against the user's price permissions and rewrites it on
        /// a breach. _Sts true also shows a message box, while false corrects silently. If both
        /// settings are zero, or either is negative, no branch matches and nothing changes. For
        /// example, RepInv2 "0" with RepInv4 "-1" fails all three conditions below.
        /// </summary>
        private void PermissionPrice(int _row, int _col, bool _Sts)
        {
            // The empty catch swallows every exception, so the check ends with column 8 as it was.
            // This covers a permission string int.Parse rejects, a null cell in column 1 or 3, a
            // null price read through .Value, and column 8 text that double.Parse rejects.
            try
            {
                // fin_price holds the reference price for the chosen mode. Each branch sets it to
                // 0 first, so a unit that matches nothing leaves 0, and the "> 0" guards then
                // treat it as no rule.
                double fin_price;


                // Case one, exact price: RepInv2 is positive and RepInv4 is zero. The settings are
                // re-parsed at every test, so a non-numeric string throws at the first test and
                // reaches the catch.
                if (int.Parse(permission.RepInv2.Trim()) > 0 && int.Parse(permission.RepInv4.Trim()) == 0)
                {
                    fin_price = 0;
                    // Finds items whose Itm_No equals the text in column 1. Only the first result
                    // is read afterwards, so further matches have no effect.
                    List<T_Item> _res = db.T_Items.Where(t => t.Itm_No == FlxInv.GetData(_row, 1).ToString()).ToList();
                    // An unknown item number ends the check and leaves column 8 untouched.
                    if (_res.Count <= 0)
                    {
                        return;
                    }

                    // Mode 1 picks the price by unit. Each of five unit slots is tested in order,
                    // and a slot counts when it is set and its related unit's Arb_Des equals the
                    // text in column 3. A later matching slot overwrites an earlier one; if slots
                    // 2 and 4 share a description, UntPri4 wins.
                    if (int.Parse(permission.RepInv2.Trim()) == 1)
                    {
                        // Slot n pairs Unit n with its related unit (T_Unit for slot 1, then
                        // T_Unit1 to T_Unit4) and its price UntPri n. A set slot whose related
                        // unit is null throws and ends in the catch.
                        if (_res.FirstOrDefault().Unit1 != null && _res.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri1.Value;
                        }
                        if (_res.FirstOrDefault().Unit2 != null && _res.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri2.Value;
                        }
                        if (_res.FirstOrDefault().Unit3 != null && _res.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri3.Value;
                        }
                        if (_res.FirstOrDefault().Unit4 != null && _res.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri4.Value;
                        }
                        if (_res.FirstOrDefault().Unit5 != null && _res.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri5.Value;
                        }

                        // With ChkPriceInTax set, the stored unit price is divided by 1.15 before
                        // it is compared with the price in column 8. The comparison is therefore
                        // made against the price without that factor.
                        if (ChkPriceInTax.Value)
                        {
                            // Both sides are rounded to 2 places before the exact != test, so
                            // floating-point noise does not fail the check.
                            double enteredPrice = Math.Round(double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")), 2);
                            // Example: unit price 115 gives 115 / 1.15, which rounds to 100.00. An
                            // entered 100 then passes, while an entered 115 is reset.
                            double priceBeforeTax = Math.Round((fin_price) / 1.15, 2);
                            // The guard is on the rounded divided price. If no unit matched, or
                            // the unit price is so small it rounds to 0.00 after division, the
                            // rule is skipped.
                            if (enteredPrice != priceBeforeTax && priceBeforeTax > 0)
                            {
                                // _Sts only decides whether the user is told; the reset below runs
                                // either way.
                                if (_Sts)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر البيع الإفتراضي .. راجع صلاحيات المستخدمين" : "You must sell at default selling .. Check the Users Authorizations", SharedSV.ProdectNam);
                                }
                                // In unit-price mode the cell is reset to the form's PriceLoc
                                // value, not to fin_price or the divided figure.
                                FlxInv.SetData(_row, 8, PriceLoc);
                            }
                        }
                        else
                        {
                            // Without ChkPriceInTax the entered price must equal the unit price
                            // exactly. For example, with a unit price of 50, an entered 49.5 fails
                            // and the cell is reset to PriceLoc.
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) != fin_price && fin_price > 0)
                            {
                                if (_Sts)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر البيع الإفتراضي .. راجع صلاحيات المستخدمين" : "You must sell at default selling .. Check the Users Authorizations", SharedSV.ProdectNam);
                                }
                                FlxInv.SetData(_row, 8, PriceLoc);
                            }
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 2)
                    {
                        // Modes 2 to 5 map to Price1 to Price4. A null price throws on .Value and
                        // ends the check through the catch. No tax adjustment applies here, even
                        // with ChkPriceInTax set.
                        fin_price = _res.FirstOrDefault().Price1.Value;
                        // Exact match again: with Price1 = 20, an entered 19.99 and an entered
                        // 20.01 are both rewritten to 20. A Price1 of 0 disables the rule.
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) != fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر الجملة .. راجع صلاحيات المستخدمين" : "You must sell at wholesale selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            // Unlike mode 1, the breach writes the reference price itself into
                            // column 8.
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 3)
                    {
                        // Mode 3 uses Price2 with the same exact-match rule and reset.
                        fin_price = _res.FirstOrDefault().Price2.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) != fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر الموزع .. راجع صلاحيات المستخدمين" : "You must sell at the distributor selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 4)
                    {
                        // Mode 4 uses Price3 with the same exact-match rule and reset.
                        fin_price = _res.FirstOrDefault().Price3.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) != fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر المندوب .. راجع صلاحيات المستخدمين" : "You must sell at delegate selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 5)
                    {
                        // Mode 5 uses Price4 with the same exact-match rule and reset.
                        fin_price = _res.FirstOrDefault().Price4.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) != fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر التجزئة .. راجع صلاحيات المستخدمين" : "You must sell at retail selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else
                    {
                        // Any RepInv2 value above 5, such as 6 or 99, lands here and uses Price5.
                        fin_price = _res.FirstOrDefault().Price5.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) != fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر آخر .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                }
                else if (int.Parse(permission.RepInv2.Trim()) == 0 && int.Parse(permission.RepInv4.Trim()) > 0)
                {
                    // Case two, ceiling only: RepInv2 is zero and RepInv4 is positive. RepInv4
                    // picks the price with the same value mapping, and the entered price may be at
                    // or below it but not above.
                    fin_price = 0;
                    // Same lookup on column 1 as in case one; no match returns without change.
                    List<T_Item> _res = db.T_Items.Where(t => t.Itm_No == FlxInv.GetData(_row, 1).ToString()).ToList();
                    if (_res.Count <= 0)
                    {
                        return;
                    }

                    // Mode 1 picks the unit price by matching column 3 exactly as in case one,
                    // with the last matching slot winning.
                    if (int.Parse(permission.RepInv4.Trim()) == 1)
                    {
                        if (_res.FirstOrDefault().Unit1 != null && _res.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri1.Value;
                        }
                        if (_res.FirstOrDefault().Unit2 != null && _res.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri2.Value;
                        }
                        if (_res.FirstOrDefault().Unit3 != null && _res.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri3.Value;
                        }
                        if (_res.FirstOrDefault().Unit4 != null && _res.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri4.Value;
                        }
                        if (_res.FirstOrDefault().Unit5 != null && _res.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri5.Value;
                        }

                        // Strictly greater: a price equal to the ceiling passes. With ChkPriceInTax
                        // set, the ceiling is the unit price divided by 1.15, rounded to 2 places.
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > (ChkPriceInTax.Value ? Math.Round(fin_price / 1.15, 2) : fin_price) && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر البيع الإفتراضي .. راجع صلاحيات المستخدمين" : "You must sell at default selling .. Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            // A price above the unit-based ceiling is reset to PriceLoc, as in
                            // case one's unit mode.
                            FlxInv.SetData(_row, 8, PriceLoc);
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 2)
                    {
                        // Ceilings from Price1 to Price5 carry no tax adjustment. For example,
                        // Price1 = 20 lets 15 and 20 stand but rewrites 20.5 to 20.
                        fin_price = _res.FirstOrDefault().Price1.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر الجملة .. راجع صلاحيات المستخدمين" : "You must sell at wholesale selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            // On a breach the cell takes the ceiling itself.
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 3)
                    {
                        fin_price = _res.FirstOrDefault().Price2.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر الموزع .. راجع صلاحيات المستخدمين" : "You must sell at the distributor selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 4)
                    {
                        fin_price = _res.FirstOrDefault().Price3.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر المندوب .. راجع صلاحيات المستخدمين" : "You must sell at delegate selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 5)
                    {
                        fin_price = _res.FirstOrDefault().Price4.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر التجزئة .. راجع صلاحيات المستخدمين" : "You must sell at retail selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else
                    {
                        // RepInv4 values above 5 use Price5 as the ceiling.
                        fin_price = _res.FirstOrDefault().Price5.Value;
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > fin_price && fin_price > 0)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر لا يتجاوز سعر آخر .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                }
                else if (int.Parse(permission.RepInv2.Trim()) > 0 && int.Parse(permission.RepInv4.Trim()) > 0)
                {
                    // Case three, both settings positive: RepInv2 yields fin_price and RepInv4
                    // yields fin_priceP, using the same value mapping as above. Column 8 is then
                    // checked against both prices without any tax adjustment.
                    fin_price = 0;
                    // fin_priceP starts at 0 so that an unmatched unit in mode 1 reads as no
                    // second price.
                    double fin_priceP = 0;
                    List<T_Item> _res = db.T_Items.Where(t => t.Itm_No == FlxInv.GetData(_row, 1).ToString()).ToList();
                    if (_res.Count <= 0)
                    {
                        return;
                    }

                    // Same unit-slot matching as above, where the last match wins and no match
                    // leaves 0.
                    if (int.Parse(permission.RepInv2.Trim()) == 1)
                    {
                        if (_res.FirstOrDefault().Unit1 != null && _res.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri1.Value;
                        }
                        if (_res.FirstOrDefault().Unit2 != null && _res.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri2.Value;
                        }
                        if (_res.FirstOrDefault().Unit3 != null && _res.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri3.Value;
                        }
                        if (_res.FirstOrDefault().Unit4 != null && _res.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri4.Value;
                        }
                        if (_res.FirstOrDefault().Unit5 != null && _res.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_price = _res.FirstOrDefault().UntPri5.Value;
                        }
                    }
                    else if (int.Parse(permission.RepInv2.Trim()) == 2) fin_price = _res.FirstOrDefault().Price1.Value;
                    else if (int.Parse(permission.RepInv2.Trim()) == 3) fin_price = _res.FirstOrDefault().Price2.Value;
                    else if (int.Parse(permission.RepInv2.Trim()) == 4) fin_price = _res.FirstOrDefault().Price3.Value;
                    else if (int.Parse(permission.RepInv2.Trim()) == 5) fin_price = _res.FirstOrDefault().Price4.Value;
                    else fin_price = _res.FirstOrDefault().Price5.Value;


                    // fin_priceP is found the same way from RepInv4. Both settings may name the
                    // same price; for example, both 2 gives two equal prices and so an exact-match
                    // rule.
                    if (int.Parse(permission.RepInv4.Trim()) == 1)
                    {
                        if (_res.FirstOrDefault().Unit1 != null && _res.FirstOrDefault().T_Unit.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_priceP = _res.FirstOrDefault().UntPri1.Value;
                        }
                        if (_res.FirstOrDefault().Unit2 != null && _res.FirstOrDefault().T_Unit1.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_priceP = _res.FirstOrDefault().UntPri2.Value;
                        }
                        if (_res.FirstOrDefault().Unit3 != null && _res.FirstOrDefault().T_Unit2.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_priceP = _res.FirstOrDefault().UntPri3.Value;
                        }
                        if (_res.FirstOrDefault().Unit4 != null && _res.FirstOrDefault().T_Unit3.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_priceP = _res.FirstOrDefault().UntPri4.Value;
                        }
                        if (_res.FirstOrDefault().Unit5 != null && _res.FirstOrDefault().T_Unit4.Arb_Des == FlxInv.GetData(_row, 3).ToString())
                        {
                            fin_priceP = _res.FirstOrDefault().UntPri5.Value;
                        }
                    }
                    else if (int.Parse(permission.RepInv4.Trim()) == 2) fin_priceP = _res.FirstOrDefault().Price1.Value;
                    else if (int.Parse(permission.RepInv4.Trim()) == 3) fin_priceP = _res.FirstOrDefault().Price2.Value;
                    else if (int.Parse(permission.RepInv4.Trim()) == 4) fin_priceP = _res.FirstOrDefault().Price3.Value;
                    else if (int.Parse(permission.RepInv4.Trim()) == 5) fin_priceP = _res.FirstOrDefault().Price4.Value;
                    else fin_priceP = _res.FirstOrDefault().Price5.Value;

                    // When both prices are positive, the entered price must lie in the closed
                    // range between them, whichever is smaller. In all three sub-cases a breach is
                    // reset to fin_price.
                    if (fin_price > 0 && fin_priceP > 0)
                    {
                        // Example with fin_price 10 and fin_priceP 12: entered 10, 11 or 12 pass,
                        // while 9 or 13 are reset to 10, the lower end.
                        if (fin_price < fin_priceP)
                        {
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) < fin_price || double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > fin_priceP)
                            {
                                if (_Sts)
                                {
                                    // Only the LangArEn == 0 text includes the two prices; the
                                    // other text is fixed.
                                    MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + fin_price.ToString() + " وعدم تجاوز السعر " + fin_priceP.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                }
                                FlxInv.SetData(_row, 8, fin_price);
                            }
                        }
                        else if (fin_price > fin_priceP)
                        {
                            // Reversed order, for example fin_price 12 and fin_priceP 10: the
                            // range is 10 to 12. A breach such as 9 or 13 is reset to 12, the
                            // upper end.
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > fin_price || double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) < fin_priceP)
                            {
                                if (_Sts)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + fin_priceP.ToString() + " وعدم تجاوز السعر " + fin_price.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                }
                                FlxInv.SetData(_row, 8, fin_price);
                            }
                        }
                        else
                        {
                            // Equal prices leave a single allowed value.
                            if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) != fin_price)
                            {
                                if (_Sts)
                                {
                                    MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + fin_price.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                                }
                                FlxInv.SetData(_row, 8, fin_price);
                            }
                        }
                    }
                    else if (fin_price > 0 && fin_priceP <= 0)
                    {
                        // Only the RepInv2 price is usable, as when no unit matched for RepInv4 or
                        // its price is 0. The entered price must then equal fin_price.
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) != fin_price)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? "يجب البيع بسعر " + fin_price.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_price);
                        }
                    }
                    else if (fin_price <= 0 && fin_priceP > 0)
                    {
                        // Only the RepInv4 price is usable, so it acts as a ceiling and a breach
                        // is reset to fin_priceP. When both prices are 0 or below, every check is
                        // skipped.
                        if (double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(_row, 8) + "")) > fin_priceP)
                        {
                            if (_Sts)
                            {
                                MessageBox.Show(LangArEn == 0 ? " يجب عدم تجاوز السعر " + fin_priceP.ToString() + " .. راجع صلاحيات المستخدمين" : "You must sell at other selling ... Check the Users Authorizations", SharedSV.ProdectNam);
                            }
                            FlxInv.SetData(_row, 8, fin_priceP);
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
