namespace BelbeTra.Entity
{
    public class invdevwhite
    {
        public string serial { get; set; }
        public string name { get; set; }
        public string invdevdesc { get; set; }
        public string hardwareid { get; set; }
        public string classguid { get; set; }
        public string mfg { get; set; }
        public string memo { get; set; }
        public string computername { get; set; }
    }
}
