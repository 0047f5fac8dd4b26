namespace BelbeTra.Entity.PolicyEntities
{
    public class GatewayClass
    {
        public string policy_key { get; set; }
        public string is_gateway_enable { get; set; }
        public string gateways { get; set; }
    }
}
