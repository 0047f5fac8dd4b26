namespace BelbeTraSystem.Struct
{
    /// <summary>
    /// An organization of the tree and its names.
    /// </summary>
    public struct Organization
    {
        public string organizaionKey;
        public string organizationName;
        public string organizationFullName;
        public string serial_name;
    }
}
