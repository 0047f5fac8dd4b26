namespace BelbeTra.Entity.ReportCenter
{
    /// <summary>
    /// A report of the report center (reports table).
    /// </summary>
    public class reports
    {
        public string reports_key { get; set; }
        public string reports_file { get; set; }
        public string reports_category { get; set; }
        public string reports_description { get; set; }
    }
}
