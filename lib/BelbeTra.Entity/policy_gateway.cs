namespace BelbeTra.Entity
{
    public class policy_gateway
    {
        public string mac { get; set; }
        public string desc { get; set; }
        public string gateway_key { get; set; }
        public string policy_key { get; set; }
    }
}
