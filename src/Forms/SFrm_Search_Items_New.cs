using RalteRex.SharedV;

namespace RalteRex.Forms
{
    /// <summary>Finds an item by its number, names or barcode; OK hands back its number in P_Itm_No.</summary>
    public class SFrm_Search_Items_New : SFrm_Search
    {
        public string P_Itm_No => Serach_No;

        public SFrm_Search_Items_New()
        {
            columns_Names_visible.Add("Itm_No", new SColumnDictinary("رقم الصنف", "Item No", true));
            columns_Names_visible.Add("Arb_Des", new SColumnDictinary("الاسم عربي", "Arabic Name", true));
            columns_Names_visible.Add("Eng_Des", new SColumnDictinary("الاسم الانجليزي", "English Name", true));
            columns_Names_visible.Add("BarCod1", new SColumnDictinary("الباركود", "Barcode", true));
            SharedSV.SFrmTyp = "T_Items";
        }
    }
}
