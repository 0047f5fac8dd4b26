namespace BelbeTra.Entity
{
    /// <summary>
    /// A licence of a virtual software group kept for a computer by its name (virtual_software_preassign).
    /// </summary>
    public class virtual_software_preassign
    {
        public string Serial { get; set; }
        public string ComputerName { get; set; }
        public string VirtualSoftwareKey { get; set; }
        public string Memo { get; set; }
    }
}
