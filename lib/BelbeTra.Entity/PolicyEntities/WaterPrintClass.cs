using System.Collections.Generic;
namespace BelbeTra.Entity.PolicyEntities
{
    public class WaterPrintClass
    {
        public string policy_key { get; set; }
        public List<water_mark_exception> lstWme { get; set; }
        public string water_print_enable { get; set; }
        public string water_print_position { get; set; }
        public string water_print_txtrule { get; set; }
        public int water_mark_alpha { get; set; }
        public string water_mark_fontname { get; set; }
        public int water_mark_fonsize { get; set; }
    }
}
