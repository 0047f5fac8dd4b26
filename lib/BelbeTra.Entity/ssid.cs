using System;

namespace BelbeTra.Entity
{
    public interface Issid
    {
        Guid Serial { get; set; }
        string SSID { get; set; }
        string MAC { get; set; }
        string desc { get; set; }
    }

    /// <summary>
    /// A wireless network (ssid table).
    /// </summary>
    public class ssid : Issid
    {
        public Guid Serial { get; set; }
        public string SSID { get; set; }
        public string MAC { get; set; }
        public string desc { get; set; }
    }
}
