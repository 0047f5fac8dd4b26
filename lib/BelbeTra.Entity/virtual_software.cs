namespace BelbeTra.Entity
{
    /// <summary>
    /// A virtual software group (virtual_software), under the names the services give its columns.
    /// </summary>
    public class virtual_software
    {
        public string VirtualSoftwareKey { get; set; }
        public string IsAudit { get; set; }
        public string VirtualSoftwareName { get; set; }
        public string AuthorizeType { get; set; }
        public string Version { get; set; }
        public string Memo { get; set; }
        public string UserField1 { get; set; }
        public string UserField2 { get; set; }
        public string UserField3 { get; set; }
        public string UserField4 { get; set; }
        public string UserField5 { get; set; }
        public string UserField6 { get; set; }
        public string UserField7 { get; set; }
        public string UserField8 { get; set; }
        public string UserField9 { get; set; }
        public string UserField10 { get; set; }
        public int IsDelete { get; set; }
        public int SoftwareLicenseCount { get; set; }
    }
}
