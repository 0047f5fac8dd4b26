namespace BelbeTra.Entity
{
    public class ignorelist
    {
        public string ComputerName { get; set; }
        public string IgnoreMemo { get; set; }
    }
}
