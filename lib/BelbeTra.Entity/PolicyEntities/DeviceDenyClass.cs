using System.Collections.Generic;
namespace BelbeTra.Entity.PolicyEntities
{
    public class DeviceDenyClass
    {
        public List<invdevwhite> portable_devicesLst { get; set; }
        public List<nic_white_list> NicWhite_devicesLst { get; set; }
        public List<application> DenyPrintAppLst { get; set; }
        public string deny_cd { get; set; }
        public string deny_cd_attribute { get; set; }
        public string deny_external { get; set; }
        public string deny_external_attribute { get; set; }
        public string deny_floppy { get; set; }
        public string deny_floppy_attribute { get; set; }
        public string deny_network_hd { get; set; }
        public string deny_network_hd_attribute { get; set; }
        public string deny_communicate_com { get; set; }
        public string deny_communicate_lpt { get; set; }
        public string deny_communicate_ultrared_rays { get; set; }
        public string deny_communicate_usb { get; set; }
        public string deny_external_nic { get; set; }
        public string deny_modem { get; set; }
        public string deny_ommunicate_blue_tooth { get; set; }
        public string deny_wirless { get; set; }
        public string deny_communicate_ms_activesync { get; set; }
        public string deny_camera { get; set; }
        public string deny_portable_device { get; set; }
        public string deny_communicate_com_limited { get; set; }
        public string deny_camera_limited { get; set; }
        public string deny_wirless_limited { get; set; }
        public string deny_communicate_ultrared_rays_limited { get; set; }
        public string deny_portable_device_limited { get; set; }
        public string deny_modem_limited { get; set; }
        public string deny_communicate_usb_limited { get; set; }
        public string deny_ommunicate_blue_tooth_limited { get; set; }
        public string deny_external_nic_limited { get; set; }
        public string deny_communicate_lpt_limited { get; set; }
        public string deny_cd_limited { get; set; }
        public string deny_floppy_limited { get; set; }
        public string deny_external_limited { get; set; }
        public string deny_network_hd_limited { get; set; }
        public string limited_start_time { get; set; }
        public string limited_end_time { get; set; }
        public string storage_allow_time { get; set; }
        public int storage_deny_mode { get; set; }
        public string deny_usb_devices { get; set; }
        public List<UsbDevicesClass> deny_usb_devicesLst { get; set; }
        public string portableKeys { get; set; }
        public string NicWhiteKeys { get; set; }
        public string DenyPrintAppKeys { get; set; }
    }
}
