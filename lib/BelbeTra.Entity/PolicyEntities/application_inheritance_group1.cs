namespace BelbeTra.Entity.PolicyEntities
{
    public class application_inheritance_group1 : application_inheritance_group
    {
        public System.Collections.Generic.List<application1> lstApp { get; set; }
    }
}
