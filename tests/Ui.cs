using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
            var handled = new HashSet<Form>();
            Seen = new List<string>();
            var timer = new Timer { Interval = 50 };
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

        /// <summary>Clicks the button of a message box or form that gives result.</summary>
        public static Action<Form> Press(DialogResult result)
        {
            return form => All<Button>(form).First(b => b.DialogResult == result).PerformClick();
        }

        /// <summary>Clicks the button whose text contains text.</summary>
        public static Action<Form> Click(string text)
        {
            return form => All<Button>(form).First(b => b.Text.Contains(text)).PerformClick();
        }

        /// <summary>Types path into an open or save file dialog and confirms it.</summary>
        public static Action<Form> File(string path)
        {
            return form =>
            {
                All<ComboBox>(form).Last(c => !(c.Text == "" && c.Items.Count > 0) && c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                All<Button>(form).First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
        }

        /// <summary>Clicks the item name of the main window's radial settings menu.</summary>
        public static void Menu(Frm_Main main, string name)
        {
            var menu = (DevComponents.DotNetBar.RadialMenu)main.Controls["radialMenu_Setting"];
            menu.Items.First(i => i.Name == name).RaiseClick();
        }
    }
}
