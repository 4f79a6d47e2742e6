namespace RalteRex.Forms
{
    /// <summary>A column that a search list shows: its Arabic and English captions, and whether it is shown.</summary>
    public class ColumnDictinary
    {
        public string AText;
        public string EText;
        public bool IfDefault;

        public ColumnDictinary(string aText, string eText, bool ifDefault, string format = "")
        {
            AText = aText;
            EText = eText;
            IfDefault = ifDefault;
        }
    }
}
