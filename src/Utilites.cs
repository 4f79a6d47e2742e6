namespace RalteRex
{
    public static class Utilites
    {
        /// <summary>
        /// The activation number of a machine id. This build holds no activation transform: the
        /// answer is a number that no activation counter holds, so no copy is ever activated.
        /// </summary>
        public static string RetScrt1(string machineId)
        {
            return "-1";
        }

        /// <summary>Gives a dialog its window bars: a sizable border with the minimize, maximize and close boxes.</summary>
        public static void addBars(System.Windows.Forms.Form form)
        {
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            form.ControlBox = form.MinimizeBox = form.MaximizeBox = true;
        }
    }
}
