namespace RalteRex
{
    /// <summary>What the sale screens share about the running branch and the invoice being printed.</summary>
    public static class Local_Cls_Functions
    {
        /// <summary>The invoice being printed is for a customer without a tax number.</summary>
        public static bool Is_Percon_Inv;

        /// <summary>The number of the branch the program works in.</summary>
        public static string Get_Branch_no()
        {
            return SharedV.SharedSV.BranchNumber;
        }
    }
}
