namespace BelbeTra.Entity.PolicyEntities
{
    public class ScreenCaptureClass
    {
        public string policy_key { get; set; }
        public int capture_range_time { get; set; }
        public int capture_type { get; set; }
        public int capture_max_save_space { get; set; }
        public int capture_space_type { get; set; }
        public string captuer_application_key { get; set; }
        public int capture_image_quality { get; set; }
    }
}
