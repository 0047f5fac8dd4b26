namespace BelbeTra.Entity
{
    public class users
    {
        public string users_key { get; set; }
        public string org_key { get; set; }
        public string company_address { get; set; }
        public string company_name { get; set; }
        public string department_name { get; set; }
        public string agent_org_key { get; set; }
        public string agent_user_key { get; set; }
        public string description { get; set; }
        public string disaplay_name { get; set; }
        public string domain_login_id { get; set; }
        public string domain_name { get; set; }
        public string email { get; set; }
        public string employee_id { get; set; }
        public string fax { get; set; }
        public string first_name { get; set; }
        public string friday_end_time { get; set; }
        public string friday_start_time { get; set; }
        public string icq_account { get; set; }
        public string isdelete { get; set; }
        public string last_name { get; set; }
        public string ldap { get; set; }
        public string login_password { get; set; }
        public string manager { get; set; }
        public string manager_checked { get; set; }
        public string mobile_phone { get; set; }
        public string monday_end_time { get; set; }
        public string monday_start_time { get; set; }
        public string msn_account { get; set; }
        public string saturday_end_time { get; set; }
        public string saturday_start_time { get; set; }
        public string belbetra_technician_checked { get; set; }
        public string status { get; set; }
        public string sunday_end_time { get; set; }
        public string sunday_start_time { get; set; }
        public string system_login_id { get; set; }
        public string technician_checked { get; set; }
        public string telephone { get; set; }
        public string thursday_end_time { get; set; }
        public string thursday_start_time { get; set; }
        public string title { get; set; }
        public string tuesday_end_time { get; set; }
        public string tuesday_start_time { get; set; }
        public string unsend_friday_checked { get; set; }
        public string unsend_monday_checked { get; set; }
        public string unsend_saturday_checked { get; set; }
        public string unsend_sunday_checked { get; set; }
        public string unsend_thursday_checked { get; set; }
        public string unsend_tuesday_checked { get; set; }
        public string unsend_wednesday_checked { get; set; }
        public string user_field1 { get; set; }
        public string user_field2 { get; set; }
        public string user_field3 { get; set; }
        public string user_field4 { get; set; }
        public string user_field5 { get; set; }
        public string vip_checked { get; set; }
        public string wednesday_end_time { get; set; }
        public string wednesday_start_time { get; set; }
    }
}
