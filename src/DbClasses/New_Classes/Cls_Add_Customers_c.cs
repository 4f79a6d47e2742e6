using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System.Linq;

namespace RalteRex.DbClasses.New_Classes
{
    /// <summary>Customers found by name or added from the point of sale.</summary>
    public class Cls_Add_Customers_c
    {
        /// <summary>The account number of the customer with this Arabic or English name ("" when there is none).</summary>
        public string Get_Cust_no_By_Name(string name)
        {
            using (var db = new User_DataDataContext(SharedSV.BranchCS))
                return db.T_AccDefs.Where(a => a.Arb_Des == name || a.Eng_Des == name).Select(a => a.AccDef_No).FirstOrDefault() ?? "";
        }

        /// <summary>Adds a working level 4 customer account numbered after the highest numeric account; Mobile_Flag is 1 when a mobile number was kept with it.</summary>
        public void Save_Costomer_Data(string name, string address, string telephone, string mobile, out string AccDef_No, out int Mobile_Flag)
        {
            using (var db = new User_DataDataContext(SharedSV.BranchCS))
            {
                long last = db.T_AccDefs.Select(a => a.AccDef_No).ToList().Select(no => long.TryParse(no, out long number) ? number : 0).DefaultIfEmpty(0).Max();
                AccDef_No = (last + 1).ToString();
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = AccDef_No, Arb_Des = name, Eng_Des = name, Adders = address, Telphone1 = telephone, Mobile = mobile, Lev = 4, Sts = 0, AccCat = 4 });
                db.SubmitChanges();
            }
            Mobile_Flag = string.IsNullOrEmpty(mobile) ? 0 : 1;
        }
    }
}
