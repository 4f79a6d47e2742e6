/*
 * Drives a sales-return form through five jobs: choosing the printer, finding a source sales
 * invoice by date range, ordering grid columns, resetting every input for a new return, and
 * switching payment modes while picking the customer account. The two search handlers share static
 * state on SharedSV: SFrmTyp (and AccTyp for customers) is assigned just before each SFrm_Search
 * dialog opens, and the form's column dictionaries are copied into the dialog each time.
 * Payment-mode changes always run InvModeChanged, which reapplies default accounts before
 * recomputing amounts. The customer picker then overwrites chosen account slots with the selected
 * customer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Runtime.Remoting.Contexts;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.Editors;
using SSSDateTime.Date.HijriGreg;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
	public partial class INFrm_SalesReturn : Form
	{
		/// <summary>
		/// Tries the configured default printer and falls back to the previous printer when that
		/// name is not valid. Orientation 1 gives portrait. Any other value, including null
		/// (GetValueOrDefault gives 0), gives landscape.
		/// </summary>
		private void PrintSet()
		{
			// The current name is saved first so it can be put back if the configured printer is
			// not installed.
			string printerName = this.prnt_doc.PrinterSettings.PrinterName;
			this.prnt_doc.PrinterSettings.PrinterName = this._InvSetting.InvpRINTERInfo.defPrn;
			if (!this.prnt_doc.PrinterSettings.IsValid)
			{
				this.prnt_doc.PrinterSettings.PrinterName = printerName;
			}
			if (this._InvSetting.Orientation.GetValueOrDefault() == 1)
			{
				this.prnt_doc.PrinterSettings.DefaultPageSettings.Landscape = false;
				return;
			}
			this.prnt_doc.PrinterSettings.DefaultPageSettings.Landscape = true;
		}

		/// <summary>
		/// Asks for a date range, then opens the invoice search. A chosen id goes into textBox_ID,
		/// and the source invoice number is appended to the remark.
		/// </summary>
		public void Button_Search_Click(object sender, EventArgs e)
		{
			Frm_Date fromDat = new Frm_Date();
			this.mintininc = 0;
			if (fromDat.ShowDialog() == DialogResult.OK)
			{
				SFrm_Search search = new SFrm_Search();
				// Both dates are passed to the search form as yyyy/MM/dd strings, not as DateTime
				// values.
				search.Date_From = fromDat.txtMFromDate.Value.ToString("yyyy/MM/dd");
				search.Date_To = fromDat.txtMToDate.Value.ToString("yyyy/MM/dd");
				search.Tag = INFrm_SalesReturn.LangArEn;
				// Only the Arabic text, English text and default-visibility flag are copied. The
				// fourth column argument is always left empty.
				foreach (KeyValuePair<string, INFrm_SalesReturn.ColumnDictinary> item in this.columns_Names_visible)
				{
					search.columns_Names_visible.Add(item.Key, new SFrm_Search.SColumnDictinary(item.Value.AText, item.Value.EText, item.Value.IfDefault, string.Empty));
				}
				// SFrmTyp is shared static state that button_SrchCustNo_Click sets to other
				// values, so it must be reassigned here before every ShowDialog.
				SharedSV.SFrmTyp = "T_Inv";
				search.TopMost = true;
				search.ShowDialog();
				// An empty SerachNo means nothing was picked, and textBox_ID keeps its old value.
				if (search.SerachNo != string.Empty)
				{
					this.textBox_ID.Text = search.SerachNo;
					this.is_ret_sal = false;
				}
				try
				{
					// The id is passed as a {0} parameter to ExecuteQuery rather than joined into
					// the SQL text. If no row matches, First throws, and the catch clears PKeys
					// instead of changing the remark. Each successful search appends again, so
					// repeated searches add up in the remark.
					this.txtRemark.Text = this.txtRemark.Text + " فاتورة مبيعات رقم  : " + this.db.ExecuteQuery<string>("select t.InvNo from T_INVHED t where t.InvHed_ID = {0}   ", new object[] { search.Serach_No }).ToList<string>().First<string>();
				}
				catch
				{
					this.PKeys.Clear();
				}
			}
		}

		/// <summary>
		/// Gives columns display positions in the order the dictionary keys are enumerated. A key
		/// with no matching grid column throws and is skipped, but the counter still advances. For
		/// example, keys A, X (missing), B give A=0 and B=2.
		/// </summary>
		public void ReorderColumns()
		{
			if (!this.ifAutoOrderColumn)
			{
				return;
			}
			int displayIndex = 0;
			foreach (string name in this.columns_Names_visible.Keys)
			{
				try
				{
					this.DGV_Main.PrimaryGrid.Columns[name].DisplayIndex = displayIndex;
				}
				catch
				{
				}
				displayIndex++;
			}
		}

		/// <summary>
		/// In every view state except Deiles, each summed column gets a box laid out from the
		/// column's bounds: its X at a fixed top of 3, its width and a height of 20.
		/// </summary>
		public void DGV_Main_ColumnResized(object sender, GridColumnEventArgs e)
		{
			if (this.ViewState == ViewState.Deiles)
			{
				return;
			}
			foreach (KeyValuePair<string, string> item in this.columns_Nams_Sums)
			{
				new TextBox
				{
					Visible = this.DGV_Main.PrimaryGrid.Columns[item.Key].IsOnScreen,
					Text = item.Value,
					Location = new Point(this.DGV_Main.PrimaryGrid.Columns[item.Key].Bounds.X, 3),
					Size = new Size(this.DGV_Main.PrimaryGrid.Columns[item.Key].Width, 20)
				};
			}
		}

		/// <summary>
		/// After binding, the handler reorders columns, lays out the sum boxes, then formats the
		/// panel by DataMember. T_INVHED gets the header panel and Line gets the line panel. Any
		/// other member is left as it is.
		/// </summary>
		private void DGV_Main_DataBindingComplete(object sender, GridDataBindingCompleteEventArgs e)
		{
			this.ReorderColumns();
			// Placeholder arguments are enough here because the resize handler reads neither
			// sender nor e.
			this.DGV_Main_ColumnResized(new object(), new GridColumnEventArgs(new GridPanel(), new GridColumn()));
			GridPanel gridPanel = e.GridPanel;
			string dataMember = gridPanel.DataMember;
			if (dataMember == "T_INVHED")
			{
				this.PropHIOfferPanel(gridPanel);
				return;
			}
			if (!(dataMember == "Line"))
			{
				return;
			}
			this.PropLOfferPanel(gridPanel);
		}

		/// <summary>
		/// Resets the form for a new return. It does nothing when the form is already in the New
		/// state, so unsaved new input is not wiped twice.
		/// </summary>
		public void Clear()
		{
			if (this.State == FormState.New)
			{
				return;
			}
			this.State = FormState.New;
			this.data_this = new T_INVHED();
			this.data_thisRe = new T_INVHED();
			this._GdHead = new T_GDHEAD();
			this.State = FormState.New;
			int i = 0;
			while (i < this.controls.Count)
			{
				// The type checks compare exact types, so a control of a derived type matches none
				// of the branches and keeps its value.
				if (this.controls[i].GetType() == typeof(DateTimePicker))
				{
					int? calendr = SharedSV.Settings_Sys.Calendr;
					// A null Calendr setting compares unequal to 0, so it takes the Hijri branch
					// just like any nonzero value.
					if (calendr == 0)
					{
						(this.controls[i] as DateTimePicker).Value = Convert.ToDateTime(this.n.GDateNow());
					}
					else
					{
						(this.controls[i] as DateTimePicker).Text = this.n.HDateNow();
					}
				}
				else if (this.controls[i].GetType() == typeof(CheckBox))
				{
					(this.controls[i] as CheckBox).Checked = false;
				}
				else if (this.controls[i].GetType() == typeof(PictureBox))
				{
					(this.controls[i] as PictureBox).Image = null;
				}
				else if (this.controls[i].Name != this.codeControl.Name)
				{
					// The control named by codeControl is skipped by every branch below, so the
					// record code survives the reset.
					if (this.controls[i].GetType() == typeof(DoubleInput))
					{
						(this.controls[i] as DoubleInput).Value = 0.0;
					}
					else if (this.controls[i].GetType() == typeof(IntegerInput))
					{
						(this.controls[i] as IntegerInput).Value = 0;
					}
					else if (this.controls[i].GetType() == typeof(TextBox) || this.controls[i].GetType() == typeof(TextBoxX) || this.controls[i].GetType() == typeof(MaskedTextBox))
					{
						this.controls[i].Text = string.Empty;
					}
					else if (this.controls[i].GetType() == typeof(CheckBox))
					{
						(this.controls[i] as CheckBox).Checked = false;
					}
					else if (this.controls[i].GetType() == typeof(RadioButton))
					{
						(this.controls[i] as RadioButton).Checked = false;
					}
					else if (this.controls[i].GetType() == typeof(ComboBox))
					{
						(this.controls[i] as ComboBox).SelectedIndex = 0;
					}
					else if (this.controls[i].GetType() == typeof(ComboBoxEx))
					{
						// A ComboBoxEx with no items throws on index 0, and that control is then
						// left as it is.
						try
						{
							(this.controls[i] as ComboBoxEx).SelectedIndex = 0;
						}
						catch
						{
						}
					}
				}
				i++;
			}
			// With only a header row, the grid grows to the configured LineOfInvoices. Otherwise
			// the row count drops to 1 and is restored, then columns 1 to 39 are cleared. For
			// example, 25 rows become 1 and then 25 rows again.
			if (this.FlxInv.Rows.Count <= 1)
			{
				this.FlxInv.Rows.Count = SharedSV.Settings_Sys.LineOfInvoices.Value;
			}
			else
			{
				int count = this.FlxInv.Rows.Count;
				this.FlxInv.Rows.Count = 1;
				this.FlxInv.Rows.Count = count;
				this.FlxInv.Clear(ClearFlags.Content, 1, 1, this.FlxInv.Rows.Count - 1, 39);
			}
			this.FlxStkQty.Clear(ClearFlags.Content, 1, 1, 1, 1);
			this.ItemDetRemoved = new List<int>();
			try
			{
				// When only the header row exists, the range is empty and any error is swallowed.
				// Setting Rows.Count to 1 then leaves only the header.
				this.dataGridView_ItemDet.Clear(ClearFlags.Content, 1, 1, this.dataGridView_ItemDet.Rows.Count - 1, 34);
			}
			catch
			{
			}
			this.dataGridView_ItemDet.Rows.Count = 1;
			try
			{
				// InvMod 0 selects cash. Null or any other value selects credit, and an exception
				// while reading the setting falls back to cash.
				int? invMod = this._SysSetting.InvMod;
				if (invMod == 0)
				{
					this.checkBox_Chash.Checked = true;
				}
				else
				{
					this.checkBox_Credit.Checked = true;
				}
			}
			catch
			{
				this.checkBox_Chash.Checked = true;
			}
			this.superTabControl_Info.SelectedTabIndex = 0;
			try
			{
				// The currency comes from ImportIp parsed as an int, and a parse failure keeps the
				// current selection. The change handler is then called directly so dependent
				// values refresh.
				this.CmbCurr.SelectedValue = int.Parse(SharedSV.Settings_Sys.ImportIp.ToString());
			}
			catch
			{
			}
			this.CmbCurr_SelectedIndexChanged(null, null);
			this.textBox_Usr.Text = ((INFrm_SalesReturn.LangArEn == 0) ? SharedSV.UserNameA : SharedSV.UserNameE);
			this.ButReturn.Tag = 0;
			this.switchButton_Lock.Value = false;
			this.label_LockeName.Text = ((INFrm_SalesReturn.LangArEn == 0) ? "غير مقفّــلة" : "Unlocked");
			this.textBox_ID.ButtonCustom.Visible = false;
			this.CmbInvSide.SelectedIndex = 0;
			this._GdHeadCostTax = new T_GDHEAD();
			try
			{
				// Each tax switch reads its own position (4 to 7) of TaxOptions. If reading fails,
				// positions 4 and 5 default to on and positions 6 and 7 default to off.
				this.switchButton_Tax.Value = SharedSV.TString.ChkStatShow(this._InvSetting.TaxOptions, 4);
			}
			catch
			{
				this.switchButton_Tax.Value = true;
			}
			try
			{
				this.switchButton_TaxLines.Value = SharedSV.TString.ChkStatShow(this._InvSetting.TaxOptions, 5);
			}
			catch
			{
				this.switchButton_TaxLines.Value = true;
			}
			try
			{
				this.switchButton_TaxByTotal.Value = SharedSV.TString.ChkStatShow(this._InvSetting.TaxOptions, 6);
			}
			catch
			{
				this.switchButton_TaxByTotal.Value = false;
			}
			try
			{
				this.switchButton_TaxByNet.Value = SharedSV.TString.ChkStatShow(this._InvSetting.TaxOptions, 7);
			}
			catch
			{
				this.switchButton_TaxByNet.Value = false;
			}
			try
			{
				// When position 2 of TaxOptions is set, the net tax rate comes from
				// DefPurchaesTax; otherwise it comes from DefSalesTax. Any failure shows "0".
				this.textBoxItem_TaxByNetValue.Text = (SharedSV.TString.ChkStatShow(this._InvSetting.TaxOptions, 2) ? SharedSV.Settings_Sys.DefPurchaesTax.Value : SharedSV.Settings_Sys.DefSalesTax.Value).ToString();
			}
			catch
			{
				this.textBoxItem_TaxByNetValue.Text = "0";
			}
			this.checkBox_CostGaidTax.Checked = false;
			this.txtDebit5.Tag = string.Empty;
			this.txtCredit5.Tag = string.Empty;
			this._GdHeadCostDis = new T_GDHEAD();
			if (SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 57))
			{
				this.switchButton_Dis.Value = true;
			}
			else
			{
				this.switchButton_Dis.Value = false;
			}
			this.checkBox_GaidDis.Checked = false;
			this.txtDebit6.Tag = string.Empty;
			this.txtCredit6.Tag = string.Empty;
			this.txtPointCount.Value = 0.0;
			this.switchButton_PointActiv.Value = false;
			// Editing is unlocked only after every value above has been reset.
			this.SetReadOnly = false;
		}

		/// <summary>
		/// The mode checks run in a fixed order: credit first, then network, then cash. So credit
		/// wins if several boxes are checked. Only credit makes doubleInput_CreditLoc editable. The
		/// due amount and tax posting are then recomputed for the new mode.
		/// </summary>
		private void InvModeChanged()
		{
			this.setdefaultaccounts();
			if (this.checkBox_Credit.Checked)
			{
				this.pictureBox_Cash.Visible = false;
				this.pictureBox_NetWord.Visible = false;
				this.pictureBox_Credit.Visible = true;
				this.doubleInput_CreditLoc.IsInputReadOnly = false;
				this.label6.Text = ((INFrm_SalesReturn.LangArEn == 0) ? "مدفوع :" : "Paid :");
			}
			else if (this.checkBox_NetWork.Checked)
			{
				this.pictureBox_Cash.Visible = false;
				this.pictureBox_NetWord.Visible = true;
				this.pictureBox_Credit.Visible = false;
				this.doubleInput_CreditLoc.IsInputReadOnly = true;
				this.label6.Text = ((INFrm_SalesReturn.LangArEn == 0) ? "نقــداٌ :" : "Cash :");
			}
			else
			{
				this.pictureBox_Cash.Visible = true;
				this.pictureBox_NetWord.Visible = false;
				this.pictureBox_Credit.Visible = false;
				this.doubleInput_CreditLoc.IsInputReadOnly = true;
				this.label6.Text = ((INFrm_SalesReturn.LangArEn == 0) ? "نقــداٌ :" : "Cash :");
			}
			this.txtDueAmountLoc_ValueChanged(null, null);
			this.checkBox_CostGaidTax_CheckedChanged(null, null);
		}

		/// <summary>
		/// Reloads invoice settings and automatic accounts, then in credit mode with a customer
		/// chosen puts the customer on the debit2 slot. Tag holds the account number and Text holds
		/// the name.
		/// </summary>
		private void setdefaultaccounts()
		{
			this.GetInvSetting();
			this.AutoGaidAcc();
			if (this.checkBox_Credit.Checked && this.txtCustNo.Text != string.Empty)
			{
				this.txtDebit2.Text = this.txtCustName.Text;
				this.txtDebit2.Tag = this.txtCustNo.Text;
			}
		}

		/// <summary>
		/// Each mode handler copies its own credit slot into TxtCreditTibg: slot 1 for cash, 2 for
		/// credit and 3 for network. The copy happens after InvModeChanged has run.
		/// </summary>
		private void checkBox_Chash_CheckedChanged(object sender, EventArgs e)
		{
			this.InvModeChanged();
			this.TxtCreditTibg.Text = this.txtCredit1.Text;
			this.TxtCreditTibg.Tag = this.txtCredit1.Tag;
		}

		private void checkBox_Credit_CheckedChanged(object sender, EventArgs e)
		{
			this.InvModeChanged();
			this.TxtCreditTibg.Text = this.txtCredit2.Text;
			this.TxtCreditTibg.Tag = this.txtCredit2.Tag;
		}

		private void checkBox_NetWork_CheckedChanged(object sender, EventArgs e)
		{
			this.InvModeChanged();
			// Network mode also reruns the network-amount leave logic before the copy.
			this.doubleInput_NetWorkLoc_Leave(null, null);
			this.TxtCreditTibg.Text = this.txtCredit3.Text;
			this.TxtCreditTibg.Tag = this.txtCredit3.Tag;
		}

		/// <summary>
		/// Runs the edit handler first and stops unless the form has left the Saved state. The
		/// invoice side picks the search source: index 1 or below (including -1) gives general
		/// accounts with AccTyp 4, index 2 gives the second account set with AccTyp 4, and anything
		/// else gives suppliers with AccTyp 5.
		/// </summary>
		private void button_SrchCustNo_Click(object sender, EventArgs e)
		{
			this.Button_Edit_Click(sender, e);
			if (this.State != FormState.Saved)
			{
				this.columns_Names_visible2.Clear();
				this.columns_Names_visible2.Add("AccDef_No", new INFrm_SalesReturn.ColumnDictinary("الرقم ", " No", true, string.Empty));
				this.columns_Names_visible2.Add("Arb_Des", new INFrm_SalesReturn.ColumnDictinary("الاسم عربي", "Arabic Name", true, string.Empty));
				this.columns_Names_visible2.Add("Eng_Des", new INFrm_SalesReturn.ColumnDictinary("الاسم الانجليزي", "English Name", true, string.Empty));
				this.columns_Names_visible2.Add("AccDef_ID", new INFrm_SalesReturn.ColumnDictinary(" ", " ", false, string.Empty));
				this.columns_Names_visible2.Add("Mobile", new INFrm_SalesReturn.ColumnDictinary("الجوال", "Mobile", false, string.Empty));
				SFrm_Search search = new SFrm_Search();
				search.Tag = INFrm_SalesReturn.LangArEn;
				foreach (KeyValuePair<string, INFrm_SalesReturn.ColumnDictinary> item in this.columns_Names_visible2)
				{
					search.columns_Names_visible.Add(item.Key, new SFrm_Search.SColumnDictinary(item.Value.AText, item.Value.EText, item.Value.IfDefault, string.Empty));
				}
				if (this.CmbInvSide.SelectedIndex <= 1)
				{
					SharedSV.SFrmTyp = "T_AccDef";
					SharedSV.AccTyp = 4;
				}
				else if (this.CmbInvSide.SelectedIndex == 2)
				{
					SharedSV.SFrmTyp = "T_AccDef2";
					SharedSV.AccTyp = 4;
				}
				else
				{
					SharedSV.SFrmTyp = "T_AccDef_Suppliers";
					SharedSV.AccTyp = 5;
				}
				search.TopMost = true;
				search.ShowDialog();
				if (search.SerachNo != string.Empty)
				{
					// The account is looked up again at each later use, not only in this variable.
					T_AccDef t_AccDef = this.db.StockAccDefs(int.Parse(search.Serach_No));
					this.txtCustNo.Text = t_AccDef.AccDef_No;
					string lang = SharedSV.CurrentLang.ToString();
					// A CurrentLang of "0" or an empty string shows the Arabic name; any other
					// value shows the English one.
					if (lang == "0" || lang == string.Empty)
					{
						this.txtCustName.Text = t_AccDef.Arb_Des;
					}
					else
					{
						this.txtCustName.Text = t_AccDef.Eng_Des;
					}
					this.txtAddress.Text = (t_AccDef.Adders ?? string.Empty);
					this.txtTele.Text = (t_AccDef.Telphone1 ?? string.Empty);
					if (t_AccDef.TaxNo == null)
					{
						this.p_TaxVan_Customer = "";
					}
					else
					{
						this.p_TaxVan_Customer = Convert.ToString(t_AccDef.TaxNo);
					}
					try
					{
						// The customer's discount applies only when MaxDisCust is positive and
						// vColNum1 is exactly 1. A null in either throws on .Value, and the
						// discount stays unchanged.
						if (t_AccDef.MaxDisCust.Value > 0.0 && t_AccDef.vColNum1.Value == 1.0)
						{
							this.txtDiscountP.Value = t_AccDef.MaxDisCust.Value;
							this.txtDiscountP_Leave(sender, e);
						}
					}
					catch
					{
					}
					// Only on side 0 does the account's representative choose the side: Mnd_Typ 0
					// keeps index 0, and any other value, including null, moves to index 1. A
					// failed lookup resets the representative combo to index 0.
					if (this.CmbInvSide.SelectedIndex == 0)
					{
						try
						{
							if (this.db.StockAccDefs(int.Parse(search.Serach_No)).Mnd.HasValue)
							{
								int? mnd_Typ = this.db.StockAccDefs(int.Parse(search.Serach_No)).T_Mndob.Mnd_Typ;
								if (mnd_Typ == 0)
								{
									this.CmbInvSide.SelectedIndex = 0;
									this.CmbLegate.SelectedValue = this.db.StockAccDefs(int.Parse(search.Serach_No)).Mnd;
								}
								else
								{
									this.CmbInvSide.SelectedIndex = 1;
									this.CmbLegate.SelectedValue = this.db.StockAccDefs(int.Parse(search.Serach_No)).Mnd;
								}
							}
						}
						catch
						{
							this.CmbLegate.SelectedIndex = 0;
						}
					}
					try
					{
						// A null Balance throws on .Value and shows 0.
						this.txtCustRep.Value = this.db.StockAccDefs(int.Parse(search.Serach_No)).Balance.Value;
					}
					catch
					{
						this.txtCustRep.Value = 0.0;
					}
					this.txtCredit2.Tag = this.txtCustNo.Text;
					this.txtCredit2.Text = this.txtCustName.Text;
					try
					{
						// A setting of "***" marks an account slot for the selected customer. This
						// applies outside the LITE package. A failure here, such as a null
						// setting, clears both slot-3 fields.
						if (SharedSV.SSSTyp != Packages.LITE)
						{
							if (this._InvSetting.AccCredit2.Trim().Trim() == "***")
							{
								this.txtCredit3.Tag = this.txtCustNo.Text;
								this.txtCredit3.Text = this.txtCustName.Text;
							}
							if (this._InvSetting.AccDebit2.Trim().Trim() == "***")
							{
								this.txtDebit3.Tag = this.txtCustNo.Text;
								this.txtDebit3.Text = this.txtCustName.Text;
							}
						}
					}
					catch
					{
						this.txtDebit3.Text = string.Empty;
						this.txtDebit3.Tag = string.Empty;
						this.txtCredit3.Tag = string.Empty;
						this.txtCredit3.Text = string.Empty;
					}
					// Cash returns use the TaxCredit/TaxDebit pair. Credit and network returns
					// both use the TaxCreditCredit/TaxDebitCredit pair.
					if (this.checkBox_CostGaidTax.Checked && SharedSV.SSSTyp != Packages.LITE)
					{
						if (this.checkBox_Chash.Checked)
						{
							if (this._InvSetting.TaxCredit.Trim() == "***")
							{
								this.txtCredit5.Tag = this.txtCustNo.Text;
								this.txtCredit5.Text = this.txtCustName.Text;
							}
							if (this._InvSetting.TaxDebit.Trim() == "***")
							{
								this.txtDebit5.Tag = this.txtCustNo.Text;
								this.txtDebit5.Text = this.txtCustName.Text;
							}
						}
						else
						{
							if (this._InvSetting.TaxCreditCredit.Trim() == "***")
							{
								this.txtCredit5.Tag = this.txtCustNo.Text;
								this.txtCredit5.Text = this.txtCustName.Text;
							}
							if (this._InvSetting.TaxDebitCredit.Trim() == "***")
							{
								this.txtDebit5.Tag = this.txtCustNo.Text;
								this.txtDebit5.Text = this.txtCustName.Text;
							}
						}
					}
					if (!string.IsNullOrEmpty(this.txtCustNo.Text))
					{
						// Points are switched on or off from setting position 69, but only when a
						// customer number is present.
						this.switchButton_PointActiv.Value = SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 69);
					}
				}
				else
				{
					// With no customer picked, the customer fields and the debit2 slot are cleared
					// and points are switched off. txtTele, txtCredit2 and the tax slots keep
					// their values.
					this.txtCustNo.Text = string.Empty;
					this.txtCustName.Text = string.Empty;
					this.txtAddress.Text = string.Empty;
					this.txtCustRep.Value = 0.0;
					this.txtDebit2.Text = string.Empty;
					this.txtDebit2.Tag = string.Empty;
					this.switchButton_PointActiv.Value = false;
				}
			}
		}
	}
}
