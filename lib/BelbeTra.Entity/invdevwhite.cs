namespace BelbeTra.Entity
{
    public class invdevwhite
    {
        public string serial { get; set; }
    }
}
