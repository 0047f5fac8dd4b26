namespace BelbeTra.Entity.PolicyEntities
{
    public class EnergySavingClass
    {
        public string enable_energy_saving { get; set; }
        public string enable_power_saving { get; set; }
        public string enable_alart_message { get; set; }
        public string enable_screen_saving { get; set; }
        public string power_saving_mode { get; set; }
        public int power_saving_idle_time { get; set; }
        public int screen_saving_idle_time { get; set; }
        public int alart_message_left_time { get; set; }
    }
}
