namespace BelbeTra.Entity.PolicyEntities
{
    public class AgentQuarantineClass
    {
    }
}
