/*
 * Posts three two-line journal entries for a sales invoice (tax, discount and commission) and
 * sends an SMS through an HTTP gateway. Each Create method saves or reloads an entry header
 * through a LINQ to SQL context. Then, inside one db_i transaction, it deletes that header's old
 * detail lines and inserts a line holding the negated total and a line holding the total, so the
 * two lines sum to zero. The header's id is then kept on data_this, so a later call updates the
 * same entry instead of adding one. SendMobileMessage picks a message template from the settings
 * string, checks the mobile number, hex-encodes the text with ConvertToUnicode, posts it with
 * SendMessage and reports the gateway's reply through ShowResult.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using DevComponents.DotNetBar.SuperGrid;
using DevExpress.XtraEditors;
using System.Drawing.Drawing2D;
using Framework.Data;
using linqC = RalteRex.DbClasses.linqC;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace RalteRex.Forms
{
    public partial class INFrm_SaleCar : Form
    {
        #region قيد الضريبة
        private void CreateCostGaidTax(string AccCrdt_Cost, string AccDbt_Cost)
        {
            // db_i runs the detail-line stored procedures inside its own transaction, separate
            // from the LINQ to SQL context that saves the header.
            Framework.Data.IDatabase db_i = Framework.Data.Database.GetDatabase(SharedSV.BranchCS);

            using (linqC.User_DataDataContext db = new linqC.User_DataDataContext(SharedSV.BranchCS))
            {
                // A fresh entity is assigned first; in the update branch it is replaced by the
                // loaded header, so GetDataGdCostTax fills whichever header will be saved.
                _GdHeadCostTax = new linqC.T_GDHEAD();

                #region رأس القيد الخاص بقيمة الضريبة
                // A null id means no tax entry has been recorded for this invoice yet.
                if (data_this.TaxGaidID == null)
                {
                    GetDataGdCostTax();
                    _GdHeadCostTax.DATE_CREATED = DateTime.Now;
                    db.T_GDHEADs.InsertOnSubmit(_GdHeadCostTax);
                    // The header is submitted before db_i's transaction starts, so it already has
                    // the gdhead_ID that the detail inserts below reference.
                    db.SubmitChanges();
                    // Nothing to delete on this branch: a header created a moment ago has no
                    // detail lines.
                    db_i.StartTransaction();

                }
                else
                {
                    // First() throws if the stored id matches no header, which ends the method
                    // before any detail line is touched.
                    _GdHeadCostTax = db.StockGdHeadid(data_this.TaxGaidID.Value).First();
                    GetDataGdCostTax();
                    db.Log = SharedSV.DebugLog;
                    // Saves the header fields GetDataGdCostTax just set. With ContinueOnConflict
                    // every change is attempted and conflicts are reported together at the end.
                    db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                    db_i.StartTransaction();
                    // Deletes go through db_i, not the context, so the T_GDDETs collection indexed
                    // here does not shrink during the loop; every old line of the header is
                    // removed before the new pair is added.
                    for (int i = 0; i < _GdHeadCostTax.T_GDDETs.Count; i++)
                    {
                        db_i.ClearParameters();
                        db_i.AddParameter("GDDET_ID", DbType.Int32, _GdHeadCostTax.T_GDDETs[i].GDDET_ID);
                        db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_DELETE");
                    }
                }
                #endregion
                #region تفاصيل القيد الخاص بقيمة الضريبة
                // Both detail lines are committed together, in the one transaction with the deletes
                // of the old lines.
                db_i.ClearParameters();
                db_i.AddParameter("GDDET_ID", DbType.Int32, 0);
                db_i.AddParameter("gdID", DbType.Int32, _GdHeadCostTax.gdhead_ID);
                db_i.AddParameter("gdNo", DbType.String, textBox_ID.Text);
                // The invoice-type words in each template are replaced by the names in
                // _InvSetting, then the invoice number is appended. With InvNamE "Cash Invoice"
                // and number 17, the English text reads "Tax Value To Cash Invoice No : 17".
                db_i.AddParameter("gdDes", DbType.String, "سند بقيمة الضريبة لفاتورة مبيعات رقم : ".Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                db_i.AddParameter("gdDesE", DbType.String, "Tax Value To Sales Invoice No : ".Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                db_i.AddParameter("recptTyp", DbType.String, "1");
                db_i.AddParameter("AccNo", DbType.String, AccCrdt_Cost);
                db_i.AddParameter("AccName", DbType.String, "");
                db_i.AddParameter("gdValue", DbType.Double, (0 - txtTotTax.Value));
                db_i.AddParameter("recptNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("Lin", DbType.Int32, 1);
                db_i.AddParameter("AccNoDestruction", DbType.String, null);
                db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");

                db_i.ClearParameters();
                db_i.AddParameter("GDDET_ID", DbType.Int32, 0);
                db_i.AddParameter("gdID", DbType.Int32, _GdHeadCostTax.gdhead_ID);
                db_i.AddParameter("gdNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("gdDes", DbType.String, "سند بقيمة الضريبة لفاتورة مبيعات رقم : ".Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                db_i.AddParameter("gdDesE", DbType.String, "Tax Value To Sales Invoice No : ".Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                db_i.AddParameter("recptTyp", DbType.String, "1");
                db_i.AddParameter("AccNo", DbType.String, AccDbt_Cost);
                db_i.AddParameter("AccName", DbType.String, "");
                db_i.AddParameter("gdValue", DbType.Double, (txtTotTax.Value));
                db_i.AddParameter("recptNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("Lin", DbType.Int32, 2);
                db_i.AddParameter("AccNoDestruction", DbType.String, null);
                db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                db_i.EndTransaction();
                #endregion

            }
            // Clears dbInstance and then calls the invoice-number handler directly with null
            // sender and args, so that handler must accept nulls.
            dbInstance = null;
            textBox_ID_TextChanged(null, null);
            // Recording the header id makes the next call for this invoice take the update branch
            // and rewrite this entry rather than create a second one.
            data_this.TaxGaidID = _GdHeadCostTax.gdhead_ID;
            // This db is the form-level member: the local context of the same name went out of
            // scope with the using block.
            db.Log = SharedSV.DebugLog;
            // Submits through that form-level context, which persists the TaxGaidID just set if
            // data_this is tracked by it.
            db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);


        }
        #endregion
        #region قيد الخصم
        private void CreateCostGaidDis(string AccCrdt_Cost, string AccDbt_Cost)
        {
            Framework.Data.IDatabase db_i = Framework.Data.Database.GetDatabase(SharedSV.BranchCS);

            using (linqC.User_DataDataContext db = new linqC.User_DataDataContext(SharedSV.BranchCS))
            {
                _GdHeadCostDis = new linqC.T_GDHEAD();

                #region رأس القيد الخاص بقيمة الخصم
                // DisGaidID1 null means no discount entry exists yet for this invoice.
                if (data_this.DisGaidID1 == null)
                {
                    GetDataGdCostDis();
                    _GdHeadCostDis.DATE_CREATED = DateTime.Now;
                    db.T_GDHEADs.InsertOnSubmit(_GdHeadCostDis);
                    // Submitted before the transaction starts so that gdhead_ID is set for the
                    // detail inserts.
                    db.SubmitChanges();
                    db_i.StartTransaction();

                }
                else
                {
                    // Throws if no header matches DisGaidID1, before any detail line is deleted.
                    _GdHeadCostDis = db.StockGdHeadid(data_this.DisGaidID1.Value).First();
                    GetDataGdCostDis();
                    db.Log = SharedSV.DebugLog;
                    db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                    db_i.StartTransaction();
                    // Removes every existing detail line of the header, inside the same
                    // transaction that inserts the replacements.
                    for (int i = 0; i < _GdHeadCostDis.T_GDDETs.Count; i++)
                    {
                        db_i.ClearParameters();
                        db_i.AddParameter("GDDET_ID", DbType.Int32, _GdHeadCostDis.T_GDDETs[i].GDDET_ID);
                        db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_DELETE");
                    }
                }
                #endregion
                #region تفاصيل القيد الخاص بقيمة الخصم
                db_i.ClearParameters();
                db_i.AddParameter("GDDET_ID", DbType.Int32, 0);
                db_i.AddParameter("gdID", DbType.Int32, _GdHeadCostDis.gdhead_ID);
                db_i.AddParameter("gdNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("gdDes", DbType.String, "سند بقيمة الخصم لفاتورة مبيعات رقم : ".Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                db_i.AddParameter("gdDesE", DbType.String, "Discount Value To Sales Invoice No : ".Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                db_i.AddParameter("recptTyp", DbType.String, "1");
                db_i.AddParameter("AccNo", DbType.String, AccCrdt_Cost);
                db_i.AddParameter("AccName", DbType.String, "");
                // Negated discount on the first account; the second line's positive value balances
                // it to zero.
                db_i.AddParameter("gdValue", DbType.Double, (0 - txtTotDis.Value));
                db_i.AddParameter("recptNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("Lin", DbType.Int32, 1);
                db_i.AddParameter("AccNoDestruction", DbType.String, null);
                db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");

                db_i.ClearParameters();
                db_i.AddParameter("GDDET_ID", DbType.Int32, 0);
                db_i.AddParameter("gdID", DbType.Int32, _GdHeadCostDis.gdhead_ID);
                db_i.AddParameter("gdNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("gdDes", DbType.String, "سند بقيمة الخصم لفاتورة مبيعات رقم : ".Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                db_i.AddParameter("gdDesE", DbType.String, "Discount Value To Sales Invoice No : ".Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                db_i.AddParameter("recptTyp", DbType.String, "1");
                db_i.AddParameter("AccNo", DbType.String, AccDbt_Cost);
                db_i.AddParameter("AccName", DbType.String, "");
                db_i.AddParameter("gdValue", DbType.Double, (txtTotDis.Value));
                db_i.AddParameter("recptNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("Lin", DbType.Int32, 2);
                db_i.AddParameter("AccNoDestruction", DbType.String, null);
                db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                // Commits the deletes and both inserts together.
                db_i.EndTransaction();
                #endregion

            }
            dbInstance = null;
            textBox_ID_TextChanged(null, null);
            // Stored so the next call for this invoice updates this entry instead of adding one.
            data_this.DisGaidID1 = _GdHeadCostDis.gdhead_ID;
            // Form-level db again, not the disposed local context.
            db.Log = SharedSV.DebugLog;
            db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);


        }
        #endregion
        #region قيد العمولة
        /// <summary>
        /// Same steps for the bank commission. The id is kept in data_this.CommGaidID and the
        /// amount is txtTotBankComm.Value. A commission of 12.5 becomes -12.5 on AccCrdt_Cost and
        /// +12.5 on AccDbt_Cost.
        /// </summary>
        private void CreateCostGaidComm(string AccCrdt_Cost, string AccDbt_Cost)
        {
            Framework.Data.IDatabase db_i = Framework.Data.Database.GetDatabase(SharedSV.BranchCS);

            using (linqC.User_DataDataContext db = new linqC.User_DataDataContext(SharedSV.BranchCS))
            {
                _GdHeadCostComm = new linqC.T_GDHEAD();

                #region رأس القيد الخاص بقيمة العمولة
                // CommGaidID null means no commission entry exists yet.
                if (data_this.CommGaidID == null)
                {
                    GetDataGdCostComm();
                    _GdHeadCostComm.DATE_CREATED = DateTime.Now;
                    db.T_GDHEADs.InsertOnSubmit(_GdHeadCostComm);
                    // Saved first so that gdhead_ID exists before db_i inserts lines against it.
                    db.SubmitChanges();
                    db_i.StartTransaction();

                }
                else
                {
                    // Throws if no header matches CommGaidID.
                    _GdHeadCostComm = db.StockGdHeadid(data_this.CommGaidID.Value).First();
                    GetDataGdCostComm();
                    db.Log = SharedSV.DebugLog;
                    db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                    db_i.StartTransaction();
                    // Clears all old commission lines before the new pair is written.
                    for (int i = 0; i < _GdHeadCostComm.T_GDDETs.Count; i++)
                    {
                        db_i.ClearParameters();
                        db_i.AddParameter("GDDET_ID", DbType.Int32, _GdHeadCostComm.T_GDDETs[i].GDDET_ID);
                        db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_DELETE");
                    }
                }
                #endregion
                #region تفاصيل القيد الخاص بقيمة العمولة
                db_i.ClearParameters();
                db_i.AddParameter("GDDET_ID", DbType.Int32, 0);
                db_i.AddParameter("gdID", DbType.Int32, _GdHeadCostComm.gdhead_ID);
                db_i.AddParameter("gdNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("gdDes", DbType.String, "سند بقيمة العمولة لفاتورة مبيعات رقم : ".Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                db_i.AddParameter("gdDesE", DbType.String, "Commition Value To Sales Invoice No : ".Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                db_i.AddParameter("recptTyp", DbType.String, "1");
                db_i.AddParameter("AccNo", DbType.String, AccCrdt_Cost);
                db_i.AddParameter("AccName", DbType.String, "");
                db_i.AddParameter("gdValue", DbType.Double, (0 - txtTotBankComm.Value));
                db_i.AddParameter("recptNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("Lin", DbType.Int32, 1);
                db_i.AddParameter("AccNoDestruction", DbType.String, null);
                db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");

                db_i.ClearParameters();
                db_i.AddParameter("GDDET_ID", DbType.Int32, 0);
                db_i.AddParameter("gdID", DbType.Int32, _GdHeadCostComm.gdhead_ID);
                db_i.AddParameter("gdNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("gdDes", DbType.String, "سند بقيمة العمولة لفاتورة مبيعات رقم : ".Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                db_i.AddParameter("gdDesE", DbType.String, "Commition Value To Sales Invoice No : ".Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                db_i.AddParameter("recptTyp", DbType.String, "1");
                db_i.AddParameter("AccNo", DbType.String, AccDbt_Cost);
                db_i.AddParameter("AccName", DbType.String, "");
                db_i.AddParameter("gdValue", DbType.Double, (txtTotBankComm.Value));
                db_i.AddParameter("recptNo", DbType.String, textBox_ID.Text);
                db_i.AddParameter("Lin", DbType.Int32, 2);
                db_i.AddParameter("AccNoDestruction", DbType.String, null);
                db_i.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                // Commits the deletes and both inserts as one unit.
                db_i.EndTransaction();
                #endregion

            }
            dbInstance = null;
            textBox_ID_TextChanged(null, null);
            // Kept so a repeated call rewrites this same commission entry.
            data_this.CommGaidID = _GdHeadCostComm.gdhead_ID;
            // Refers to the form-level db; the using block's context is already disposed.
            db.Log = SharedSV.DebugLog;
            db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);


        }
        #endregion
        /// <summary>
        /// Returns true only when the gateway answers exactly "1". It returns false with no message
        /// box when the chosen template is empty. It shows an error box and returns false for a
        /// malformed number or any exception.
        /// </summary>
        private bool SendMobileMessage(string _Moile)
        {
            try
            {
                string SmsMessage = "";
                try
                {
                    // The character at index 40 of Seting selects the template: 0 to 3 map to
                    // smsMessage1 to smsMessage4. Any other digit leaves SmsMessage empty, so the
                    // method returns false below. A Seting whose 41st character is '2' picks
                    // smsMessage3.
                    if (int.Parse(_SysSetting.Seting.Substring(40, 1)) == 0)
                    {
                        SmsMessage = _SysSetting.smsMessage1 == null ? "" : _SysSetting.smsMessage1;
                    }
                    else if (int.Parse(_SysSetting.Seting.Substring(40, 1)) == 1)
                    {
                        SmsMessage = _SysSetting.smsMessage2 == null ? "" : _SysSetting.smsMessage2;
                    }
                    else if (int.Parse(_SysSetting.Seting.Substring(40, 1)) == 2)
                    {
                        SmsMessage = _SysSetting.smsMessage3 == null ? "" : _SysSetting.smsMessage3;
                    }
                    else if (int.Parse(_SysSetting.Seting.Substring(40, 1)) == 3)
                    {
                        SmsMessage = _SysSetting.smsMessage4 == null ? "" : _SysSetting.smsMessage4;
                    }
                }
                catch
                {
                    // Reached when Seting is null, shorter than 41 characters, or holds a
                    // non-digit at index 40; it falls back to the first template.
                    SmsMessage = _SysSetting.smsMessage1 == null ? "" : _SysSetting.smsMessage1;
                }

                // No text to send: the method returns false without telling the user.
                if (string.IsNullOrEmpty(SmsMessage))
                    return false;

                #region فحص صحة الأرقام

                // Requires exactly ten digits and nothing else. Without ECMAScript mode, \d also
                // matches other Unicode decimal digits, so the "05" check below is what pins the
                // first two characters to ASCII.
                Regex regexMiddleNumbers = new Regex(@"^\d{10}$");
                Match matchMiddleNumbers = regexMiddleNumbers.Match(_Moile);

                if (!matchMiddleNumbers.Success)
                {
                    _Moile = "";
                    MessageBox.Show(LangArEn == 0 ? "لم يتم ارسال رسالة نصية الى جوال المدير .. يرجى التأكد من صحة بيانات إعدادات الرسائل النصية" :
                        "SMS Message was not sent to the Boss .. Please make sure the settings information is correct.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Only numbers of the form 05 followed by eight digits pass both checks.
                if (!_Moile.StartsWith("05"))
                {
                    _Moile = "";
                    MessageBox.Show(LangArEn == 0 ? "لم يتم ارسال رسالة نصية الى جوال المدير .. يرجى التأكد من صحة بيانات إعدادات الرسائل النصية" :
                         "SMS Message was not sent to the Boss .. Please make sure the settings information is correct.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                #endregion

                // Drops the leading 0 and prefixes 966: "0551234567" becomes "966551234567".
                string internationalNumber = "966" + _Moile.Substring(1);

                // هذه بيانات الدخول إلى حساب موبايلي

                string sms_res = SendMessage(SharedSV.Settings_Sys.smsUserName, SharedSV.Settings_Sys.smsPass,
                   ConvertToUnicode(SmsMessage),
                          SharedSV.Settings_Sys.smsSenderName.Trim(), internationalNumber);

                // ShowResult shows a box for every reply except "1"; success is still decided by
                // the comparison below.
                ShowResult(sms_res);
                if (sms_res != "1")
                    return false;
                return true;
            }
            catch (Exception)
            {
                // Catches failures from SendMessage, such as connection or HTTP errors, and a null
                // sender name, whose Trim throws.
                MessageBox.Show(LangArEn == 0 ? "لم يتم ارسال رسالة نصية الى جوال المدير .. يرجى التأكد من صحة بيانات إعدادات الرسائل النصية" :
                      "SMS Message was not sent to the Boss .. Please make sure the settings information is correct.", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Posts the form-encoded fields to the URL in the SmsGateway setting and returns the
        /// response body as text, unparsed. It throws on connection failures and on HTTP error
        /// statuses, which GetResponse raises as WebException.
        /// </summary>
        public string SendMessage(string username, string password, string msg, string sender, string numbers)
        {
            HttpWebRequest my_req = (HttpWebRequest)HttpWebRequest.Create(Properties.Settings.Default.SmsGateway);
            // The HttpWebRequest class is used to make HTTP method calls (GET, POST, DELETE and so on) to communicate with a web service. In this case, it will be communicating with the 'msgSend' resource.
            my_req.Method = "POST";
            // This means you want to use the HTTP 'POST' method for communication with the 'msgSend' resource.
            my_req.ContentType = "application/x-www-form-urlencoded";
            // This is required for all POST operations. It tells the service that the body (data following empty line) should be spilt up into a series of name/value (key and value) pairs.
            string API_result;
            string numbers_post = "";

            // Every value is escaped with Uri.EscapeDataString, and a null username, password,
            // sender or message becomes empty. The fixed applicationType=61 field is sent with
            // every request.
            string parameters = "mobile=" + Uri.EscapeDataString(username ?? "") + "&password=" + Uri.EscapeDataString(password ?? "") + "&numbers=" + Uri.EscapeDataString(String.IsNullOrEmpty(numbers_post) ? numbers : numbers_post + "," + numbers) + "&sender=" + Uri.EscapeDataString(sender ?? "") + "&msg=" + Uri.EscapeDataString(msg ?? "") + "&applicationType=61";

            // Escaping leaves only ASCII characters, so the character count equals the number of
            // bytes written with Encoding.ASCII below.
            my_req.ContentLength = parameters.Length;

            //Inserts the 'posted' data into the request stream.
            StreamWriter requestWriter = new StreamWriter(my_req.GetRequestStream(), Encoding.ASCII);

            requestWriter.Write(parameters);

            // Closing the writer flushes the body and closes the request stream, which has to
            // happen before GetResponse is called.
            requestWriter.Close();

            //Sends the request and Gets the response from the service server

            StreamReader responseReader = new StreamReader(my_req.GetResponse().GetResponseStream());
            // The whole body is returned; the caller compares it as a string, with "1" meaning
            // success.
            API_result = responseReader.ReadToEnd();

            responseReader.Close();
            return API_result;

        }
        /// <summary>
        /// Maps the gateway's status codes to fixed Arabic explanations in a message box. "1" shows
        /// nothing and any unlisted reply is shown verbatim. It only informs the user and returns
        /// nothing.
        /// </summary>
        private void ShowResult(string res)
        {
            switch (res)
            {
                case "1":
                    break;

                case "2":
                    MessageBox.Show("إن رصيدك لدى برو MINEMEX قد إنتهى ولم يعد به أي رسائل. (لحل المشكلة قم بشحن رصيدك من الرسائل لدى برو RalteRex. لشحن رصيدك إتبع تعليمات شحن الرصيد)");
                    break;

                case "3":
                    MessageBox.Show("إن رصيدك الحالي لا يكفي لإتمام عملية الإرسال. (لحل المشكلة قم بشحن رصيدك من الرسائل لدى برو RalteRex. لشحن رصيدك إتبع تعليمات شحن الرصيد");
                    break;

                case "4":
                    MessageBox.Show("إن إسم المستخدم الذي إستخدمته للدخول إلى حساب الرسائل غير صحيح (تأكد من أن إسم المستخدم الذي إستخدمته هو نفسه الذي تستخدمه عند دخولك إلى موقع برو MINEMEX).");
                    break;

                case "5":
                    MessageBox.Show("هناك خطأ في كلمة المرور (تأكد من أن كلمة المرور التي تم إستخدامها هي نفسها التي تستخدمها عند دخولك موقع برو MINEMEX,إذا نسيت كلمة المرور إضغط على رابط نسيت كلمة المرور لتصلك رسالة على جوالك برقم المرور الخاص بك)");
                    break;

                case "6":
                    MessageBox.Show("إن صفحة الإرسال لاتجيب في الوقت الحالي (قد يكون هناك طلب كبير على الصفحة أو توقف مؤقت للصفحة فقط حاول مرة أخرى أو تواصل مع الدعم الفني إذا إستمر الخطأ)");
                    break;

                case "12":
                    MessageBox.Show("إن حسابك بحاجة إلى تحديث يرجى مراجعة الدعم الفني");
                    break;

                case "13":
                    MessageBox.Show("إن إسم المرسل الذي إستخدمته في هذه الرسالة لم يتم قبوله. (يرجى إرسال الرسالة بإسم مرسل آخر أو تعريف إسم المرسل لدى برو MINEMEX)");
                    break;

                case "14":
                    MessageBox.Show("إن إسم المرسل الذي إستخدمته غير معرف لدى برو RalteRex. (يمكنك تعريف إسم المرسل من خلال صفحة إضافة إسم مرسل)");
                    break;

                case "15":
                    MessageBox.Show("يوجد رقم جوال خاطئ في الأرقام التي قمت بالإرسال لها. (تأكد من صحة الأرقام التي تريد الإرسال لها وأنها بالصيغة الدولية)");
                    break;

                case "16":
                    MessageBox.Show("الرسالة التي قمت بإرسالها لا تحتوي على إسم مرسل. (أدخل إسم مرسل عند إرسالك الرسالة)");
                    break;

                case "17":
                    MessageBox.Show("لم يتم ارسال نص الرسالة. الرجاء التأكد من ارسال نص الرسالة والتأكد من تحويل الرسالة الى يوني كود (الرجاء التأكد من استخدام الدالة()");
                    break;

                case "18":
                    MessageBox.Show("الارسال متوقف حاليا");
                    break;

                case "19":
                    MessageBox.Show("applicationType غير موجودة في الرابط");
                    break;

                case "-1":
                    MessageBox.Show("لم يتم التواصل مع خادم (Server) الإرسال برو MINEMEX بنجاح. (قد يكون هناك محاولات إرسال كثيرة تمت معا , أو قد يكون هناك عطل مؤقت طرأ على الخادم إذا إستمرت المشكلة يرجى التواصل مع الدعم الفني)");
                    break;

                case "-2":
                    MessageBox.Show("لم يتم الربط مع قاعدة البيانات (Database) التي تحتوي على حسابك وبياناتك لدى برو RalteRex. (قد يكون هناك محاولات إرسال كثيرة تمت معا , أو قد يكون هناك عطل مؤقت طرأ على الخادم إذا إستمرت المشكلة يرجى التواصل مع الدعم الفني)");
                    break;
                // Covers unlisted codes and bodies that are not codes at all, shown as received.
                default:
                    MessageBox.Show(res.ToString());
                    break;

            }
        }
        /// <summary>
        /// Encodes each UTF-16 code unit as four uppercase hex digits and concatenates them, so
        /// "Hi" becomes "00480069". Characters outside the Basic Multilingual Plane come out as two
        /// groups, one per surrogate. An empty string yields an empty result.
        /// </summary>
        string ConvertToUnicode(string val)
        {
            string hex = string.Empty;
            for (int i = 0; i < val.Length; i++)
            {
                // Substring(i, 1) yields one code unit, which Convert.ToChar turns back into that
                // char.
                hex += convertToUnicode(System.Convert.ToChar(val.Substring(i, 1)));
            }
            return hex;
        }
        private string convertToUnicode(char ch)
        {
            // The code unit's own bytes, a lone surrogate too, little-endian: val[0] is the low
            // byte and val[1] the high byte.
            byte[] val = BitConverter.GetBytes(ch);
            // High byte first, each as two hex digits, so the result always has four characters:
            // 'A' gives bytes 41 and 00 and returns "0041".
            return (fourDigits(val[1].ToString("X2") + val[0].ToString("X2")));
        }

        /// <summary>
        /// Left-pads a hex string of one to three characters with zeros to length four. Four
        /// characters pass unchanged, and any other length returns an empty string. From
        /// convertToUnicode the input is always four characters long.
        /// </summary>
        private string fourDigits(string val)
        {
            string newValue = string.Empty;

            switch (val.Length)
            {

                case 1: newValue = "000" + val; break;
                case 2: newValue = "00" + val; break;
                case 3: newValue = "0" + val; break;
                case 4: newValue = val; break;

            }

            return newValue;

        }
        private void addcolors()
        {
        }
    }
}
