namespace BelbeTra.Entity
{
    public class event_setting
    {
        public string EventSettingKey { get; set; }
        public string EventName { get; set; }
        public string Enable { get; set; }
        public string EventType { get; set; }
        public string EventCmmandExecut { get; set; }
        public string FileTransBackupFile { get; set; }
        public string FileTransBackupToclient { get; set; }
        public int? FileTransBackupType { get; set; }
        public string FileTransBackupTopath { get; set; }
        public int? FileTransBackupScanType { get; set; }
        public int? EventFrequencyType { get; set; }
        public int? CommandType { get; set; }
        public string CommandId { get; set; }
        public string CommandPwd { get; set; }
        public string CommandDomain { get; set; }
        public string Monday { get; set; }
        public string Tuesday { get; set; }
        public string Wednesday { get; set; }
        public string Thursday { get; set; }
        public string Friday { get; set; }
        public string Saturday { get; set; }
        public string Sunday { get; set; }
        public string Time1 { get; set; }
        public string Time2 { get; set; }
        public string Time3 { get; set; }
        public string Time4 { get; set; }
        public string Time5 { get; set; }
        public string Time6 { get; set; }
        public string Time7 { get; set; }
        public string Time8 { get; set; }
        public string Time9 { get; set; }
        public string Time10 { get; set; }
        public string Time11 { get; set; }
        public string Time12 { get; set; }
        public string PowerOn { get; set; }
        public string ShutDown { get; set; }
        public string RunCommand { get; set; }
    }
}
