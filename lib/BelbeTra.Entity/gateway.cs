namespace BelbeTra.Entity
{
    public interface Igateway
    {
        string serial { get; set; }
        string mac { get; set; }
        string desc { get; set; }
    }

    /// <summary>
    /// A network gateway (gateway table).
    /// </summary>
    public class gateway : Igateway
    {
        public string serial { get; set; }
        public string mac { get; set; }
        public string desc { get; set; }
    }
}
