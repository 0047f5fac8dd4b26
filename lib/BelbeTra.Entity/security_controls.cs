namespace BelbeTra.Entity
{
    public class security_controls
    {
        public string SecurityProgramKey { get; set; }
        public string SecurityGroupKey { get; set; }
        public string SecurityAdd { get; set; }
        public string SecurityDel { get; set; }
        public string SecurityEdit { get; set; }
        public string SecurityView { get; set; }
        public string SecurityExecute { get; set; }
    }
}
