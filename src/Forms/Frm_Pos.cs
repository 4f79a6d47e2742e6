/*
 * Handles customer lookup, saving and pre-save checks for the point-of-sale form. A customer is
 * either picked in the search dialog or typed by name only and resolved in Save. Either way the
 * customer fields are filled, and the account number and name are copied into txtDebit2 and into
 * whichever of the txtDebit3/txtCredit3/txtDebit5/txtCredit5 slots has "***" in its invoice
 * setting. These slots are filled with the account number in Tag and the name in Text.
 * Btn_Save_Click refreshes the customer's tax number, runs Save (which ends in SaveData), starts
 * Button3_Click on a task and then calls State_New; ValidData and CommCalculat hold the invoice
 * checks and the bank commission arithmetic.
 */
namespace RalteRex.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using System.Threading.Tasks;
    using DevComponents.DotNetBar;
    using RalteRex.DbClasses;
    using RalteRex.DbClasses.linqC;
    using System.Data.SqlClient;
    using RalteRex.DbClasses.New_Classes;
    using SSSDateTime.Date.HijriGreg;
    
    
    public partial class Frm_Pos : Form
    {
        /// <summary>
        /// Opens the account search dialog and, when a row is chosen, loads that account into the
        /// customer fields and the journal slots. It does nothing while the form is in the Saved
        /// state.
        /// </summary>
        private void Button_SrchCustNo_Click(object sender, EventArgs e)
        {
            if (State != SharedV.FormState.Saved)
            {
                // The shared column map is cleared first so repeated clicks do not add the same
                // keys twice, which Dictionary.Add would reject with an exception.
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("AccDef_No", new ColumnDictinary("الرقم ", " No", true, ""));
                columns_Names_visible2.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, ""));
                columns_Names_visible2.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", true, ""));
                columns_Names_visible2.Add("AccDef_ID", new ColumnDictinary(" ", " ", false, ""));
                columns_Names_visible2.Add("Mobile", new ColumnDictinary("الجوال", "Mobile", false, ""));
                SFrm_Search search = new SFrm_Search();
                search.Tag = LangArEn;
                foreach (KeyValuePair<string, ColumnDictinary> column in columns_Names_visible2)
                    search.columns_Names_visible.Add(column.Key, new SFrm_Search.SColumnDictinary(column.Value.AText, column.Value.EText, column.Value.IfDefault, ""));
                // These shared static values are set before the modal dialog opens.
                SharedV.SharedSV.SFrmTyp = "T_AccDef";
                SharedV.SharedSV.AccTyp = 4;
                search.TopMost = true;
                search.ShowDialog();
                if (search.SerachNo != "")
                {
                    // Serach_No is parsed as an int and used as the account id, so a non-numeric
                    // value throws here.
                    T_AccDef accDef = this.db.StockAccDefs(int.Parse(search.Serach_No));
                    this.txtCustNo.Text = accDef.AccDef_No;
                    // A CurrentLang of "0" or an empty value selects the Arabic description; any
                    // other value selects the English one.
                    if (SharedV.SharedSV.CurrentLang.ToString() == "0" || SharedV.SharedSV.CurrentLang.ToString() == "")
                        this.txtCustName.Text = accDef.Arb_Des;
                    else
                        this.txtCustName.Text = accDef.Eng_Des;
                    this.txtAddress.Text = accDef.Adders == null ? "" : accDef.Adders;
                    (this.txtTele as Control).Text = accDef.Telphone1 == null ? "" : accDef.Telphone1;
                    this.text_Mobile.Text = accDef.Mobile;
                    // A missing tax number becomes an empty string, so p_TaxVan_Customer is never
                    // null after a selection.
                    if (accDef.TaxNo == null)
                        this.p_TaxVan_Customer = "";
                    else
                        this.p_TaxVan_Customer = Convert.ToString(accDef.TaxNo);
                    // Sets txtDebit2's Text to the customer name and its Tag to the account
                    // number.
                    this.txtDebit2.Text = this.txtCustName.Text;
                    this.txtDebit2.Tag = (object)this.txtCustNo.Text;
                    // If AccCredit2 or AccDebit2 is null, Trim throws and the catch clears both
                    // txtDebit3 and txtCredit3, even a slot that was already filled.
                    try
                    {
                        if (SharedV.SharedSV.SSSTyp != 0)
                        {
                            // "***" in the invoice setting marks a slot that takes the selected
                            // customer's account instead of a fixed one.
                            if (this._InvSetting.AccCredit2.Trim().Trim() == "***")
                            {
                                this.txtCredit3.Tag = (object)this.txtCustNo.Text;
                                this.txtCredit3.Text = this.txtCustName.Text;
                            }
                            if (this._InvSetting.AccDebit2.Trim().Trim() == "***")
                            {
                                this.txtDebit3.Tag = (object)this.txtCustNo.Text;
                                this.txtDebit3.Text = this.txtCustName.Text;
                            }
                        }
                    }
                    catch
                    {
                        this.txtDebit3.Text = "";
                        this.txtDebit3.Tag = (object)"";
                        this.txtCredit3.Tag = (object)"";
                        this.txtCredit3.Text = "";
                    }
                    // The tax slots are filled only when the tax entry checkbox is on. Cash
                    // invoices use the TaxCredit/TaxDebit settings and other invoices use
                    // TaxCreditCredit/TaxDebitCredit; each "***" match copies the customer into
                    // that slot.
                    if (this.checkBox_CostGaidTax.Checked && SharedV.SharedSV.SSSTyp != 0)
                    {
                        if (this.checkBox_Chash.Checked)
                        {
                            if (this._InvSetting.TaxCredit.Trim() == "***")
                            {
                                this.txtCredit5.Tag = (object)this.txtCustNo.Text;
                                this.txtCredit5.Text = this.txtCustName.Text;
                            }
                            if (this._InvSetting.TaxDebit.Trim() == "***")
                            {
                                this.txtDebit5.Tag = (object)this.txtCustNo.Text;
                                this.txtDebit5.Text = this.txtCustName.Text;
                            }
                        }
                        else
                        {
                            if (this._InvSetting.TaxCreditCredit.Trim() == "***")
                            {
                                this.txtCredit5.Tag = (object)this.txtCustNo.Text;
                                this.txtCredit5.Text = this.txtCustName.Text;
                            }
                            if (this._InvSetting.TaxDebitCredit.Trim() == "***")
                            {
                                this.txtDebit5.Tag = (object)this.txtCustNo.Text;
                                this.txtDebit5.Text = this.txtCustName.Text;
                            }
                        }
                    }
                    // After a selection, focus moves to the item grid so items can be entered
                    // straight away.
                    this.DGVSaleItems.Select();
                    this.DGVSaleItems.Focus();
                }
                else
                {
                    // With no selection, the customer number, name and address are cleared, along
                    // with both Text and Tag of txtDebit2.
                    this.txtCustNo.Text = "";
                    this.txtCustName.Text = "";
                    this.txtAddress.Text = "";
                    this.txtDebit2.Text = "";
                    this.txtDebit2.Tag = (object)"";
                }
            }
        }

        /// <summary>
        /// Re-reads the customer's tax number from T_AccDef by account number before saving. An
        /// empty customer number or any read error leaves the tax number empty.
        /// </summary>
        private void Btn_Save_Click(object sender, EventArgs e)
        {
           
            if (this.txtCustNo.Text.Trim().Length > 0)
            {
                try
                {
                    this.p_TaxVan_Customer = DB_Con.Get_VAl_Col(" T_AccDef ", " TaxNo ", " AccDef_no='" + this.txtCustNo.Text.Replace("'", "''") + "' ");
                }
                catch (Exception ex)
                {
                    this.p_TaxVan_Customer = "";
                }
            }
            else
                this.p_TaxVan_Customer = "";
            // Is_Percon_Inv is true exactly when the trimmed tax number is empty. With tax number
            // "300...", for example, it becomes false.
            Local_Cls_Functions.Is_Percon_Inv = Convert.ToString(this.p_TaxVan_Customer).Trim().Length <= 0;
            // A failed Save returns here, so the form keeps its data and is not reset.
            if (!this.Save()) return;
            // The invoice number is copied into P_invno before State_New runs.
            this.P_invno = this.textBox_ID.Text;
           
            // Button3_Click runs on a task, so State_New is called without waiting for it to
            // finish.
            Task.Factory.StartNew(() => this.Button3_Click(null, null));
            this.State_New();


        }

        /// <summary>
        /// Blocks saving an inside order that has no table, resolves a customer typed by name only,
        /// sets the txtDebit2 slot and returns SaveData's result.
        /// </summary>
        private bool Save()
        {
            this.textBox_ID.Focus();
            SharedV.SharedSV.EmptyTablePrint = false;
            // Applies only to new records with switch_InSide on and table value 0, and is skipped
            // when ChkStatShow reports setting 36 on. The table box is re-enabled so the user can
            // enter a number.
            if (this.switch_InSide.Value && this.txtTable.Value == 0 && (this.State == SharedV.FormState.New && !SharedV.SharedSV.TString.ChkStatShow(SharedV.SharedSV.Settings_Sys.Seting, (byte)36)))
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون تحديد رقم الطاولة" : "Can not save without Table No", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                (this.txtTable as Control).Focus();
                (this.txtTable as Control).Enabled = true;
                return false;
            }
            // This branch runs only when a name was typed without an account number. The name is
            // first looked up with Get_Cust_no_By_Name.
            if (Convert.ToString(this.txtCustNo.Text) == "" && Convert.ToString(this.txtCustName.Text).Length > 0)
            {
                Cls_Add_Customers_c addCustomersC = new Cls_Add_Customers_c();
                int Mobile_Flag = 0;
                string AccDef_No = addCustomersC.Get_Cust_no_By_Name(this.txtCustName.Text);
                // The user is asked to save a new customer only when the name lookup returned an
                // empty number. Save_Costomer_Data returns the new number through AccDef_No.
                if (AccDef_No.Length <= 0 && MessageBox.Show("العميل الذي ادخلته غير محفوظ مسبقاً هل تريد حفظ العميل ", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    addCustomersC.Save_Costomer_Data(this.txtCustName.Text, this.txtAddress.Text, (this.txtTele as Control).Text, this.text_Mobile.Text, out AccDef_No, out Mobile_Flag);
                   
                    this.txtCustNo.Text = Convert.ToString(AccDef_No);
                }
                // If the lookup failed and the user declined, AccDef_No is still empty, so the
                // else branch clears the typed name and address.
                if (AccDef_No != string.Empty)
                {
                    T_AccDef accDef = this.db.StockAccDefWithOutBalance(AccDef_No);
                    this.txtCustNo.Text = AccDef_No;
                    if (SharedV.SharedSV.CurrentLang.ToString() == "0" || SharedV.SharedSV.CurrentLang.ToString() == string.Empty)
                        this.txtCustName.Text = accDef.Arb_Des;
                    else
                        this.txtCustName.Text = accDef.Eng_Des;
                    this.txtAddress.Text = accDef.Adders == null ? string.Empty : accDef.Adders;
                    (this.txtTele as Control).Text = accDef.Telphone1 == null ? string.Empty : accDef.Telphone1;
                    this.text_Mobile.Text = accDef.Mobile;
                    try
                    {
                        // P_DiscountP is set only when MaxDisCust is above zero and vColNum1
                        // equals 1. If either is null, the cast throws and the empty catch leaves
                        // P_DiscountP unchanged.
                        if ((double)accDef.MaxDisCust > 0.0 && (double)accDef.vColNum1 == 1.0)
                            this.P_DiscountP = accDef.MaxDisCust.Value;
                    }
                    catch
                    {
                    }
                    // This Tag/Text pair is reversed here, but the two lines before SaveData() overwrite
                    // both, so txtDebit2 always ends with name in Text and number in Tag.
                    this.txtDebit2.Tag = (object)this.txtCustName.Text;
                    this.txtDebit2.Text = this.txtCustNo.Text;
                    // Repeats the tax slot filling from Button_SrchCustNo_Click for the resolved
                    // customer, with the same cash and credit split.
                    if (this.checkBox_CostGaidTax.Checked && SharedV.SharedSV.SSSTyp != 0)
                    {
                        if (this.checkBox_Chash.Checked)
                        {
                            if (this._InvSetting.TaxCredit.Trim() == "***")
                            {
                                this.txtCredit5.Tag = (object)this.txtCustNo.Text;
                                this.txtCredit5.Text = this.txtCustName.Text;
                            }
                            if (this._InvSetting.TaxDebit.Trim() == "***")
                            {
                                this.txtDebit5.Tag = (object)this.txtCustNo.Text;
                                this.txtDebit5.Text = this.txtCustName.Text;
                            }
                        }
                        else
                        {
                            if (this._InvSetting.TaxCreditCredit.Trim() == "***")
                            {
                                this.txtCredit5.Tag = (object)this.txtCustNo.Text;
                                this.txtCredit5.Text = this.txtCustName.Text;
                            }
                            if (this._InvSetting.TaxDebitCredit.Trim() == "***")
                            {
                                this.txtDebit5.Tag = (object)this.txtCustNo.Text;
                                this.txtDebit5.Text = this.txtCustName.Text;
                            }
                        }
                    }
                }
                else
                {
                    this.txtCustNo.Text = string.Empty;
                    this.txtCustName.Text = string.Empty;
                    this.txtAddress.Text = string.Empty;
                }
            }
            // Runs on every path, so SaveData always sees the current name in txtDebit2.Text and
            // the current number in txtDebit2.Tag, which may both be empty.
            this.txtDebit2.Text = this.txtCustName.Text;
            this.txtDebit2.Tag = (object)this.txtCustNo.Text;
            return this.SaveData();
        }




        /// <summary>
        /// Computes the bank commission on the network payment. When the switch is off, there is no
        /// network amount or txtDebit3 is empty, both commission fields are set to zero.
        /// </summary>
        private void CommCalculat()
        {
            try
            {
                if (this.switchButton_BankComm.Value && this.doubleInput_NetWorkLoc.Value > 0.0 && !string.IsNullOrEmpty(this.txtDebit3.Text))
                {
                    using SqlConnection sqlConnection = new SqlConnection(SharedV.SharedSV.BranchCS);
                    string sqlQuery = " select d.BankComm_Rate,d.BankComm_Tax from T_AccDef d where AccDef_No=@AccDef_No ";
                    // The account is resolved from txtDebit3.Tag, which holds an account number,
                    // not from the displayed name.
                    string accDefNo = this.db.StockAccDefWithOutBalance(this.txtDebit3.Tag.ToString()).AccDef_No;
                    try
                    {
                        sqlConnection.Open();
                    }
                    catch (Exception ex)
                    {
                    }
                    DataTable dataTable = new DataTable();
                    using (SqlCommand sqlCommand = new SqlCommand(sqlQuery, sqlConnection))
                    {
                        sqlCommand.Parameters.AddWithValue("@AccDef_No", (object)accDefNo ?? DBNull.Value);
                        using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
                            sqlDataAdapter.Fill(dataTable);
                    }
                    // If the query returns no row, Rows[0] throws and the outer catch leaves both
                    // commission fields at their previous values.
                    double commissionRate = Convert.ToDouble(dataTable.Rows[0]["BankComm_Rate"]);
                    double commissionTaxRate = Convert.ToDouble(dataTable.Rows[0]["BankComm_Tax"]);
                    // The base is the network amount times the rate percent plus the account's
                    // fixed BankComm, and tax at BankComm_Tax percent is then added on that base.
                    // Example: amount 1000, rate 2, BankComm 5 gives a base of 25; tax 15 adds
                    // 3.75, for 28.75 in total.
                    this.txtTotBankComm.Value = this.doubleInput_NetWorkLoc.Value * (commissionRate / 100.0) + (double)this.db.StockAccDefWithOutBalance(this.txtDebit3.Tag.ToString()).BankComm + (this.doubleInput_NetWorkLoc.Value * (commissionRate / 100.0) + (double)this.db.StockAccDefWithOutBalance(this.txtDebit3.Tag.ToString()).BankComm) * (commissionTaxRate / 100.0);
                    // The local value is the commission times RateValue. It is rounded to
                    // DecimalNo places when ChkStatShow reports setting 49 on, otherwise to 2.
                    this.txtTotBankCommLoc.Value = Math.Round(this.txtTotBankComm.Value * this.RateValue, SharedV.SharedSV.TString.ChkStatShow(SharedV.SharedSV.Settings_Sys.Seting, (byte)49) ? SharedV.SharedSV.DecimalNo : 2);
                }
                else
                {
                    this.txtTotBankComm.Value = 0.0;
                    this.txtTotBankCommLoc.Value = 0.0;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs checks in order and returns false at the first failure after a message. Some steps
        /// also change state: the payment amount, the tax and discount checkboxes and invalid
        /// dates.
        /// </summary>
        private bool ValidData()
        {
            if (this.textBox_ID.Text == "0" || this.textBox_ID.Text == string.Empty)
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ بدون رقم الفاتورة - السند" : "Can not save without the invoice number", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.textBox_ID.Focus();
                return false;
            }
            // A credit invoice needs a customer number unless SSSLev is "M".
            if (this.checkBox_Credit.Checked && this.txtCustNo.Text == string.Empty && SharedV.SharedSV.SSSLev != "M")
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل" : "Can not save without the customer's account number.", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.txtCustNo.Focus();
                return false;
            }
            // A zero local total is rejected unless ChkStatShow reports flag 9 on in UserPassQty.
            if (!SharedV.SharedSV.TString.ChkStatShow(SharedV.SharedSV.UserPassQty, (byte)9) && this.TxtInvTotLocCur.Value == 0.0)
            {
                MessageBox.Show(LangArEn == 0 ? "لا يمكن الحفظ والصافي يساوي صفر" : "Can not save, and the total is equal to zero", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            if (!(this.DGVSaleItems.Rows.Count > 0))
            {
                MessageBox.Show(LangArEn == 0 ? "يجب ان لا يكون الكمية فارغة .. يرجى التأكد من وجود الأصناف في الفاتورة" : "We must not be empty value .. Please make sure there are items in the bill.", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // On a cash invoice with neither a cash nor a network payment entered, the payment is
            // set to the full local total instead of blocking the save.
            if (!SharedV.SharedSV.TString.ChkStatShow(SharedV.SharedSV.UserPassQty, (byte)9) && this.checkBox_Chash.Checked && (this.txtPaymentLoc.Value <= 0.0 && this.doubleInput_NetWorkLoc.Value <= 0.0))
                this.txtPayment.Value = this.TxtInvTotLocCur.Value;
            // A credit invoice needs a credit amount or a network amount above zero. Otherwise the
            // info tab at index 1 is shown and the credit field is focused.
            if (this.checkBox_Credit.Checked && this.doubleInput_CreditLoc.Value <= 0.0 && this.doubleInput_NetWorkLoc.Value <= 0.0)
            {
                MessageBox.Show(LangArEn == 0 ? "لايمكن الحفظ كفاتورة آجلة واجمالي المدفوعات الآجلة أصغر من او يساوي الصفر " : "You can not save a bill futures and futures total payments smaller than or equal to zero", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.superTabControl_Info.SelectedTabIndex = 1;
                this.doubleInput_CreditLoc.Focus();
                return false;
            }
            // The tax checkbox follows the tax total: it is checked when the total is above zero
            // and cleared otherwise.
            if (this.txtTotTax.Value <= 0.0)
                this.checkBox_CostGaidTax.Checked = false;
            else
                this.checkBox_CostGaidTax.Checked = true;
            if (this.checkBox_CostGaidTax.Checked && this.txtTotTax.Value <= 0.0)
            {
                MessageBox.Show(LangArEn == 0 ? "لايمكن انشاء سند محاسبي بقيمة الضريبة واجمالي الضريبة يساوي صفر" : "You can not set up an accounting support tax and the total tax is equal to zero.", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.superTabControl_Info.SelectedTabIndex = 5;
                return false;
            }
            // The discount checkbox follows the discount total in the same way.
            if (this.txtTotDis.Value <= 0.0)
                this.checkBox_GaidDis.Checked = false;
            else
                this.checkBox_GaidDis.Checked = true;
            // Dates that fail CheckDate are replaced with the current Gregorian and Hijri dates in
            // "yyyy/MM/dd" form.
            if (!SharedV.SharedSV.CheckDate(this.txtGDate.Text))
                this.txtGDate.Text = this.n.FormatGreg(SharedV.SharedSV.Gdate, "yyyy/MM/dd");
            if (!SharedV.SharedSV.CheckDate(this.txtHDate.Text))
                this.txtHDate.Text = this.n.FormatHijri(SharedV.SharedSV.Hdate, "yyyy/MM/dd");
            // Only new invoices are checked against the account's sale restriction, and only when
            // SSSLev is not "M". A StopInvTyp of 1 forbids cash sales and 2 forbids credit sales.
            if (SharedV.SharedSV.SSSLev != "M" && this.State == SharedV.FormState.New)
            {
                T_AccDef accDef = this.db.StockAccDefWithOutBalance(this.txtCustNo.Text);
                if (accDef.StopInvTyp == 1)
                {
                    if (this.checkBox_Chash.Checked)
                    {
                        MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالنقدي " : "Can not complete the operation .. This is because the customer's account is not authorized to Cash Sales", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
                else if (accDef.StopInvTyp == 2 && this.checkBox_Credit.Checked)
                {
                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالآجل " : "Can not complete the operation .. This is because the customer's account is not authorized to Future Sales", SharedV.SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            return true;
        }
    }
}
