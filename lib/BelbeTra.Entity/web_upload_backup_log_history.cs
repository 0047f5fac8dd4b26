namespace BelbeTra.Entity
{
    /// <summary>
    /// A backed-up web upload moved to the history (web_upload_backup_log_history table);
    /// fileextension is the extension of its file path.
    /// </summary>
    public class web_upload_backup_log_history
    {
        public string serial { get; set; }
        public string computer_guid { get; set; }
        public string belbetra_serial { get; set; }
        public string computer_name { get; set; }
        public string loginid { get; set; }
        public string userid { get; set; }
        public string organization_name { get; set; }
        public string organization_key { get; set; }
        public string custodian { get; set; }
        public string custodian_org { get; set; }
        public string audit_date { get; set; }
        public string modify_date { get; set; }
        public string browser { get; set; }
        public string url_address { get; set; }
        public string url_title { get; set; }
        public string filepath { get; set; }
        public string filebakpath { get; set; }
        public long filesize { get; set; }

        public string fileextension
        {
            get { return web_upload_backup_log.FileExtension(filepath); }
        }
    }
}
