namespace BelbeTra.Entity
{
    public class app_store_on_shelf_apply
    {
        public string item_key { get; set; }
        public string deny_setting_type { get; set; }
    }
}
