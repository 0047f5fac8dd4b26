namespace BelbeTra.Entity
{
    public class policy_src_watermark
    {
        public string policy_key { get; set; }
        public int pic_start_x { get; set; }
        public int pic_start_y { get; set; }
        public string font { get; set; }
        public int font_size { get; set; }
        public int text_start_x { get; set; }
        public int text_start_y { get; set; }
        public int text_rotation { get; set; }
        public int transparency { get; set; }
        public int horizontal_spacing { get; set; }
        public int vertical_spacing { get; set; }
        public string text_color { get; set; }
        public string fullfill { get; set; }
        public string type { get; set; }
        public string watermark_text { get; set; }
        public string enable { get; set; }
        public string fullscreen { get; set; }
    }
}
