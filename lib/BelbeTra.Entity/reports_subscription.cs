using System;
using System.Collections.Generic;

namespace BelbeTra.Entity
{
    /// <summary>
    /// A report subscription (reports_subscription) with its schedule (the columns of
    /// reports_subscription_hour, _day, _week or _month, by subscript_type 0 to 3), its report,
    /// parameters and recipients.
    /// </summary>
    public class reports_subscription
    {
        public Guid serial { get; set; }
        public Guid subscription_report_key { get; set; }
        public string subscription_name { get; set; }
        public string report_format { get; set; }
        public string sys_dbtype { get; set; }
        public string sys_db { get; set; }
        public string sys_Lang { get; set; }
        public string start_date { get; set; }
        public string end_date { get; set; }
        public string is_disabled { get; set; }
        public string subscript_type { get; set; }
        public string start_time { get; set; }
        public string memo { get; set; }
        public int h_intval_h { get; set; }
        public int h_intval_m { get; set; }
        public string d_type { get; set; }
        public int d_intval_d { get; set; }
        public string d_weekday { get; set; }
        public int w_intval_w { get; set; }
        public string w_weekday { get; set; }
        public string m_months { get; set; }
        public string m_type { get; set; }
        public string m_days { get; set; }
        public int m_weeks { get; set; }
        public string m_weekday { get; set; }
        public string reports_description { get; set; }
        public reports_subscription_report subscription_report { get; set; }
        public List<reports_subscription_parameters> lstSubscriptParameters { get; set; }
        public List<reports_subscription_recipient> lstRecipient { get; set; }
    }
}
