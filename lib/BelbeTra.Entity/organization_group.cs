namespace BelbeTra.Entity
{
    public class organization_group
    {
        public string org_key { get; set; }
        public string company_address { get; set; }
        public string company_fax { get; set; }
        public string company_name { get; set; }
        public string company_tel { get; set; }
        public string department_name { get; set; }
        public int isdelete { get; set; }
        public string org_desc { get; set; }
        public string org_name { get; set; }
        public string org_pathkey { get; set; }
        public string org_serial { get; set; }
        public string serial_name { get; set; }
        public string up_org_key { get; set; }
        public string fullname { get; set; }
    }
}
