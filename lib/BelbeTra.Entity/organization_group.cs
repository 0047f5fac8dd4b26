namespace BelbeTra.Entity
{
    /// <summary>
    /// An organization of the tree (organization_group table).
    /// </summary>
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
        /// <summary>
        /// The full path name, as the view vorg gives it: the name alone at the top of the tree,
        /// else serial_name\org_name.
        /// </summary>
        public string fullname
        {
            get { return string.IsNullOrEmpty(up_org_key) ? org_name : serial_name + "\\" + org_name; }
        }
    }
}
