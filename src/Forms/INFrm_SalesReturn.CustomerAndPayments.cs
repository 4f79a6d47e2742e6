/*
 * These are handlers for a sales-return form. They fill the debit and credit account boxes, react
 * to a change of customer number, keep the three local-currency payment amounts adding up to the
 * total, and let the user repeat an existing return or give it a new number. Most handlers call
 * Button_Edit_Click before touching a field, so the form is in editing mode first. Each account
 * box stores the account number in Tag and the Arabic or English name in Text, chosen by LangArEn
 * or SharedSV.CurrentLang. The search handlers set shared SharedSV values before opening
 * SFrm_Search and read the chosen number after it closes.
 */
using DevComponents.DotNetBar;
using RalteRex.DbClasses.linqC;
using RalteRex.Properties;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.SqlClient;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using System.Drawing.Imaging;

namespace RalteRex.Forms
{
    public partial class INFrm_SalesReturn : Form
    {
        /// <summary>
        /// Lets the user pick the first credit account through the search dialog, but only when an
        /// invoice number is present; with textBox_ID empty nothing happens. A pick stores the
        /// account number in Tag and the name in Text, while cancelling or any failure empties
        /// both.
        /// </summary>
        private void txtCredit1_ButtonCustomClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBox_ID.Text))
            {

            }
            else
            {
                Button_Edit_Click(sender, e);
                // The column dictionary is rebuilt on every click, so entries from an earlier
                // search are dropped; Add would throw on a key that was already present.
                columns_Names_visible2.Clear();
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("AccDef_No", new ColumnDictinary("الرقم ", " No", true, string.Empty));
                columns_Names_visible2.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, string.Empty));
                columns_Names_visible2.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", true, string.Empty));
                columns_Names_visible2.Add("AccDef_ID", new ColumnDictinary(" ", " ", false, string.Empty));
                columns_Names_visible2.Add("Mobile", new ColumnDictinary("الجوال", "Mobile", false, string.Empty));


                SFrm_Search frm = new SFrm_Search();

                frm.Tag = LangArEn;
                foreach (KeyValuePair<string, ColumnDictinary> pair in columns_Names_visible2)
                {
                    // Each column is copied into the search form's own dictionary type, keeping
                    // the field name as key along with the Arabic text, English text and IfDefault
                    // flag.
                    frm.columns_Names_visible.Add(pair.Key, new SFrm_Search.SColumnDictinary(pair.Value.AText, pair.Value.EText, pair.Value.IfDefault, string.Empty));
                }
                // An SSSTyp of 0 points the search at T_AccDef with AccTyp 4; any other value uses
                // AccDefID_Setting. These shared values are set before ShowDialog so they are in
                // place while the dialog runs.
                if (SharedSV.SSSTyp == 0)
                {
                    SharedSV.SFrmTyp = "T_AccDef";
                    SharedSV.AccTyp = 4;
                }
                else
                {
                    SharedSV.SFrmTyp = "AccDefID_Setting";
                }
                frm.TopMost = true;
                // ShowDialog blocks until the search form closes, so the result read below is
                // final.
                frm.ShowDialog();
                try
                {
                    // An empty SerachNo means nothing was chosen; otherwise Serach_No is parsed
                    // with int.Parse, and a non-numeric value throws into the catch that clears
                    // the box.
                    if (frm.SerachNo != string.Empty)
                    {
                        var getdg = db.StockAccDefs(int.Parse(frm.Serach_No));
                        txtCredit1.Tag = getdg.AccDef_No;
                        // A language value of "0" or an empty one shows the Arabic name; anything
                        // else shows the English name.
                        if (SharedSV.CurrentLang.ToString() == "0" || SharedSV.CurrentLang.ToString() == string.Empty)
                            txtCredit1.Text = getdg.Arb_Des;
                        else
                            txtCredit1.Text = getdg.Eng_Des;

                    }
                    else { txtCredit1.Text = string.Empty; txtCredit1.Tag = string.Empty; }
                }
                catch { txtCredit1.Text = string.Empty; txtCredit1.Tag = string.Empty; }
            }
        }

        /// <summary>
        /// Same flow as the first credit picker, writing the chosen account into txtCredit2.
        /// </summary>
        private void txtCredit2_ButtonCustomClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBox_ID.Text))
            {

            }
            else
            {
                Button_Edit_Click(sender, e);
                columns_Names_visible2.Clear();
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("AccDef_No", new ColumnDictinary("الرقم ", " No", true, string.Empty));
                columns_Names_visible2.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, string.Empty));
                columns_Names_visible2.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", true, string.Empty));
                columns_Names_visible2.Add("AccDef_ID", new ColumnDictinary(" ", " ", false, string.Empty));
                columns_Names_visible2.Add("Mobile", new ColumnDictinary("الجوال", "Mobile", false, string.Empty));


                SFrm_Search frm = new SFrm_Search();

                frm.Tag = LangArEn;
                foreach (KeyValuePair<string, ColumnDictinary> pair in columns_Names_visible2)
                {
                    frm.columns_Names_visible.Add(pair.Key, new SFrm_Search.SColumnDictinary(pair.Value.AText, pair.Value.EText, pair.Value.IfDefault, string.Empty));
                }
                // Same source choice as in the first picker: T_AccDef with AccTyp 4 when SSSTyp is
                // 0, otherwise AccDefID_Setting.
                if (SharedSV.SSSTyp == 0)
                {
                    SharedSV.SFrmTyp = "T_AccDef";
                    SharedSV.AccTyp = 4;
                }
                else
                {
                    SharedSV.SFrmTyp = "AccDefID_Setting";
                }
                frm.TopMost = true;
                frm.ShowDialog();
                try
                {
                    // Empty SerachNo clears the box; a parse or lookup failure also clears it
                    // through the catch.
                    if (frm.SerachNo != string.Empty)
                    {
                        var getdg = db.StockAccDefs(int.Parse(frm.Serach_No));
                        txtCredit2.Tag = getdg.AccDef_No;
                        if (SharedSV.CurrentLang.ToString() == "0" || SharedSV.CurrentLang.ToString() == string.Empty)
                            txtCredit2.Text = getdg.Arb_Des;
                        else
                            txtCredit2.Text = getdg.Eng_Des;

                    }
                    else { txtCredit2.Text = string.Empty; txtCredit2.Tag = string.Empty; }
                }
                catch { txtCredit2.Text = string.Empty; txtCredit2.Tag = string.Empty; }
            }

        }

        /// <summary>
        /// Same flow as the first credit picker, writing the chosen account into txtCredit3.
        /// </summary>
        private void txtCredit3_ButtonCustomClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBox_ID.Text))
            {

            }
            else
            {
                Button_Edit_Click(sender, e);
                columns_Names_visible2.Clear();
                columns_Names_visible2.Clear();
                columns_Names_visible2.Add("AccDef_No", new ColumnDictinary("الرقم ", " No", true, string.Empty));
                columns_Names_visible2.Add("Arb_Des", new ColumnDictinary("الاسم عربي", "Arabic Name", true, string.Empty));
                columns_Names_visible2.Add("Eng_Des", new ColumnDictinary("الاسم الانجليزي", "English Name", true, string.Empty));
                columns_Names_visible2.Add("AccDef_ID", new ColumnDictinary(" ", " ", false, string.Empty));
                columns_Names_visible2.Add("Mobile", new ColumnDictinary("الجوال", "Mobile", false, string.Empty));


                SFrm_Search frm = new SFrm_Search();

                frm.Tag = LangArEn;
                foreach (KeyValuePair<string, ColumnDictinary> pair in columns_Names_visible2)
                {
                    frm.columns_Names_visible.Add(pair.Key, new SFrm_Search.SColumnDictinary(pair.Value.AText, pair.Value.EText, pair.Value.IfDefault, string.Empty));
                }
                if (SharedSV.SSSTyp == 0)
                {
                    SharedSV.SFrmTyp = "T_AccDef";
                    SharedSV.AccTyp = 4;
                }
                else
                {
                    SharedSV.SFrmTyp = "AccDefID_Setting";
                }
                frm.TopMost = true;
                frm.ShowDialog();
                try
                {
                    // Cancelling and failure both leave txtCredit3 with empty Text and Tag.
                    if (frm.SerachNo != string.Empty)
                    {
                        var getdg = db.StockAccDefs(int.Parse(frm.Serach_No));
                        txtCredit3.Tag = getdg.AccDef_No;
                        if (SharedSV.CurrentLang.ToString() == "0" || SharedSV.CurrentLang.ToString() == string.Empty)
                            txtCredit3.Text = getdg.Arb_Des;
                        else
                            txtCredit3.Text = getdg.Eng_Des;

                    }
                    else { txtCredit3.Text = string.Empty; txtCredit3.Tag = string.Empty; }
                }
                catch { txtCredit3.Text = string.Empty; txtCredit3.Tag = string.Empty; }
            }

        }


        /// <summary>
        /// A non-empty customer number locks the name, phone, address and mobile boxes and fills
        /// the mobile number and p_TaxVan_Customer from that account. Clearing the number unlocks
        /// those boxes again.
        /// </summary>
        private void txtCustNo_TextChanged(object sender, EventArgs e)
        {
            if (txtCustNo.Text != string.Empty)
            {
                txtCustName.ReadOnly = true;
                txtTele.ReadOnly = true;
                txtAddress.ReadOnly = true;
                text_Mobile.ReadOnly = true;
                try
                {
                    // Lookup errors are swallowed and empty the mobile number and tax number.
                    var account = db.StockAccDefsByAcNO(txtCustNo.Text);
                    text_Mobile.Text = account.Mobile;

                    // A null TaxNo is stored as an empty string, so p_TaxVan_Customer is never
                    // null after a successful lookup.
                    if (account.TaxNo == null)
                        p_TaxVan_Customer = "";
                    else
                        p_TaxVan_Customer = Convert.ToString(account.TaxNo);
                }
                catch { text_Mobile.Text = p_TaxVan_Customer = ""; }

            }
            else
            {
                txtCustName.ReadOnly = false;
                txtTele.ReadOnly = false;
                // Only the mobile box is emptied here; name, phone and address keep whatever text
                // they already had.
                text_Mobile.Text = string.Empty;
                text_Mobile.ReadOnly = false;
                txtAddress.ReadOnly = false;
            }
        }

        /// <summary>
        /// Copies the customer's own account into the first debit box, with the code in Tag and the
        /// name by language in Text. Nothing happens without a customer number.
        /// </summary>
        private void button_CustD1_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCustNo.Text))
            {
                Button_Edit_Click(sender, e);
                txtDebit1.Tag = txtCustNo.Text;
                // Only one branch of the conditional runs, so SelectAccRootByCode is queried once
                // per click.
                txtDebit1.Text = LangArEn == 0 ? db.SelectAccRootByCode(txtCustNo.Text).Arb_Des : db.SelectAccRootByCode(txtCustNo.Text).Eng_Des;
            }
        }

        /// <summary>
        /// Same as the first debit button, for txtDebit2.
        /// </summary>
        private void button_CustD2_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCustNo.Text))
            {
                Button_Edit_Click(sender, e);
                txtDebit2.Tag = txtCustNo.Text;
                txtDebit2.Text = LangArEn == 0 ? db.SelectAccRootByCode(txtCustNo.Text).Arb_Des : db.SelectAccRootByCode(txtCustNo.Text).Eng_Des;
            }
        }

        /// <summary>
        /// Same as the first debit button, for txtDebit3.
        /// </summary>
        private void button_CustD3_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCustNo.Text))
            {
                Button_Edit_Click(sender, e);
                txtDebit3.Tag = txtCustNo.Text;
                txtDebit3.Text = LangArEn == 0 ? db.SelectAccRootByCode(txtCustNo.Text).Arb_Des : db.SelectAccRootByCode(txtCustNo.Text).Eng_Des;
            }
        }

        /// <summary>
        /// Puts the customer's account into the first credit box, replacing any account picked
        /// through the search dialog.
        /// </summary>
        private void button_CustC1_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCustNo.Text))
            {
                Button_Edit_Click(sender, e);
                txtCredit1.Tag = txtCustNo.Text;
                txtCredit1.Text = LangArEn == 0 ? db.SelectAccRootByCode(txtCustNo.Text).Arb_Des : db.SelectAccRootByCode(txtCustNo.Text).Eng_Des;
            }
        }

        /// <summary>
        /// Same as the first credit button, for txtCredit2.
        /// </summary>
        private void button_CustC2_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCustNo.Text))
            {
                Button_Edit_Click(sender, e);
                txtCredit2.Tag = txtCustNo.Text;
                txtCredit2.Text = LangArEn == 0 ? db.SelectAccRootByCode(txtCustNo.Text).Arb_Des : db.SelectAccRootByCode(txtCustNo.Text).Eng_Des;
            }
        }

        /// <summary>
        /// Same as the first credit button, for txtCredit3.
        /// </summary>
        private void button_CustC3_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCustNo.Text))
            {
                Button_Edit_Click(sender, e);
                txtCredit3.Tag = txtCustNo.Text;
                txtCredit3.Text = LangArEn == 0 ? db.SelectAccRootByCode(txtCustNo.Text).Arb_Des : db.SelectAccRootByCode(txtCustNo.Text).Eng_Des;
            }
        }


        /// <summary>
        /// Shows the last selling price and unit of an item. It takes the newest invoice of the
        /// current InvTyp that contains the item, reloads that header, and reads the last matching
        /// line. The price is divided by RateValue and rounded to DecimalNo places when setting 49
        /// is on, or to 3 places otherwise. For example, a price of 115 with a RateValue of 3.75
        /// gives 30.666…, shown as 30.667.
        /// </summary>
        private void LastPrice(T_Item vItm)
        {
            try
            {

                // Sorting by InvHed_ID descending makes First() the newest header that has this
                // item.
                var itemLines = db.T_INVDETs.Where(t => t.T_INVHED.InvTyp == SharedSV.InvTyp).Where(t => t.ItmNo == vItm.Itm_No).OrderByDescending(t => t.T_INVHED.InvHed_ID).Select(t => new { t.InvNo, t.Price, t.ItmUnt, t.ItmUntE, t.InvSer }).ToList();
                if (itemLines.Count > 0)
                {
                    var Gethed = db.StockInvHead(SharedSV.InvTyp, itemLines.First().InvNo);
                    txtLPrice.Text = Math.Round((double)(Gethed.T_INVDETs.Where(g => g.ItmNo == vItm.Itm_No).Last().Price.Value / RateValue), SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 49) ? SharedSV.DecimalNo : 3).ToString();
                    // The unit comes from the same last matching line as the price, in Arabic or
                    // English by LangArEn.
                    txtUnit.Text = LangArEn == 0 ? Gethed.T_INVDETs.Where(g => g.ItmNo == vItm.Itm_No).Last().ItmUnt : Gethed.T_INVDETs.Where(g => g.ItmNo == vItm.Itm_No).Last().ItmUntE;
                }
                else
                {
                    // With no earlier invoice for the item, and on any error, the price shows 0
                    // and the unit is emptied.
                    txtLPrice.Text = "0";
                    txtUnit.Text = string.Empty;
                }
            }
            catch
            {
                txtLPrice.Text = "0";
                txtUnit.Text = string.Empty;
            }
        }

        /// <summary>
        /// Keeps cash, network and credit adding up to the total when the network amount changes.
        /// If neither other amount is positive, cash gets the remainder; if exactly one is
        /// positive, that one gets it; if both are positive, nothing changes. For example, a total
        /// of 100 with network 30, cash 50 and credit 0 sets cash to 70.
        /// </summary>
        private void doubleInput_NetWorkLoc_Leave(object sender, EventArgs e)
        {
            try
            {
                if (doubleInput_NetWorkLoc.Value > 0)
                {
                    if (txtPaymentLoc.Value > 0 || doubleInput_CreditLoc.Value > 0)
                    {
                        if (!(txtPaymentLoc.Value > 0 && doubleInput_CreditLoc.Value > 0))
                        {
                            if (txtPaymentLoc.Value > 0)
                                txtPaymentLoc.Value = txtTotalAmLoc.Value - doubleInput_NetWorkLoc.Value;
                            else doubleInput_CreditLoc.Value = txtTotalAmLoc.Value - doubleInput_NetWorkLoc.Value;
                        }
                    }
                    else txtPaymentLoc.Value = txtTotalAmLoc.Value - doubleInput_NetWorkLoc.Value;
                }
            }
            catch
            {
                doubleInput_NetWorkLoc.Value = 0;
                // After an error the network amount is reset to 0 and this handler is detached
                // from the box's Leave event.
                doubleInput_NetWorkLoc.Leave -= doubleInput_NetWorkLoc_Leave;
            }
        }

        /// <summary>
        /// Mirror of the network handler, driven by the cash amount. When neither other amount is
        /// positive, the remainder goes to network, not credit. For example, a total of 200 with
        /// cash 120 sets network to 80.
        /// </summary>
        private void txtPaymentLoc_Leave(object sender, EventArgs e)
        {
            try
            {
                if (txtPaymentLoc.Value > 0)
                {
                    if (doubleInput_CreditLoc.Value > 0 || doubleInput_NetWorkLoc.Value > 0)
                    {
                        if (!(doubleInput_CreditLoc.Value > 0 && doubleInput_NetWorkLoc.Value > 0))
                        {
                            if (doubleInput_CreditLoc.Value > 0)
                                doubleInput_CreditLoc.Value = txtTotalAmLoc.Value - txtPaymentLoc.Value;
                            else doubleInput_NetWorkLoc.Value = txtTotalAmLoc.Value - txtPaymentLoc.Value;
                        }
                    }
                    else doubleInput_NetWorkLoc.Value = txtTotalAmLoc.Value - txtPaymentLoc.Value;
                }
            }
            catch
            {
                txtPaymentLoc.Value = 0;
                // After an error, cash is set to 0 and this handler is removed from the box's
                // Leave event.
                txtPaymentLoc.Leave -= txtPaymentLoc_Leave;
            }
        }

        /// <summary>
        /// Mirror of the other two, driven by the credit amount, with cash taking the remainder by
        /// default. For example, a total of 100 with credit 40, network 25 and cash 0 changes
        /// network, the only positive one, to 60.
        /// </summary>
        private void doubleInput_CreditLoc_Leave(object sender, EventArgs e)
        {
            try
            {
                if (doubleInput_CreditLoc.Value > 0)
                {
                    if (txtPaymentLoc.Value > 0 || doubleInput_NetWorkLoc.Value > 0)
                    {
                        if (!(txtPaymentLoc.Value > 0 && doubleInput_NetWorkLoc.Value > 0))
                        {
                            if (txtPaymentLoc.Value > 0)
                                txtPaymentLoc.Value = txtTotalAmLoc.Value - doubleInput_CreditLoc.Value;
                            else doubleInput_NetWorkLoc.Value = txtTotalAmLoc.Value - doubleInput_CreditLoc.Value;
                        }
                    }
                    else txtPaymentLoc.Value = txtTotalAmLoc.Value - doubleInput_CreditLoc.Value;
                }
            }
            catch
            {
                doubleInput_CreditLoc.Value = 0;
                doubleInput_CreditLoc.Leave -= doubleInput_CreditLoc_Leave;
            }
        }

        /// <summary>
        /// This only acts while the lock switch is editable. A record with AdminLock set gets
        /// CanEdit granted when the switch is on and editing was not yet allowed, and then edit
        /// mode is entered. A null AdminLock counts as false.
        /// </summary>
        private void switchButton_Lock_Click(object sender, EventArgs e)
        {
            if (!switchButton_Lock.IsReadOnly)
            {
                try
                {
                    if ((data_this.AdminLock ?? false) && switchButton_Lock.Value && !CanEdit)
                    {
                        CanEdit = true;
                    }
                    Button_Edit_Click(sender, e);
                }
                catch
                {
                    // If entering edit mode fails, the switch is turned back off.
                    switchButton_Lock.Value = false;
                }
            }
        }

        /// <summary>
        /// Every toggle reloads the current user's permission ID into Permmission.
        /// </summary>
        private void switchButton_Lock_ValueChanged(object sender, EventArgs e)
        {

            Permmission = dbc.Get_PermissionID(SharedSV.UserID);
        }

        /// <summary>
        /// Starts a new return as a copy of the one shown. Button_Add_Click opens a new record,
        /// then SetData loads the old header while RepetitionSts is true, and a fresh empty
        /// T_GDHEAD replaces _GdHead.
        /// </summary>
        private void button_Repetition_Click(object sender, EventArgs e)
        {
            try
            {
                // The number is read before Button_Add_Click runs, so it is the number on screen
                // when the button was pressed.
                var invNo = textBox_ID.Text;
                if (!string.IsNullOrEmpty(invNo))
                {
                    Button_Add_Click(sender, e);
                    RepetitionSts = true;
                    SetData(db.StockInvHead(SharedSV.InvTyp, invNo));

                    _GdHead = new T_GDHEAD();
                }
            }
            catch (Exception ss)
            {
                SharedSV.DebLog.writeLog("button_Repetition_Click:", ss, true);
                MessageBox.Show(ss.Message);
            }
            // Both flags are reset after the try/catch, so they are false again whether the copy
            // worked or not.
            RepetitionSts = false;
            ReverseSts = false;
        }

        /// <summary>
        /// Renumbers the current invoice. This is allowed only in Edit state, with a number
        /// present, CanEdit true and the lock switch off. Empty input cancels without changes.
        /// </summary>
        private void textBox_ID_ButtonCustomClick(object sender, EventArgs e)
        {
            if (State == FormState.Edit && !string.IsNullOrEmpty(textBox_ID.Text) && CanEdit && !switchButton_Lock.Value)
            {
                var vNewNo = GetInputSpace.GetINputDaialug.mostrar(LangArEn == 0 ? "أدخل رقم الفاتورة الجديد : " : "Insert New Invoice No : ", LangArEn == 0 ? "تعديل رقم فاتورة" : "Invoice No Edite");
                if (string.IsNullOrEmpty(vNewNo))
                    return;
                // Text that does not parse, such as "12a", becomes 0, so it is rejected along with
                // zero and negative numbers.
                int vNo = 0;
                try
                {
                    vNo = int.Parse(vNewNo);
                }
                catch
                {
                    vNo = 0;
                }
                if (vNo <= 0)
                {
                    MessageBox.Show(LangArEn == 0 ? " يجب استخدام الأرقام فقط لتعيين رقم الفاتورة" : "Numbers must be used only to set the invoice number"
                        , SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    textBox_ID.Focus();
                    return;
                }
                try
                {
                    // The new number is checked against the typed text of undeleted invoices
                    // (IfDel 0) of the same InvTyp, and any match is refused.
                    var sameNumber = (from t in db.T_INVHEDs where t.InvNo == vNewNo && t.InvTyp == SharedSV.InvTyp && t.IfDel == 0 select t).ToList();
                    if (sameNumber.Count > 0)
                    {
                        MessageBox.Show(LangArEn == 0 ? " رقم الفاتورة مكرر يرجى تغييره" : "The invoice number is repeated, please change it"
                , SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        textBox_ID.Focus();
                        return;
                    }

                    // TextChanged is detached while the new number is written, so setting Text
                    // does not run textBox_ID_TextChanged. It is re-attached after saving and also
                    // in the catch.
                    textBox_ID.TextChanged -= textBox_ID_TextChanged;
                    // _StopMove is false during the save and is set back to true after both
                    // success and failure.
                    _StopMove = false;
                    textBox_ID.Text = vNewNo;
                    State = FormState.Edit;
                    // The return tag is set to 0 and Save is enabled, so Button_Save_Click stores
                    // the record under the new number.
                    ButReturn.Tag = 0;
                    Button_Save.Enabled = true;
                    Button_Save_Click(sender, e);
                    textBox_ID.TextChanged += textBox_ID_TextChanged;

                }
                catch (Exception ss)
                {
                    textBox_ID.TextChanged += textBox_ID_TextChanged;
                    SharedSV.DebLog.writeLog("textBox_ID_ButtonCustomClick:", ss, true);
                    MessageBox.Show(LangArEn == 0 ? "حصل خطأ ما .. لم يتم عملية التعديل بنجاح" : "Error .. Editing is not Done"
                       , SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    MessageBox.Show(ss.Message);
                }
                _StopMove = true;
            }
        }

        /// <summary>
        /// Only digits, backspace and '.' are accepted from the keyboard; other keys are discarded
        /// by setting Handled. Pasted text does not raise KeyPress, so it is not filtered here.
        /// </summary>
        private void txtCustNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != Convert.ToChar(Keys.Back) && e.KeyChar != '.')
                e.Handled = true;
        }
    }
}
