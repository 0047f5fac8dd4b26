using System;

namespace BelbeTra.Entity
{
    /// <summary>
    /// The report definition a subscription runs (reports_subscription_report), with the
    /// description of its report.
    /// </summary>
    public class reports_subscription_report
    {
        public Guid serial { get; set; }
        public string report_name { get; set; }
        public string report_frx_base64 { get; set; }
        public string report_xml_base64 { get; set; }
        public string report_frx_sha1 { get; set; }
        public string report_xml_sha1 { get; set; }
        public string report_frxbase_base64 { get; set; }
        public string report_frxbase_sha1 { get; set; }
        public string reports_key { get; set; }
        public string reports_description { get; set; }
    }
}
