using System.Collections.Generic;
namespace BelbeTra.Entity.PolicyEntities
{
    public class PolicyScrWaterMarkSettings
    {
        public policy_src_watermark psw { get; set; }
        public List<scr_watermark_app> LstPolicyScrWaterMarkApp { get; set; }
    }
}
