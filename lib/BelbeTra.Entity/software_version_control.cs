using System;

namespace BelbeTra.Entity
{
    public interface Isoftware_version_control
    {
        Guid serial { get; set; }
        string type { get; set; }
        string item { get; set; }
        string version { get; set; }
    }

    /// <summary>
    /// The version wanted of one OS (type "0") or antivirus (type "1") (software_version_control table).
    /// </summary>
    public class software_version_control : Isoftware_version_control
    {
        public Guid serial { get; set; }
        public string type { get; set; }
        public string item { get; set; }
        public string version { get; set; }
    }
}
