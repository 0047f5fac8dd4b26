namespace BelbeTra.Entity
{
    /// <summary>
    /// A status change of an asset (table assets_status_change).
    /// </summary>
    public class assets_status_change
    {
        public string AssetsStatusChangeKey { get; set; }
        public string StatusKey { get; set; }
        public string StatusChangeDate { get; set; }
        public string StatusChangeNotes { get; set; }
        public string AssetKey { get; set; }
    }
}
