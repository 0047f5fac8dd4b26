namespace BelbeTra.Entity
{
    public class security_group_member
    {
        public string Security_Group_Key { get; set; }
        public string Users_Key { get; set; }
    }
}
