/*
 * Warns once when the selected invoice grid row's column-1 product code matches another non-empty
 * row's code.
 */
using System.Windows.Forms;
using RalteRex.SharedV;

namespace RalteRex.Forms
{
    public partial class INFrm_SalePoint : Form
    {
		private void chekRept()
		{
			// Checks only run while the form is unsaved and column 1 is selected.
			if (State == FormState.Saved || FlxInv.ColSel != 1)
			{
				return;
			}
			for (int i = 1; i < FlxInv.Rows.Count; i++)
			{
				if (!string.IsNullOrEmpty(FlxInv.GetData(i, 1) + "") && i != FlxInv.RowSel)
				{
					try
					{
						if (FlxInv.GetData(i, 1).ToString() == FlxInv.GetData(FlxInv.RowSel, 1).ToString())
						{
							MessageBox.Show((LangArEn == 0) ? "تنبيه .. لقد قمت بأدخال هذا الصنف مسبقاً في هذه الفاتورة" : "Alert .. You have entered already this product in this bill", SharedSV.ProdectNam);
							// Stops after the first duplicate, so only one alert is shown.
							break;
						}
					}
					catch
					{
					}
				}
			}
		}
	}
}
