/*
 * Posts the tax, discount and commission journal vouchers of the current invoice, and sends one
 * text message through an HTTP gateway. Each Create method saves a voucher head through a LINQ to
 * SQL context, then runs stored procedures on a separate database handle inside one transaction:
 * it deletes the head's old detail lines and inserts one credit line and one debit line. The
 * stored head id goes back into data_this and is submitted through the form's context db. The SMS
 * path picks a message template, checks the mobile number, hex-encodes the text, posts it, and
 * shows the gateway's reply code.
 */
using System;
using System.Linq;

namespace RalteRex.Forms
{
    public partial class Frm_Combination : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds or rebuilds the tax voucher for the invoice in textBox_ID. It uses
        /// data_this.TaxGaidID to choose between creating a new head and editing the existing one,
        /// and it uses txtTotTax.Value as the amount of both lines.
        /// </summary>
        private void CreateCostGaidTax(string AccCrdt_Cost, string AccDbt_Cost)
        {
            // This handle carries the transaction for the detail procedures, apart from _db, which
            // only reads and writes the head row.
            var database = Framework.Data.Database.GetDatabase(RalteRex.SharedV.SharedSV.BranchCS);
            using (var _db = new DbClasses.linqC.User_DataDataContext(RalteRex.SharedV.SharedSV.BranchCS))
            {
                // A new head object is made on every call and is replaced by the loaded row when a
                // voucher already exists, so no head state carries over from an earlier call.
                _GdHeadCostTax = new DbClasses.linqC.T_GDHEAD();
                if (data_this.TaxGaidID == null)
                {
                    GetDataGdCostTax();
                    // DATE_CREATED is set only on the new-head path.
                    _GdHeadCostTax.DATE_CREATED = DateTime.Now;
                    _db.T_GDHEADs.InsertOnSubmit(_GdHeadCostTax);
                    // This submit saves the head before the transaction starts, so the gdID passed
                    // to both detail inserts refers to a saved head row.
                    _db.SubmitChanges();
                    database.StartTransaction();
                }
                else
                {
                    // First throws InvalidOperationException when no head matches the stored id,
                    // so the whole method fails before any line is deleted.
                    _GdHeadCostTax = _db.StockGdHeadid((int)data_this.TaxGaidID).First();
                    GetDataGdCostTax();
                    _db.Log = RalteRex.SharedV.SharedSV.DebugLog;
                    // With ContinueOnConflict, LINQ to SQL tries every pending change and then
                    // reports all conflicts together in a ChangeConflictException.
                    _db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                    // The old lines are read from the association through _db but deleted through
                    // a separate connection, in the transaction that then inserts the new lines.
                    database.StartTransaction();
                    // The deletes do not go through _db, so the loaded T_GDDETs collection keeps
                    // its count and the index walk visits each old line once.
                    for (var i = 0; i < _GdHeadCostTax.T_GDDETs.Count; i++)
                    {
                        database.ClearParameters();
                        database.AddParameter("GDDET_ID", System.Data.DbType.Int32, _GdHeadCostTax.T_GDDETs[i].GDDET_ID);
                        database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_DELETE");
                    }
                }

                // The two lines commit together with the deletes of the old ones, so the voucher
                // keeps either its old lines or both new ones.
                database.ClearParameters();
                // GDDET_ID 0 goes to the insert procedure for a line that has no id yet.
                database.AddParameter("GDDET_ID", System.Data.DbType.Int32, 0);
                database.AddParameter("gdID", System.Data.DbType.Int32, _GdHeadCostTax.gdhead_ID);
                database.AddParameter("gdNo", System.Data.DbType.String, textBox_ID.Text);
                // The Arabic and English templates have their invoice word replaced by the trimmed
                // setting names. For example, with InvNamE "Cash Bill" and textBox_ID.Text "25",
                // gdDesE becomes "Tax Value To Cash Bill No : 25".
                database.AddParameter("gdDes", System.Data.DbType.String, ("سند بقيمة الضريبة لفاتورة مبيعات رقم : ").Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                database.AddParameter("gdDesE", System.Data.DbType.String, ("Tax Value To Sales Invoice No : ").Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                database.AddParameter("recptTyp", System.Data.DbType.String, "1");
                database.AddParameter("AccNo", System.Data.DbType.String, AccCrdt_Cost);
                database.AddParameter("AccName", System.Data.DbType.String, "");
                database.AddParameter("gdValue", System.Data.DbType.Double, (-txtTotTax.Value));
                database.AddParameter("recptNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("Lin", System.Data.DbType.Int32, 1);
                database.AddParameter("AccNoDestruction", System.Data.DbType.String, null);
                database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                database.ClearParameters();
                database.AddParameter("GDDET_ID", System.Data.DbType.Int32, 0);
                database.AddParameter("gdID", System.Data.DbType.Int32, _GdHeadCostTax.gdhead_ID);
                database.AddParameter("gdNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("gdDes", System.Data.DbType.String, ("سند بقيمة الضريبة لفاتورة مبيعات رقم : ").Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                database.AddParameter("gdDesE", System.Data.DbType.String, ("Tax Value To Sales Invoice No : ").Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                database.AddParameter("recptTyp", System.Data.DbType.String, "1");
                database.AddParameter("AccNo", System.Data.DbType.String, AccDbt_Cost);
                database.AddParameter("AccName", System.Data.DbType.String, "");
                database.AddParameter("gdValue", System.Data.DbType.Double, txtTotTax.Value);
                database.AddParameter("recptNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("Lin", System.Data.DbType.Int32, 2);
                database.AddParameter("AccNoDestruction", System.Data.DbType.String, null);
                database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                // Both branches start the transaction before this point, so this call always
                // closes one open transaction.
                database.EndTransaction();
            }
            // These steps run after _db is disposed. The head id is copied into data_this and
            // saved through the form-level context db, which is a different context from _db.
            dbInstance = null;
            textBox_ID_TextChanged(null, null);
            // On the next call the non-null id sends execution into the edit branch, so the
            // voucher is rewritten rather than duplicated.
            data_this.TaxGaidID = _GdHeadCostTax.gdhead_ID;
            db.Log = RalteRex.SharedV.SharedSV.DebugLog;
            db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
        }
        /// <summary>
        /// Builds or rebuilds the discount voucher in the same steps as the tax voucher. The state
        /// is kept in data_this.DisGaidID1 and _GdHeadCostDis, the amount comes from
        /// txtTotDis.Value, and the texts use the discount templates.
        /// </summary>
        private void CreateCostGaidDis(string AccCrdt_Cost, string AccDbt_Cost)
        {
            var database = Framework.Data.Database.GetDatabase(RalteRex.SharedV.SharedSV.BranchCS);
            using (var _db = new DbClasses.linqC.User_DataDataContext(RalteRex.SharedV.SharedSV.BranchCS))
            {
                _GdHeadCostDis = new DbClasses.linqC.T_GDHEAD();
                if (data_this.DisGaidID1 == null)
                {
                    GetDataGdCostDis();
                    _GdHeadCostDis.DATE_CREATED = DateTime.Now;
                    _db.T_GDHEADs.InsertOnSubmit(_GdHeadCostDis);
                    _db.SubmitChanges();
                    database.StartTransaction();
                }
                else
                {
                    // As with the tax voucher, First throws if DisGaidID1 no longer matches a
                    // head, and this happens before any delete.
                    _GdHeadCostDis = _db.StockGdHeadid((int)data_this.DisGaidID1).First();
                    GetDataGdCostDis();
                    _db.Log = RalteRex.SharedV.SharedSV.DebugLog;
                    _db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                    database.StartTransaction();
                    // Deletions go through the separate handle, so the loaded collection's count
                    // stays fixed during this loop.
                    for (var i = 0; i < _GdHeadCostDis.T_GDDETs.Count; i++)
                    {
                        database.ClearParameters();
                        database.AddParameter("GDDET_ID", System.Data.DbType.Int32, _GdHeadCostDis.T_GDDETs[i].GDDET_ID);
                        database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_DELETE");
                    }
                }

                database.ClearParameters();
                database.AddParameter("GDDET_ID", System.Data.DbType.Int32, 0);
                database.AddParameter("gdID", System.Data.DbType.Int32, _GdHeadCostDis.gdhead_ID);
                database.AddParameter("gdNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("gdDes", System.Data.DbType.String, ("سند بقيمة الخصم لفاتورة مبيعات رقم : ").Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                database.AddParameter("gdDesE", System.Data.DbType.String, ("Discount Value To Sales Invoice No : ").Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                database.AddParameter("recptTyp", System.Data.DbType.String, "1");
                database.AddParameter("AccNo", System.Data.DbType.String, AccCrdt_Cost);
                database.AddParameter("AccName", System.Data.DbType.String, "");
                database.AddParameter("gdValue", System.Data.DbType.Double, (-txtTotDis.Value));
                database.AddParameter("recptNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("Lin", System.Data.DbType.Int32, 1);
                database.AddParameter("AccNoDestruction", System.Data.DbType.String, null);
                database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                database.ClearParameters();
                database.AddParameter("GDDET_ID", System.Data.DbType.Int32, 0);
                database.AddParameter("gdID", System.Data.DbType.Int32, _GdHeadCostDis.gdhead_ID);
                database.AddParameter("gdNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("gdDes", System.Data.DbType.String, ("سند بقيمة الخصم لفاتورة مبيعات رقم : ").Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                database.AddParameter("gdDesE", System.Data.DbType.String, ("Discount Value To Sales Invoice No : ").Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                database.AddParameter("recptTyp", System.Data.DbType.String, "1");
                database.AddParameter("AccNo", System.Data.DbType.String, AccDbt_Cost);
                database.AddParameter("AccName", System.Data.DbType.String, "");
                database.AddParameter("gdValue", System.Data.DbType.Double, txtTotDis.Value);
                database.AddParameter("recptNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("Lin", System.Data.DbType.Int32, 2);
                database.AddParameter("AccNoDestruction", System.Data.DbType.String, null);
                database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                database.EndTransaction();
            }
            dbInstance = null;
            textBox_ID_TextChanged(null, null);
            // The id is stored only after the transaction has ended, so a failure inside it leaves
            // DisGaidID1 as it was.
            data_this.DisGaidID1 = _GdHeadCostDis.gdhead_ID;
            db.Log = RalteRex.SharedV.SharedSV.DebugLog;
            db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
        }
        /// <summary>
        /// Builds or rebuilds the commission voucher in the same steps. The state is kept in
        /// data_this.CommGaidID and _GdHeadCostComm, and both lines take their amount from
        /// txtTotBankComm.Value.
        /// </summary>
        private void CreateCostGaidComm(string AccCrdt_Cost, string AccDbt_Cost)
        {
            var database = Framework.Data.Database.GetDatabase(RalteRex.SharedV.SharedSV.BranchCS);
            using (var _db = new DbClasses.linqC.User_DataDataContext(RalteRex.SharedV.SharedSV.BranchCS))
            {
                _GdHeadCostComm = new DbClasses.linqC.T_GDHEAD();
                if (data_this.CommGaidID == null)
                {
                    GetDataGdCostComm();
                    _GdHeadCostComm.DATE_CREATED = DateTime.Now;
                    _db.T_GDHEADs.InsertOnSubmit(_GdHeadCostComm);
                    _db.SubmitChanges();
                    database.StartTransaction();
                }
                else
                {
                    // On a re-save the existing head is loaded and refilled by GetDataGdCostComm
                    // before its old lines are removed.
                    _GdHeadCostComm = _db.StockGdHeadid((int)data_this.CommGaidID).First();
                    GetDataGdCostComm();
                    _db.Log = RalteRex.SharedV.SharedSV.DebugLog;
                    _db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                    // The old lines are deleted in the transaction that then inserts the new lines.
                    database.StartTransaction();
                    for (var i = 0; i < _GdHeadCostComm.T_GDDETs.Count; i++)
                    {
                        database.ClearParameters();
                        database.AddParameter("GDDET_ID", System.Data.DbType.Int32, _GdHeadCostComm.T_GDDETs[i].GDDET_ID);
                        database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_DELETE");
                    }
                }

                database.ClearParameters();
                database.AddParameter("GDDET_ID", System.Data.DbType.Int32, 0);
                database.AddParameter("gdID", System.Data.DbType.Int32, _GdHeadCostComm.gdhead_ID);
                database.AddParameter("gdNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("gdDes", System.Data.DbType.String, ("سند بقيمة العمولة لفاتورة مبيعات رقم : ").Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                database.AddParameter("gdDesE", System.Data.DbType.String, ("Commition Value To Sales Invoice No : ").Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                database.AddParameter("recptTyp", System.Data.DbType.String, "1");
                database.AddParameter("AccNo", System.Data.DbType.String, AccCrdt_Cost);
                database.AddParameter("AccName", System.Data.DbType.String, "");
                // The credit line is negated, so for a commission of 12.5 the lines are -12.5 and
                // 12.5.
                database.AddParameter("gdValue", System.Data.DbType.Double, (-txtTotBankComm.Value));
                database.AddParameter("recptNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("Lin", System.Data.DbType.Int32, 1);
                database.AddParameter("AccNoDestruction", System.Data.DbType.String, null);
                database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                database.ClearParameters();
                database.AddParameter("GDDET_ID", System.Data.DbType.Int32, 0);
                database.AddParameter("gdID", System.Data.DbType.Int32, _GdHeadCostComm.gdhead_ID);
                database.AddParameter("gdNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("gdDes", System.Data.DbType.String, ("سند بقيمة العمولة لفاتورة مبيعات رقم : ").Replace("فاتورة مبيعات", _InvSetting.InvNamA.Trim()) + textBox_ID.Text);
                database.AddParameter("gdDesE", System.Data.DbType.String, ("Commition Value To Sales Invoice No : ").Replace("Sales Invoice", _InvSetting.InvNamE.Trim()) + textBox_ID.Text);
                database.AddParameter("recptTyp", System.Data.DbType.String, "1");
                database.AddParameter("AccNo", System.Data.DbType.String, AccDbt_Cost);
                database.AddParameter("AccName", System.Data.DbType.String, "");
                database.AddParameter("gdValue", System.Data.DbType.Double, txtTotBankComm.Value);
                database.AddParameter("recptNo", System.Data.DbType.String, textBox_ID.Text);
                database.AddParameter("Lin", System.Data.DbType.Int32, 2);
                database.AddParameter("AccNoDestruction", System.Data.DbType.String, null);
                database.ExecuteNonQueryWithoutCommit(true, "S_T_GDDET_INSERT");
                database.EndTransaction();
            }
            dbInstance = null;
            textBox_ID_TextChanged(null, null);
            // After this assignment and submit, a later call takes the edit branch for the same
            // voucher.
            data_this.CommGaidID = _GdHeadCostComm.gdhead_ID;
            db.Log = RalteRex.SharedV.SharedSV.DebugLog;
            db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
        }

        /// <summary>
        /// Sends the configured SMS text to one Saudi mobile number. It returns true only when the
        /// gateway answers exactly "1". An empty template returns false without a dialog, and any
        /// bad number or exception shows an error dialog and returns false.
        /// </summary>
        private bool SendMobileMessage(string _Moile)
        {
            try
            {
                string _MessageBody = "";
                try
                {
                    // The character at index 40 of Seting picks the template: digits 0 to 3 pick
                    // smsMessage1 to smsMessage4, and any other digit leaves the body empty.
                    if (int.Parse(_SysSetting.Seting.Substring(40, 1)) == 0) _MessageBody = _SysSetting.smsMessage1 ?? "";
                    else if (int.Parse(_SysSetting.Seting.Substring(40, 1)) == 1) _MessageBody = _SysSetting.smsMessage2 ?? "";
                    else if (int.Parse(_SysSetting.Seting.Substring(40, 1)) == 2) _MessageBody = _SysSetting.smsMessage3 ?? "";
                    else if (int.Parse(_SysSetting.Seting.Substring(40, 1)) == 3) _MessageBody = _SysSetting.smsMessage4 ?? "";
                }
                catch
                {
                    // A Seting shorter than 41 characters, a null Seting, or a non-digit at index
                    // 40 makes Substring or int.Parse throw, and the code falls back to the first
                    // template.
                    _MessageBody = _SysSetting.smsMessage1 ?? "";
                }

                // No dialog is shown here, so a missing template fails silently.
                if (string.IsNullOrEmpty(_MessageBody)) return false;

                // The number must be exactly ten digits. In .NET, \d also matches non-ASCII
                // Unicode digits, and $ also matches before a final newline.
                System.Text.RegularExpressions.Regex tenDigits =
                    new System.Text.RegularExpressions.Regex("^\\d{10}$");
                // A null number makes Match throw ArgumentNullException, which the outer catch
                // turns into the error dialog and false.
                System.Text.RegularExpressions.Match match = tenDigits.Match(_Moile);
                if (!match.Success)
                {
                    _Moile = "";
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لم يتم ارسال رسالة نصية الى جوال المدير .. يرجى التأكد من صحة بيانات إعدادات الرسائل النصية" : "SMS Message was not sent to the Boss .. Please make sure the settings information is correct.", RalteRex.SharedV.SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
                // Only numbers of the local form 05XXXXXXXX get past this check.
                if (!_Moile.StartsWith("05"))
                {
                    _Moile = "";
                    System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لم يتم ارسال رسالة نصية الى جوال المدير .. يرجى التأكد من صحة بيانات إعدادات الرسائل النصية" : "SMS Message was not sent to the Boss .. Please make sure the settings information is correct.", RalteRex.SharedV.SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
                // The leading zero is replaced by the country code, so "0512345678" becomes
                // "966512345678".
                string toNum = "966" + _Moile.Substring(1);

                // The login and sender come from SharedSV.Settings_Sys, while the template and its
                // selector come from _SysSetting. The body is sent as a hex string of UTF-16 code
                // units.
                string res = SendMessage(RalteRex.SharedV.SharedSV.Settings_Sys.smsUserName, RalteRex.SharedV.SharedSV.Settings_Sys.smsPass,
                    ConvertToUnicode(_MessageBody),
                    RalteRex.SharedV.SharedSV.Settings_Sys.smsSenderName.Trim(), toNum);
                ShowResult(res);
                // The reply is compared as raw text, so any extra characters around "1" count as a
                // failure, even though ShowResult then shows them.
                if (res != "1") return false;

                return true;
            }
            catch (Exception)
            {
                // Network errors and HTTP error replies, which GetResponse raises as WebException,
                // end up here as well.
                System.Windows.Forms.MessageBox.Show(LangArEn == 0 ? "لم يتم ارسال رسالة نصية الى جوال المدير .. يرجى التأكد من صحة بيانات إعدادات الرسائل النصية" : "SMS Message was not sent to the Boss .. Please make sure the settings information is correct.", RalteRex.SharedV.SharedSV.ProdectNam, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Posts one form-encoded request to the URL in the SmsGateway setting and returns the
        /// response body unchanged, with no parsing or status check.
        /// </summary>
        public string SendMessage(string username, string password, string msg, string sender, string numbers)
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(Properties.Settings.Default.SmsGateway);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            string Params = "";
            // Params is still empty when the numbers field is built, so that field carries numbers
            // alone. Every value is percent-escaped through FormValue.
            Params = "mobile=" + FormValue(username) + "&password=" + FormValue(password) + "&numbers=" + FormValue(string.IsNullOrEmpty(Params) ? numbers : Params + "," + numbers) + "&sender=" + FormValue(sender) + "&msg=" + FormValue(msg) + "&applicationType=61";
            // The body is pure ASCII after escaping, so its character count equals the byte count
            // the ASCII writer sends. For example, an escaped sender "My%20Shop" is 9 characters
            // and 9 bytes.
            request.ContentLength = Params.Length;
            System.IO.StreamWriter stOut = new System.IO.StreamWriter(request.GetRequestStream(), System.Text.Encoding.ASCII);
            stOut.Write(Params);
            stOut.Close();
            //start getting response
            System.IO.StreamReader stIn = new System.IO.StreamReader(request.GetResponse().GetResponseStream());
            // The whole response is read as text and returned; callers treat it as a gateway code.
            string strResponse = stIn.ReadToEnd();
            stIn.Close();
            return strResponse;
        }
        /// <summary>
        /// Maps null to an empty field and escapes every character outside the unreserved set, so
        /// "a b&amp;c" becomes "a%20b%26c".
        /// </summary>
        private static string FormValue(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }
        /// <summary>
        /// Turns a gateway reply code into a message box. Code "1" shows nothing, each listed code
        /// shows a fixed Arabic explanation, and any other reply is shown as it was received.
        /// </summary>
        private void ShowResult(string res)
        {
            switch (res)
            {
                // The success code shows nothing, so a successful send is silent.
                case "1":
                    break;
                case "2":
                    System.Windows.Forms.MessageBox.Show("إن رصيدك لدى نخبة نت قد إنتهى ولم يعد به أي رسائل. (لحل المشكلة قم بشحن رصيدك من الرسائل لدى نخبة نت. لشحن رصيدك إتبع تعليمات شحن الرصيد)");
                    break;
                case "3":
                    System.Windows.Forms.MessageBox.Show("إن رصيدك الحالي لا يكفي لإتمام عملية الإرسال. (لحل المشكلة قم بشحن رصيدك من الرسائل لدى نخبة نت. لشحن رصيدك إتبع تعليمات شحن الرصيد");
                    break;
                case "4":
                    System.Windows.Forms.MessageBox.Show("إن إسم المستخدم الذي إستخدمته للدخول إلى حساب الرسائل غير صحيح (تأكد من أن إسم المستخدم الذي إستخدمته هو نفسه الذي تستخدمه عند دخولك إلى موقع نخبة نت).");
                    break;
                case "5":
                    System.Windows.Forms.MessageBox.Show("هناك خطأ في كلمة المرور (تأكد من أن كلمة المرور التي تم إستخدامها هي نفسها التي تستخدمها عند دخولك موقع نخبة نت,إذا نسيت كلمة المرور إضغط على رابط نسيت كلمة المرور لتصلك رسالة على جوالك برقم المرور الخاص بك)");
                    break;
                case "6":
                    System.Windows.Forms.MessageBox.Show("إن صفحة الإرسال لاتجيب في الوقت الحالي (قد يكون هناك طلب كبير على الصفحة أو توقف مؤقت للصفحة فقط حاول مرة أخرى أو تواصل مع الدعم الفني إذا إستمر الخطأ)");
                    break;
                case "12":
                    System.Windows.Forms.MessageBox.Show("إن حسابك بحاجة إلى تحديث يرجى مراجعة الدعم الفني");
                    break;
                case "13":
                    System.Windows.Forms.MessageBox.Show("إن إسم المرسل الذي إستخدمته في هذه الرسالة لم يتم قبوله. (يرجى إرسال الرسالة بإسم مرسل آخر أو تعريف إسم المرسل لدى نخبة نت)");
                    break;
                case "14":
                    System.Windows.Forms.MessageBox.Show("إن إسم المرسل الذي إستخدمته غير معرف لدى نخبة نت. (يمكنك تعريف إسم المرسل من خلال صفحة إضافة إسم مرسل)");
                    break;
                case "15":
                    System.Windows.Forms.MessageBox.Show("يوجد رقم جوال خاطئ في الأرقام التي قمت بالإرسال لها. (تأكد من صحة الأرقام التي تريد الإرسال لها وأنها بالصيغة الدولية)");
                    break;
                case "16":
                    System.Windows.Forms.MessageBox.Show("الرسالة التي قمت بإرسالها لا تحتوي على إسم مرسل. (أدخل إسم مرسل عند إرسالك الرسالة)");
                    break;
                case "17":
                    System.Windows.Forms.MessageBox.Show("لم يتم ارسال نص الرسالة. الرجاء التأكد من ارسال نص الرسالة والتأكد من تحويل الرسالة الى يوني كود (الرجاء التأكد من استخدام الدالة()");
                    break;
                case "18":
                    System.Windows.Forms.MessageBox.Show("الارسال متوقف حاليا");
                    break;
                case "19":
                    System.Windows.Forms.MessageBox.Show("applicationType غير موجودة في الرابط");
                    break;
                case "-1":
                    System.Windows.Forms.MessageBox.Show("لم يتم التواصل مع خادم (Server) الإرسال نخبة نت بنجاح. (قد يكون هناك محاولات إرسال كثيرة تمت معا , أو قد يكون هناك عطل مؤقت طرأ على الخادم إذا إستمرت المشكلة يرجى التواصل مع الدعم الفني)");
                    break;
                case "-2":
                    System.Windows.Forms.MessageBox.Show("لم يتم الربط مع قاعدة البيانات (Database) التي تحتوي على حسابك وبياناتك لدى نخبة نت. (قد يكون هناك محاولات إرسال كثيرة تمت معا , أو قد يكون هناك عطل مؤقت طرأ على الخادم إذا إستمرت المشكلة يرجى التواصل مع الدعم الفني)");
                    break;
                // Unlisted codes and unexpected response text, including an empty body, reach the
                // user verbatim.
                default:
                    System.Windows.Forms.MessageBox.Show(res.ToString());
                    break;
            }
        }
        /// <summary>
        /// Encodes a string as four hex digits per UTF-16 code unit, joined with no separator. "Hi"
        /// becomes "00480069", and an n-character message becomes 4n characters.
        /// </summary>
        string ConvertToUnicode(string val)
        {
            string tempStr = string.Empty;

            //Get each char 
            for (int i = 0; i < val.Length; i++)
            {
                //Get unicode code for char, convert it to 4-digit hex code, append to temp string
                tempStr += convertToUnicode(Convert.ToChar(val.Substring(i, 1)));
            }
            // An empty input gives an empty string, but the caller has already rejected empty
            // bodies.
            return tempStr;
        }

        //Converts char to unicode 4-digit hex code 
        string convertToUnicode(char ch)
        {
            // GetBytes on a char always yields two bytes, one per byte of the code unit.
            byte[] msg = BitConverter.GetBytes(ch);
            // The code unit's own bytes come little-endian, so the high byte is msg[1] and the low
            // byte msg[0]; for example the char 'A' gives bytes 41 00 and comes out as "0041". A
            // char outside the Basic Multilingual Plane arrives here as a single surrogate, one
            // code unit each, and each comes out as its own code.
            return fourDigits(msg[1].ToString("X2") + msg[0].ToString("X2")); //format unicode string as 4-digit hex number 
        }

        //Formats unicode string as 4-digit hex number
        string fourDigits(string val)
        {
            // Pads a hex string to four characters. "41" becomes "0041", and inputs of length 0 or
            // more than four come back as an empty string.
            string tempStr = string.Empty;

            // convertToUnicode always passes four uppercase hex digits built from two X2 parts, so
            // its calls reach the length-4 case.
            switch (val.Length)
            {
                case 1:
                    tempStr = "000" + val;
                    break;
                case 2:
                    tempStr = "00" + val;
                    break;
                case 3:
                    tempStr = "0" + val;
                    break;
                case 4:
                    tempStr = val;
                    break;
            }
            return tempStr;
        }
    }
}
