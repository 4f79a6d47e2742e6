using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace RalteRex.Tests
{
    /// <summary>Answers the modal windows (messages, file dialogs, forms) that the program opens while a step runs.</summary>
    internal static class Ui
    {
        /// <summary>The texts of the modal windows that the last Run saw, in order.</summary>
        public static List<string> Seen = new List<string>();

        /// <summary>Runs step; each modal window that opens meanwhile gets the next answer, and is closed after it if it is still open.</summary>
        public static void Run(Action step, params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            var handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Seen = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Modal || !form.Visible || !handled.Add(form))
                        continue;
                    Seen.Add(Text(form));
                    if (queue.Count > 0)
                        queue.Dequeue()(form);
                    if (form.Visible)
                        form.Close();
                }
            };
            timer.Start();
            try
            {
                step();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        private static string Text(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text != null ? (string)text.GetValue(form) : form.Text;
        }

        public static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                if (control is T found)
                    yield return found;
                foreach (T inner in All<T>(control))
                    yield return inner;
            }
        }

        /// <summary>Clicks the button whose text contains text.</summary>
        public static Action<Form> Click(string text)
        {
            return form => All<Button>(form).First(b => b.Text.Contains(text)).PerformClick();
        }

        /// <summary>Chooses the row of an open search list whose column holds value.</summary>
        public static Action<Form> Pick(string column, string value)
        {
            return search =>
            {
                var grid = All<DataGridView>(search).Single();
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells[column].Value) == value).Cells[column];
                Click("Choose")(search);
            };
        }

        /// <summary>Types text into a dialog's one text box and confirms it.</summary>
        public static Action<Form> Input(string text)
        {
            return form =>
            {
                All<TextBox>(form).Single().Text = text;
                Click("OK")(form);
            };
        }

        /// <summary>Raises an event of a control as the user's action does (OnLeave, OnClick, OnKeyDown).</summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        /// <summary>Types path into an open or save file dialog and confirms it.</summary>
        public static Action<Form> File(string path)
        {
            return form =>
            {
                All<ComboBox>(form).Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                All<Button>(form).First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
        }

        /// <summary>Types text into a cell of a lines grid as a user does, ending the edit.</summary>
        public static void Type(C1.Win.C1FlexGrid.C1FlexGrid grid, int row, int col, string text)
        {
            grid.Row = row;
            grid.Col = col;
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        /// <summary>The lines grid (or another grid) of a screen.</summary>
        public static C1.Win.C1FlexGrid.C1FlexGrid Grid(Form screen, string name = "FlxInv")
        {
            return (C1.Win.C1FlexGrid.C1FlexGrid)screen.Controls.Find(name, true)[0];
        }

        /// <summary>Clicks a document screen's Save and returns the one message that answers it.</summary>
        public static string Save(Form screen)
        {
            Run(() => Click("Save")(screen));
            Xunit.Assert.True(Seen.Count == 1, string.Join(" | ", Seen));
            return Seen[0];
        }

        /// <summary>Adds an item with its names, units and prices, and its stock in a store, to the branch database.</summary>
        public static void Item(string item, int store, double qty, double price = 10, double lastCost = 0, double firstCost = 0)
        {
            using (var db = DbClasses.Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.InsertOnSubmit(new DbClasses.linqC.T_Item { Itm_No = item, Arb_Des = "صنف " + item, Eng_Des = "Item " + item, ItmUnt = "حبة", ItmUntE = "Piece", Price1 = price, LastCost = lastCost, AvrageCost = 0, StartCost = 0, FirstCost = firstCost, DefultUnit = 1, Price2 = 0, Price3 = 0, Price4 = 0, Price5 = 0 });
                db.T_STKSQTies.InsertOnSubmit(new DbClasses.linqC.T_STKSQTY { itmNo = item, storeNo = store, stkQty = qty });
                db.SubmitChanges();
            }
        }

        /// <summary>Gives an item its first unit (a new unit unitId, named as the item's unit) at price, the price that price level 1 holds a line to, and a barcode.</summary>
        public static void FirstUnitPrice(string item, int unitId, double price, string barcode = null)
        {
            using (var db = DbClasses.Cls_EntityConnect.dbBranchCS)
            {
                db.GetTable<DbClasses.linqC.T_Unit>().InsertOnSubmit(new DbClasses.linqC.T_Unit { Unit_ID = unitId, Arb_Des = "حبة" });
                DbClasses.linqC.T_Item found = db.T_Items.Single(i => i.Itm_No == item);
                (found.Unit1, found.UntPri1, found.BarCod1) = (unitId, price, barcode);
                db.SubmitChanges();
            }
        }

        /// <summary>Types a line into a screen's grid: the item, its store when given, and the quantity.</summary>
        public static void Line(Form screen, int row, string item, int? store, string qty)
        {
            Type(Grid(screen), row, 1, item);
            if (store != null)
                Type(Grid(screen), row, 6, store.ToString());
            Type(Grid(screen), row, 7, qty);
        }

        /// <summary>Runs step with SMS set up and the gateway setting pointed at the gateway stand-in on a free port; returns what the gateway logged ("numbers sender message").</summary>
        public static string WithSmsGateway(Action step)
        {
            int port = ProgramFixture.FreePort();
            string log = Path.GetTempFileName();
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SmsGateway/bin/Debug/net48/SmsGateway.exe"));
            var gateway = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " \"" + log + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            gateway.StandardOutput.ReadLine();
            string address = Properties.Settings.Default.SmsGateway;
            var sys = SharedV.SharedSV.Settings_Sys;
            Properties.Settings.Default.SmsGateway = "http://127.0.0.1:" + port + "/";
            (sys.smsUserName, sys.smsPass, sys.smsSenderName, sys.smsMessage1) = ("shop", "secret", "Shop", "شكرا");
            try
            {
                step();
                return System.IO.File.ReadAllText(log).Trim();
            }
            finally
            {
                Properties.Settings.Default.SmsGateway = address;
                (sys.smsUserName, sys.smsPass, sys.smsSenderName, sys.smsMessage1) = (null, null, null, null);
                gateway.Kill();
                System.IO.File.Delete(log);
            }
        }

        /// <summary>Runs step on a shown main window while the sales type's network account (AccDebit2) is account, and empties that account after.</summary>
        public static void WithNetworkAccount(string account, Action<Frm_Main> step)
        {
            void SetNetworkAccount(string number)
            {
                using (var db = DbClasses.Cls_EntityConnect.dbBranchCS)
                {
                    db.T_INVSETTINGs.Single(i => i.InvID == 1).AccDebit2 = number;
                    db.SubmitChanges();
                }
            }
            SetNetworkAccount(account);
            try
            {
                using (var main = new Frm_Main())
                {
                    main.Show();
                    step(main);
                    main.Close();
                }
            }
            finally
            {
                SetNetworkAccount("");
            }
        }

        /// <summary>Pays a sale screen's net by network with a bank commission and a discount entry, their accounts chosen from the accounts list, saves it, and returns its saved header.</summary>
        public static DbClasses.linqC.T_INVHED SaveWithEntries(Form screen, double network, double commission, string commissionAccount, string discountDebit, string discountCredit)
        {
            var tabs = Box<TabControl>(screen, "superTabControl_Info");
            tabs.SelectedIndex = 2;
            Box<DevComponents.Editors.DoubleInput>(screen, "doubleInput_NetWorkLoc").Value = network;
            Box<DevComponents.Editors.DoubleInput>(screen, "txtPaymentLoc").Value = 0;
            Box<CheckBox>(screen, "checkBox_GaidBankComm").Checked = true;
            Box<DevComponents.Editors.DoubleInput>(screen, "txtTotBankComm").Value = commission;
            foreach (var (tab, box, account) in new[] { (2, "txtCredit7", commissionAccount), (3, "txtDebit6", discountDebit), (3, "txtCredit6", discountCredit) })
            {
                tabs.SelectedIndex = tab;
                Run(() => Box<DevComponents.DotNetBar.Controls.TextBoxX>(screen, box).ButtonCustom.PerformClick(), Pick("AccDef_No", account));
            }
            Box<CheckBox>(screen, "checkBox_GaidDis").Checked = true;
            Xunit.Assert.Contains("تم الحفظ", Save(screen));
            using (var db = DbClasses.Cls_EntityConnect.dbBranchCS)
                return db.StockInvHead(1, Box<TextBox>(screen, "textBox_ID").Text);
        }

        /// <summary>The lines (account, amount) of a journal entry of the branch database.</summary>
        public static (string, double?)[] EntryLines(double? gdheadId)
        {
            using (var db = DbClasses.Cls_EntityConnect.dbBranchCS)
                return db.T_GDHEADs.Single(g => g.gdhead_ID == gdheadId).T_GDDETs.OrderBy(d => d.GDDET_ID).Select(d => (d.AccNo, d.gdValue)).ToArray();
        }

        /// <summary>The control name of a screen.</summary>
        public static T Box<T>(Form screen, string name) where T : Control
        {
            return (T)screen.Controls.Find(name, true)[0];
        }

        /// <summary>The stock of an item in a store of the branch database.</summary>
        public static double? StockOf(string item, int store)
        {
            using (var db = DbClasses.Cls_EntityConnect.dbBranchCS)
                return db.T_STKSQTies.Where(s => s.itmNo == item && s.storeNo == store).Sum(s => s.stkQty);
        }

        /// <summary>Clicks the main window's button of the screen T and returns the screen it opened.</summary>
        public static T Screen<T>(Frm_Main main) where T : Form
        {
            ((Button)main.Controls.Find("button_" + typeof(T).Name, true)[0]).PerformClick();
            return main.MdiChildren.OfType<T>().Last();
        }

        /// <summary>Runs step on the screen T opened from a shown main window, then closes the main window.</summary>
        public static void OnScreen<T>(Action<T> step) where T : Form
        {
            using (var main = new Frm_Main())
            {
                main.Show();
                step(Screen<T>(main));
                main.Close();
            }
        }

        /// <summary>Clicks the item name of the main window's radial settings menu.</summary>
        public static void Menu(Frm_Main main, string name)
        {
            var menu = (DevComponents.DotNetBar.RadialMenu)main.Controls.Find("radialMenu_Setting", true)[0];
            menu.Items.First(i => i.Name == name).RaiseClick();
        }
    
        /// <summary>
        /// Runs the main window on a thread of its own as the program does (Application.Run), runs
        /// step on it once it is shown, and stops the copy of the program that the step started.
        /// Returns that copy's command line, or null when the step started none.
        /// </summary>
        public static string Restarted(Action<Frm_Main> step)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var main = new Frm_Main();
                main.Shown += (s, e) =>
                {
                    try
                    {
                        step(main);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    if (!main.IsDisposed)
                        main.Close();
                };
                Application.Run(main);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            string me = Process.GetCurrentProcess().Id.ToString();
            string started = null;
            foreach (string dir in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
            {
                string stat;
                try
                {
                    stat = System.IO.File.ReadAllText(dir + "/stat");
                }
                catch (IOException)
                {
                    continue;
                }
                if (stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] != me)
                    continue;
                string command = System.IO.File.ReadAllText(dir + "/cmdline").Replace('\0', ' ');
                if (!command.Contains("testhost"))
                    continue;
                Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill();
                started = command;
            }
            if (error != null)
                throw error;
            return started;
        }
    }
}
