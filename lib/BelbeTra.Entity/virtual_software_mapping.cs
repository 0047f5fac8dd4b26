namespace BelbeTra.Entity
{
    /// <summary>
    /// A software name mapped to a virtual software group (virtual_software_mapping).
    /// </summary>
    public class virtual_software_mapping
    {
        public string VirtualSoftwareKey { get; set; }
        public string SoftwareName { get; set; }
    }
}
