using System.Collections.Generic;
namespace BelbeTra.Entity.PolicyEntities
{
    public class PolicyWebUploadBackupSettings
    {
        public policy_web_upload_backup pwub { get; set; }
        public List<web_upload_backup_whitelist> LstPolicyWebUploadBackupWhiteList { get; set; }
    }
}
