namespace RalteRex.Properties
{
    /// <summary>The program's images. The background picture is a blank placeholder.</summary>
    internal static class Resources
    {
        internal static System.Drawing.Bitmap sssBackground
        {
            get { return new System.Drawing.Bitmap(1, 1); }
        }
    }
}
