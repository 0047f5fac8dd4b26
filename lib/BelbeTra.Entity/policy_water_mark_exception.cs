namespace BelbeTra.Entity
{
    public class policy_water_mark_exception
    {
        public string policy_key { get; set; }
        public string serial { get; set; }
        public string water_mark_exception_key { get; set; }
    }
}
