namespace BelbeTra.Entity.Pclist
{
    public class pclist
    {
        public string serial { get; set; }
        public string computername { get; set; }
        public string userid { get; set; }
        public string org_name { get; set; }
        public string organization_key { get; set; }
    }
}
