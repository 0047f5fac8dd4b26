namespace BelbeTra.Entity
{
    public class security_groups
    {
        public string Security_Group_Key { get; set; }
        public string Security_Group_Name { get; set; }
        public string Security_Description { get; set; }
        public string Group_Enable { get; set; }
        public string new_org_assigned { get; set; }
        public string IsDelete { get; set; }
    }
}
