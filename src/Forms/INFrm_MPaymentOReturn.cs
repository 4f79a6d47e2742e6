/*
 * Validates a stock-return document before it is saved, checking header fields, every filled grid
 * line, stock held by the chosen representative or customer/supplier, account limits and the
 * fiscal-year range. ValidData runs its checks in a fixed order and stops at the first failure. On
 * failure it shows a bilingual message (Arabic when LangArEn is 0), usually moves focus or the
 * grid cursor to the offending field, and returns false. The only values it writes back to the
 * form are the two date boxes when they hold invalid dates. Stock and balance checks read the
 * current database through db, so the result can change between calls as other documents are
 * posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
	public partial class INFrm_MPaymentOReturn : Form
	{
		/// <summary>
		/// Returns true only when every check passes. Header checks come first, then the
		/// duplicate-number check when editing, then the line-by-line loop, then account limits,
		/// journal options and finally dates. Reordering the checks changes which message a user
		/// sees first when several fields are wrong.
		/// </summary>
		private bool ValidData()
		{
			// The row counter for the grid loop is kept in the iiCnt field of this object, not in
			// a local variable, and form points back to this instance.
			INFrm_MPaymentOReturn.LineCheckState closure = new INFrm_MPaymentOReturn.LineCheckState();
			closure.form = this;
			bool result;
			// An ID of "0" is treated the same as an empty ID, so a number must be entered before
			// anything else is checked.
			if (this.textBox_ID.Text == "0" || this.textBox_ID.Text == "")
			{
				MessageBox.Show((this.LangArEn == 0) ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				this.textBox_ID.Focus();
				result = false;
			}
			else if (!this.checkBox_Chash.Checked && this.txtCustNo.Text == "")
			{
				MessageBox.Show("عفواً لا يمكن حفظ الفاتورة بدون رقم الحساب \n Sorry , You Can't Save if The Account is off", SharedSV.ProdectNam);
				this.txtCustNo.Focus();
				result = false;
			}
			else if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 9) && this.txtDueAmountLoc.Value == 0.0)
			{
				MessageBox.Show((this.LangArEn == 0) ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				result = false;
			}
			else if (this.txtTotalQ.Value <= 0.0)
			{
				MessageBox.Show((this.LangArEn == 0) ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				result = false;
			}
			else if (this.CmbLegate.SelectedIndex <= 0 && this.CmbInvSide.SelectedIndex == 0)
			{
				MessageBox.Show((this.LangArEn == 0) ? "يجب تحديد المندوب الخارجي لهذه البضاعة قبل إتمام عملية الحفظ" : "You must specify the external representative of these goods ", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				this.CmbLegate.Focus();
				result = false;
			}
			else if (this.CmbInvSide.SelectedIndex > 0 && this.txtCustNo.Text == "" && SharedSV.SSSLev != "M")
			{
				MessageBox.Show((this.LangArEn == 0) ? "يجب تحديد العميل / المورد لهذه البضاعة قبل إتمام عملية الحفظ" : "You must specify the Customer/Supplier of these goods ", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				this.txtCustNo.Focus();
				result = false;
			}
			else
			{
				// The duplicate-number check runs only in Edit state. A record found under the
				// same type and number that has a different InvHed_ID means another document
				// already uses that number. Finding the record being edited itself is allowed.
				if (this.State == FormState.Edit)
				{
					T_INVHED v = this.db.StockInvHead(SharedSV.InvTyp, this.textBox_ID.Text);
					if ((!string.IsNullOrEmpty(v.InvNo) || v.InvHed_ID > 0L) && v.InvHed_ID != this.data_this.InvHed_ID)
					{
						MessageBox.Show((this.LangArEn == 0) ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						this.textBox_ID.Focus();
						return false;
					}
				}
				// Grid row 0 is skipped, so lines are read from row 1 up to Rows.Count - 1.
				closure.iiCnt = 1;
				for (;;)
				{
					if (closure.iiCnt >= this.FlxInv.Rows.Count)
					{
						break;
					}
					// Rows with an empty column 1 are ignored, so blank rows anywhere in the grid
					// never fail validation.
					if (string.Concat(this.FlxInv.GetData(closure.iiCnt, 1)) != "")
					{
						// Columns 1 through 6 must all be filled on a used row. The first empty
						// one gets focus.
						for (int i = 1; i < 7; i++)
						{
							if (string.Concat(this.FlxInv.GetData(closure.iiCnt, i)) == "")
							{
								MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. تأكد من تعبئة جميع البيانات المطلوبة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
								this.FlxInv.Row = closure.iiCnt;
								this.FlxInv.Col = i;
								this.FlxInv.Focus();
								return false;
							}
						}
						// The quantity in column 7 is passed through TEmpty and refused when that
						// gives "0".
						if (SharedSV.TString.TEmpty(string.Concat(this.FlxInv.GetData(closure.iiCnt, 7))) == "0")
						{
							MessageBox.Show((this.LangArEn == 0) ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							this.FlxInv.Row = closure.iiCnt;
							this.FlxInv.Col = 7;
							this.FlxInv.Focus();
							return false;
						}
						// Stores listed in _StorePr are blocked only for new documents. An edited
						// document can still carry lines in a blocked store.
						if (this._StorePr.Contains(SharedSV.TString.TEmpty(this.FlxInv.GetData(closure.iiCnt, 6).ToString())) && this.State == FormState.New)
						{
							MessageBox.Show((this.LangArEn == 0) ? ("تم حظر استخدام المستودع رقم  [ " + SharedSV.TString.TEmpty(this.FlxInv.GetData(closure.iiCnt, 6).ToString()) + " ] عن هذا المستخدم .. يرجى مراجعة الصلاحيات  ") : (" The use of the repository has been blocked [" + SharedSV.TString.TEmpty(this.FlxInv.GetData(closure.iiCnt, 6).ToString()) + "] .. please see User Permissions"), SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							this.FlxInv.Row = closure.iiCnt;
							this.FlxInv.Col = 6;
							this.FlxInv.Focus();
							return false;
						}
						// Expiry date (column 27) and make number (column 35) are paired only
						// while column 27 is visible. Each direction of the pairing has its own
						// permission: 7 allows a date without a make number, and 8 allows a make
						// number without a date.
						if (this.FlxInv.Cols[27].Visible)
						{
							if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 7) && SharedSV.CheckDate(string.Concat(this.FlxInv.GetData(closure.iiCnt, 27))) && string.Concat(this.FlxInv.GetData(closure.iiCnt, 35)) == "")
							{
								MessageBox.Show((this.LangArEn == 0) ? "لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the expiration date without Make No .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
								this.FlxInv.Row = closure.iiCnt;
								this.FlxInv.Col = 35;
								this.FlxInv.Focus();
								return false;
							}
							if (!SharedSV.TString.ChkStatShow(SharedSV.UserPassQty, 8) && !SharedSV.CheckDate(string.Concat(this.FlxInv.GetData(closure.iiCnt, 27))) && string.Concat(this.FlxInv.GetData(closure.iiCnt, 35)) != "")
							{
								MessageBox.Show((this.LangArEn == 0) ? "لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية .. الرجاء مراجعة صلاحيات المستخدم" : "Can not save the Make No without expiration date .. please see User Permissions", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
								this.FlxInv.Row = closure.iiCnt;
								this.FlxInv.Col = 27;
								this.FlxInv.Focus();
								return false;
							}
						}
						// For an edited document, the quantity already saved for this item and
						// store is summed and passed as Math.Abs(savedQty), so the stock check can
						// count it back. A saved sum of -5 is passed as 5. When no saved lines
						// match, 0 is passed.
						double savedQty = 0.0;
						List<T_INVDET> savedLines = (from t in this.db.T_INVDETs
						where t.InvId == this.data_this.InvHed_ID && t.ItmNo == this.FlxInv.GetData(closure.iiCnt, 1).ToString()
						where t.StoreNo == int.Parse(this.FlxInv.GetData(closure.iiCnt, 6).ToString())
						select t).ToList<T_INVDET>();
						if (savedLines.Count > 0)
						{
							savedQty = savedLines.Sum((T_INVDET g) => g.RealQty.Value);
						}
						// Side index 0 checks the stock held by the selected representative. Any
						// other side checks the stock held by the account in txtCustNo. Both use
						// the quantity in column 12 and the store in column 6.
						if (this.CmbInvSide.SelectedIndex == 0)
						{
							if (!this.db.StockStoreMndReturn(string.Concat(this.FlxInv.GetData(closure.iiCnt, 1)), int.Parse(this.CmbLegate.SelectedValue.ToString()), double.Parse(SharedSV.TString.TEmpty(string.Concat(this.FlxInv.GetData(closure.iiCnt, 12)))), int.Parse(SharedSV.TString.TEmpty(this.FlxInv.GetData(closure.iiCnt, 6).ToString())), Math.Abs(savedQty)))
							{
								MessageBox.Show((this.LangArEn == 0) ? ("كمية الصنف المدخلة في السطر [ " + closure.iiCnt.ToString() + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا المندوب ") : ("Amount of product was introduced in the line [" + closure.iiCnt.ToString() + "] is greater than the actual amount, which is owned by the delegate"), SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
								this.FlxInv.Row = closure.iiCnt;
								this.FlxInv.Col = 1;
								this.FlxInv.Focus();
								return false;
							}
						}
						else if (!this.db.StockStoreCustReturn(string.Concat(this.FlxInv.GetData(closure.iiCnt, 1)), this.txtCustNo.Text, double.Parse(SharedSV.TString.TEmpty(string.Concat(this.FlxInv.GetData(closure.iiCnt, 12)))), int.Parse(SharedSV.TString.TEmpty(this.FlxInv.GetData(closure.iiCnt, 6).ToString())), Math.Abs(savedQty)))
						{
							MessageBox.Show((this.LangArEn == 0) ? ("كمية الصنف المدخلة في السطر [ " + closure.iiCnt.ToString() + " ] أكبر من الكمية الفعلية الذي يمتلكه هذا العميل / المورد ") : ("Amount of product was introduced in the line [" + closure.iiCnt.ToString() + "] is greater than the actual amount, which is owned by the Cust / Supp"), SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							this.FlxInv.Row = closure.iiCnt;
							this.FlxInv.Col = 1;
							this.FlxInv.Focus();
							return false;
						}
					}
					closure.iiCnt++;
				}
				// Account checks on txtCustNo apply only to non-cash documents. A cash document
				// skips straight to the journal settings.
				if (!this.checkBox_Chash.Checked)
				{
					List<T_AccDef> customerAccounts = (from er in this.db.T_AccDefs
					where er.Lev == 4 && er.Sts == 0 && er.AccDef_No == this.txtCustNo.Text
					orderby er.AccDef_No
					select er).ToList<T_AccDef>();
					// No level-4 account with Sts 0 matching the number means the account is
					// missing or suspended, and the save is refused.
					if (customerAccounts.Count<T_AccDef>() <= 0)
					{
						MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
					// Each sum runs in its own try block, so a failed query sets that figure to 0
					// and validation continues. Debit sums positive entries, Credit is the
					// absolute sum of negative entries, and Balance sums all entries. Only
					// unlocked journal heads (gdLok = 0) are counted.
					try
					{
						customerAccounts.First<T_AccDef>().Debit = new double?((from g in this.db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", new object[] { customerAccounts.First<T_AccDef>().AccDef_No })
					select g).FirstOrDefault<double>());
					}
					catch
					{
						customerAccounts.First<T_AccDef>().Debit = new double?(0.0);
					}
					try
					{
						customerAccounts.First<T_AccDef>().Credit = new double?(Math.Abs((from g in this.db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", new object[] { customerAccounts.First<T_AccDef>().AccDef_No })
					select g).FirstOrDefault<double>()));
					}
					catch
					{
						customerAccounts.First<T_AccDef>().Credit = new double?(0.0);
					}
					try
					{
						customerAccounts.First<T_AccDef>().Balance = new double?((from g in this.db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", new object[] { customerAccounts.First<T_AccDef>().AccDef_No })
					select g).FirstOrDefault<double>());
					}
					catch
					{
						customerAccounts.First<T_AccDef>().Balance = new double?(0.0);
					}
					T_AccDef customerAccount = customerAccounts[0];
					// Only Balance is compared with MaxLemt, and a limit of 0 means no limit. With
					// a limit of 1000, a balance of 1000 is refused but 999 passes. Unlike the
					// debit-account check below, the document total is not added here.
					if (customerAccount.Balance.Value >= customerAccount.MaxLemt.Value && customerAccount.MaxLemt.Value != 0.0)
					{
						MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
				}
				// The credit and debit journal sides are checked only when the second character of
				// InvSetting is "1" and SSSTyp is not 0.
				if (this._InvSetting.InvSetting.Substring(1, 1) == "1" && SharedSV.SSSTyp != 0)
				{
					// Both journal sides are required only when the net amount is positive. Either
					// failure switches to tab 1, where those fields appear.
					if (this.txtDueAmountLoc.Value > 0.0 && string.IsNullOrEmpty(this.txtCredit1.Text))
					{
						MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف الدائن للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the creditor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						this.superTabControl_Info.SelectedTabIndex = 1;
						return false;
					}
					if (this.txtDueAmountLoc.Value > 0.0 && string.IsNullOrEmpty(this.txtDebit1.Text))
					{
						MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. تأكد من صحة الطرف المدين للقيد .. راجع تهيئة النظام " : "You can not complete the operation .. Make sure the debtor under the party .. see the system configuration", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						this.superTabControl_Info.SelectedTabIndex = 1;
						return false;
					}
					// This limit check adds the document total to the debit account's balance, so
					// a balance of 900, a total of 100 and a limit of 1000 is refused. A missing
					// Tag finds no account and is refused as suspended. Any exception in this
					// block is caught and the save goes on without the check.
					try
					{
						if (this.txtDueAmountLoc.Value > 0.0)
						{
							List<T_AccDef> debitAccounts = (from er in this.db.T_AccDefs
							where er.Lev == 4
							where er.Sts == 0
							where er.AccDef_No == Convert.ToString(this.txtDebit1.Tag)
							orderby er.AccDef_No
							select er).ToList<T_AccDef>();
							if (debitAccounts.Count<T_AccDef>() <= 0)
							{
								MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. وذلك لأن حساب المدين لا يعمل - موقوف " : "You can not complete the operation .. This is because the debtor's account does not work - Suspended", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
								return false;
							}
							try
							{
								debitAccounts.First<T_AccDef>().Debit = new double?((from g in this.db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue > 0 and T_GDDET.AccNo = {0}", new object[] { debitAccounts.First<T_AccDef>().AccDef_No })
								select g).FirstOrDefault<double>());
							}
							catch
							{
								debitAccounts.First<T_AccDef>().Debit = new double?(0.0);
							}
							try
							{
								debitAccounts.First<T_AccDef>().Credit = new double?(Math.Abs((from g in this.db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.gdValue < 0 and T_GDDET.AccNo = {0}", new object[] { debitAccounts.First<T_AccDef>().AccDef_No })
							select g).FirstOrDefault<double>()));
							}
							catch
							{
								debitAccounts.First<T_AccDef>().Credit = new double?(0.0);
							}
							try
							{
								debitAccounts.First<T_AccDef>().Balance = new double?((from g in this.db.ExecuteQuery<double>(" select sum(T_GDDET.gdValue) from T_GDDET INNER JOIN  T_GDHEAD ON T_GDDET.gdID = T_GDHEAD.gdhead_ID where T_GDHEAD.gdLok = 0 and T_GDDET.AccNo = {0}", new object[] { debitAccounts.First<T_AccDef>().AccDef_No })
							select g).FirstOrDefault<double>());
							}
							catch
							{
								debitAccounts.First<T_AccDef>().Balance = new double?(0.0);
							}
							T_AccDef debitAccount = debitAccounts[0];
							if (debitAccount.Balance.Value + this.txtDueAmountLoc.Value >= debitAccount.MaxLemt.Value && debitAccount.MaxLemt.Value != 0.0)
							{
								MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل / المورد تخطى الحد الأعلى " : "You can not complete the operation .. This is because the upper limit of the customer's / Supplier's account", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
								return false;
							}
						}
					}
					catch
					{
					}
				}
				// Ticking the tax or discount journal option requires a positive total for it. A
				// failure switches to tab 5.
				if (this.checkBox_CostGaidTax.Checked && this.txtTotTax.Value <= 0.0)
				{
					MessageBox.Show((this.LangArEn == 0) ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.superTabControl_Info.SelectedTabIndex = 5;
					result = false;
				}
				else if (this.checkBox_GaidDis.Checked && this.txtTotDis.Value <= 0.0)
				{
					MessageBox.Show((this.LangArEn == 0) ? "لايمكن انشاء سند محاسبي بقيمة الخصم واجمالي الخصم يساوي صفر" : "You can not set up an accounting support Discount and the total Discount is equal to zero.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.superTabControl_Info.SelectedTabIndex = 5;
					result = false;
				}
				else
				{
					// Invalid dates are silently replaced with the system's Gregorian and Hijri
					// dates. The replaced values are the ones checked next and kept on the form.
					if (!SharedSV.CheckDate(this.txtGDate.Text))
					{
						this.txtGDate.Text = this.n.FormatGreg(SharedSV.Gdate, "yyyy/MM/dd");
					}
					if (!SharedSV.CheckDate(this.txtHDate.Text))
					{
						this.txtHDate.Text = this.n.FormatHijri(SharedSV.Hdate, "yyyy/MM/dd");
					}
					try
					{
						// The fiscal-year check runs only when both bounds are valid dates. If
						// either is not, the document passes with no date range check.
						if (SharedSV.CheckDate(SharedSV.Settings_Sys.AccCusDes.Trim()) && SharedSV.CheckDate(SharedSV.Settings_Sys.AccSupDes.Trim()))
						{
							// The Gregorian date must lie between AccSupDes as the lower bound and
							// AccCusDes as the upper bound, with both ends included. Passing this
							// check returns true at once.
							if (Convert.ToDateTime(this.n.FormatGreg(this.txtGDate.Text, "yyyy/MM/dd")) <= Convert.ToDateTime(SharedSV.Settings_Sys.AccCusDes) && Convert.ToDateTime(this.n.FormatGreg(this.txtGDate.Text, "yyyy/MM/dd")) >= Convert.ToDateTime(SharedSV.Settings_Sys.AccSupDes))
							{
								return true;
							}
							MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return false;
						}
					}
					catch
					{
						// Any exception while reading or converting the dates is reported with the
						// same fiscal-year message and refuses the save.
						MessageBox.Show((this.LangArEn == 0) ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لإتمام عملية الإقفال السنوية " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
					// Reached when the range check was skipped because a bound is not a valid
					// date.
					result = true;
				}
			}
			// Every branch of the header if/else chain sets result. The later checks return
			// directly instead.
			return result;
		}
	}
}
