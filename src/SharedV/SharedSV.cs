using RalteRex.DbClasses.linqC;
using SSSDateTime.Date.HijriGreg;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace RalteRex.SharedV
{
    /// <summary>The values that every screen shares: connection, user, settings and helpers.</summary>
    public static class SharedSV
    {
        public static string ProdectNam = "RalteRex";
        public static bool vDemo = true;
        public static int UserID;
        public static int UserNumber;
        public static string UserNameA = "";
        public static string UserNameE = "";
        public static string gUserName = "";
        public static string gServerName = "";
        public static string UsrName = "";
        public static string UsrPass = "";
        public static string Qut = "'";
        public static string DBNo = "";
        public static string BranchNumber = "1";
        public static string BranchCS = "";
        public static string brNm = "";
        public static T_SYSSETTING Settings_Sys;
        public static string UserPassQty = "";
        public static int InvTyp;
        public static int InvType;
        public static int InvTypRt;
        public static bool RepSalesPOS;
        public static System.Data.DataSet RepData = new System.Data.DataSet();
        public static string UserNo = "";
        public static string pscomp = "";
        public static Packages SSSTyp;
        public static int DecimalNo = 2;
        public static string SSSLev = "";
        public static string SFrmTyp = "";
        public static int AccTyp;
        public static bool _IsPOS;
        public static bool EmptyTablePrint;
        public static string CurrentLang = "0";
        public static ClsTString TString = new ClsTString();
        public static ClsDebLog DebLog = new ClsDebLog();
        public static System.IO.TextWriter DebugLog;

        /// <summary>Today, Gregorian and Hijri ("yyyy/MM/dd").</summary>
        public static string Gdate => new HijriGregDates().GDateNow("yyyy/MM/dd");

        public static string Hdate => new HijriGregDates().HDateNow("yyyy/MM/dd");

        /// <summary>True when date is a date written "yyyy/MM/dd" (Gregorian or Hijri).</summary>
        public static bool CheckDate(string date)
        {
            return DateTime.TryParseExact(date, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime _);
        }

        /// <summary>Connection string of a database on the configured server.</summary>
        public static string ConnectionString(string dataBase)
        {
            return "Server=" + gServerName + ";Database=" + dataBase + ";UID=" + UsrName + ";PWD=" + Qut + UsrPass + Qut;
        }
    }

    public class ClsTString
    {
        /// <summary>True when the permission flag at position pos of flags is set ("1").</summary>
        public bool ChkStatShow(string flags, int pos)
        {
            return flags != null && pos >= 0 && pos < flags.Length && flags[pos] == '1';
        }

        /// <summary>The text trimmed, or "0" when it is empty.</summary>
        public string TEmpty(string text)
        {
            return string.IsNullOrWhiteSpace(text) ? "0" : text.Trim();
        }
    }

    public class ClsDebLog
    {
        /// <summary>Appends the error, with where it happened, to ErrorLog.txt beside the program.</summary>
        public void writeLog(string place, Exception ex, bool withStack)
        {
            try
            {
                File.AppendAllText(Path.Combine(Application.StartupPath, "ErrorLog.txt"), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + place + " " + ex.Message + (withStack ? Environment.NewLine + ex.StackTrace : "") + Environment.NewLine);
            }
            catch { }
        }
    }
}
