namespace BelbeTra.Entity
{
    /// <summary>
    /// A file uploaded through a web page and backed up by the agent (web_upload_backup_log table);
    /// fileextension is the extension of its file path.
    /// </summary>
    public class web_upload_backup_log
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
            get { return FileExtension(filepath); }
        }

        /// <summary>
        /// The text after the last dot of the path's last part (Windows or Unix separators); empty
        /// when there is none.
        /// </summary>
        internal static string FileExtension(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            string name = path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? string.Empty : name.Substring(dot + 1);
        }
    }
}
