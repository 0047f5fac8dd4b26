/*
 * Turns one stored policy, looked up by its key, into a set of settings objects, one for each
 * area: monitoring switches, device blocking, app and URL blocking, screen capture, energy saving,
 * file encryption, watermark, gateway, firewall and web whitelist. Each public method calls
 * GetPloicyBySerial on its own, reads only the first row of the returned table and maps its
 * columns onto a fresh object. No results are kept between calls. When no row comes back, most
 * methods fill in fixed defaults instead. Device blocking also pulls the linked USB, portable
 * device, NIC whitelist and print app records through helper services. It joins each set of keys
 * into a comma-separated string and uses that string to load the full records.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using BelbeTra.Common;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;

namespace BelbeTra.BLL
{
    /// <summary>
    /// The class holds no state apart from the policy service it creates in its constructor, so any
    /// instance can serve any policy key. Each call returns a new settings object.
    /// </summary>
    public class PolicyApplyMulti : BaseService
    {
        /// <summary>
        /// Created once per instance and shared by every method that reads the policy row. The
        /// private Load helpers create their own policyService rather than using this one.
        /// </summary>
        private policyService _policyService;
        /// <summary>
        /// Factory that simply calls the public constructor. Each call yields a separate instance
        /// with its own policy service.
        /// </summary>
        public static PolicyApplyMulti create()
        {
            return new PolicyApplyMulti();
        }
        
        /// <summary>
        /// Creates the shared policy service here, so every public method can assume _policyService
        /// is set before it runs.
        /// </summary>
        public PolicyApplyMulti() 
        { 
            _policyService = policyService.create();
        }
        
        /// <summary>
        /// Copies the on/off monitoring switches and the two low-disk thresholds from the first
        /// policy row. When no row is found, none of these fields is assigned here, and the object
        /// is returned as its constructor left it.
        /// </summary>
        public MonitorControl getDefaultMonitorControl(string policyKey)
        {
            var table = this._policyService.GetPloicyBySerial(policyKey);

            var ret = new MonitorControl();
            if (table.Rows.Count > 0)
            {
                // Two-state rule used for every flag in this method: only the exact string "Y"
                // gives "Y", and anything else gives "N". For example "y", "" and a database null
                // (DBNull prints as an empty string) all become "N".
                ret.enable_device_deny = (table.Rows[0]["enable_device_deny"].ToString() == "Y" ? "Y" : "N");
                ret.enable_appdeny = (table.Rows[0]["enable_appdeny"].ToString() == "Y" ? "Y" : "N");
                ret.enable_urldeny = (table.Rows[0]["enable_urldeny"].ToString() == "Y" ? "Y" : "N");
                ret.enable_files_audit = (table.Rows[0]["enable_files_audit"].ToString() == "Y" ? "Y" : "N");
                ret.enable_capture = (table.Rows[0]["enable_capture"].ToString() == "Y" ? "Y" : "N");
                ret.enable_energy_saving = (table.Rows[0]["enable_energy_saving"].ToString() == "Y" ? "Y" : "N");
                ret.enable_file_encrypt = (table.Rows[0]["enable_file_encrypt"].ToString() == "Y" ? "Y" : "N");
                ret.deny_msn_transfer = (table.Rows[0]["deny_msn_transfer"].ToString() == "Y" ? "Y" : "N");
                ret.deny_line_screen_capture = (table.Rows[0]["deny_line_screen_capture"].ToString() == "Y" ? "Y" : "N");
                ret.enable_prtscr_deny = (table.Rows[0]["enable_prtscr_deny"].ToString() == "Y" ? "Y" : "N");
                ret.water_print_enable = (table.Rows[0]["water_print_enable"].ToString() == "Y" ? "Y" : "N");
                ret.deny_upload_file = (table.Rows[0]["deny_upload_file"].ToString() == "Y" ? "Y" : "N");
                ret.deny_upload_file_whitelist = (table.Rows[0]["deny_upload_file_whitelist"].ToString() == "Y" ? "Y" : "N");
                ret.audit_setting_app_usage = (table.Rows[0]["audit_setting_app_usage"].ToString() == "Y" ? "Y" : "N");
                ret.audit_setting_url = (table.Rows[0]["audit_setting_url"].ToString() == "Y" ? "Y" : "N");
                ret.audit_setting_printer = (table.Rows[0]["audit_setting_printer"].ToString() == "Y" ? "Y" : "N");
                ret.audit_setting_im = (table.Rows[0]["audit_setting_im"].ToString() == "Y" ? "Y" : "N");
                ret.is_gateway_enable = (table.Rows[0]["is_gateway_enable"].ToString() == "Y" ? "Y" : "N");
                ret.is_firewall_enable = (table.Rows[0]["is_firewall_enable"].ToString() == "Y" ? "Y" : "N");
                ret.is_storagedeny_hddlow = (table.Rows[0]["is_storagedeny_hddlow"].ToString() == "Y" ? "Y" : "N");

                // TryParse never throws, so a non-numeric or empty size becomes 0. For example
                // "abc" gives 0 and "500" gives 500. The typed settings methods below use
                // int.Parse instead, which throws on such text.
                int num = 0;
                ret.storagedeny_hddlow_size = int.TryParse(table.Rows[0]["storagedeny_hddlow_size"].ToString(), out num) ? num : 0;

                num = 0;
                ret.storagedeny_hddlow_type = int.TryParse(table.Rows[0]["storagedeny_hddlow_type"].ToString(), out num) ? num : 0;


                ret.is_auditlog_hddlow = (table.Rows[0]["is_auditlog_hddlow"].ToString() == "Y" ? "Y" : "N");

                num = 0;
                ret.auditlog_hddlow_size = int.TryParse(table.Rows[0]["auditlog_hddlow_size"].ToString(), out num) ? num : 0;

                num = 0;
                ret.auditlog_hddlow_type = int.TryParse(table.Rows[0]["auditlog_hddlow_type"].ToString(), out num) ? num : 0;

                ret.enable_network_flow = (table.Rows[0]["enable_network_flow"].ToString() == "Y" ? "Y" : "N");
                ret.skype_deny_screen_share = (table.Rows[0]["skype_deny_screen_share"].ToString() == "Y" ? "Y" : "N");

                ret.netshare_deny = (table.Rows[0]["netshare_deny"].ToString() == "Y" ? "Y" : "N");
                ret.enable_recently = (table.Rows[0]["enable_recently"].ToString() == "Y" ? "Y" : "N");
                ret.enable_green_software = (table.Rows[0]["enable_green_software"].ToString() == "Y" ? "Y" : "N");
                ret.enable_violation_app = (table.Rows[0]["enable_violation_app"].ToString() == "Y" ? "Y" : "N");
                ret.enable_violation_url = (table.Rows[0]["enable_violation_url"].ToString() == "Y" ? "Y" : "N");
                ret.enable_violation_usb = (table.Rows[0]["enable_violation_usb"].ToString() == "Y" ? "Y" : "N");
                ret.enable_violation_portable = (table.Rows[0]["enable_violation_portable"].ToString() == "Y" ? "Y" : "N");
                ret.deny_qq_screen_capture = (table.Rows[0]["deny_qq_screen_capture"].ToString() == "Y" ? "Y" : "N");
                ret.deny_wechat_screen_capture = (table.Rows[0]["deny_wechat_screen_capture"].ToString() == "Y" ? "Y" : "N");

                ret.qq_deny_screen_share = (table.Rows[0]["qq_deny_screen_share"].ToString() == "Y" ? "Y" : "N");
                ret.is_scr_watermark_enable = (table.Rows[0]["is_scr_watermark_enable"].ToString() == "Y" ? "Y" : "N");
                ret.is_web_upload_backup_enable = (table.Rows[0]["is_web_upload_backup_enable"].ToString() == "Y" ? "Y" : "N");
                ret.wifi_location_control = (table.Rows[0]["wifi_location_control"].ToString() == "Y" ? "Y" : "N");
            }
            return ret;
        }

        /// <summary>
        /// Loads the policy-to-portable-device links, joins their portable_devices_key values with
        /// commas, and fetches the matching portable device records using that string. The records
        /// are stored on ddc and the joined key string is returned. If a policy has no links, the
        /// key string is empty and GetPortableBySerial receives "".
        /// </summary>
        private string LoadPortableKey(string policyKey, ref DeviceDenyClass ddc)
        {
            var ppolicyService = policyService.create();
            var ds_portable = policy_portable_devicesService.create().GetPloicyFKDataBySerialForEntity(policyKey);
            var portableKeyS = string.Join(",", ds_portable.Select(i => i.portable_devices_key).ToList());
            var pdLst = ppolicyService.GetPortableBySerial(portableKeyS);
            ddc.portable_devicesLst = pdLst;
            return portableKeyS;
        }

        /// <summary>
        /// Same pattern as LoadPortableKey, for NIC whitelist links. It joins whitelist_key values,
        /// loads the whitelist entries into ddc.NicWhite_devicesLst, and returns the joined keys
        /// for the caller to store.
        /// </summary>
        private string LoadNicWhiteKey(string policyKey, ref DeviceDenyClass ddc)
        {
            var pservice = policyService.create();
            var ds_nicwhite = policy_nic_white_listService.create().GetPloicyFKDataBySerialForEntity(policyKey);
            var nicWhiteKeys = string.Join(",", ds_nicwhite.Select(i => i.whitelist_key).ToList());
            var nicWhiteLst = pservice.GetNicWhiteListBySerial(nicWhiteKeys);
            ddc.NicWhite_devicesLst = nicWhiteLst;
            return nicWhiteKeys;
        }
        /// <summary>
        /// Same pattern for deny-print apps. The only difference is that the link service takes a
        /// list of policy keys, so the single key is wrapped in a one-element list. The application
        /// records go to ddc.DenyPrintAppLst and the joined app_key string is returned.
        /// </summary>
        private string LoadDenyPrintAppKey(string policyKey, ref DeviceDenyClass ddc)
        {
            var pservice = policyService.create();
            var ds_apps = policy_deny_print_appService.create().GetPloicyFKDataBySerialForEntity(new List<string>() { policyKey });
            var appKeys = string.Join(",", ds_apps.Select(i => i.app_key).ToList());
            var dpaLst = pservice.GetDenyPrintAppListBySerial(appKeys);
            ddc.DenyPrintAppLst = dpaLst;
            return appKeys;
        }

        /// <summary>
        /// Builds the device-blocking settings in two stages. First it maps the policy row's
        /// columns, then it attaches the linked USB, portable device, NIC whitelist and
        /// (conditionally) print app lists. When no row exists, every flag becomes "N", all lists
        /// are empty and the schedule is all ones.
        /// </summary>
        public DeviceDenyClass getDefaultDeviceDeny(string policyKey)
        {
            var table = this._policyService.GetPloicyBySerial(policyKey);
            var ret = new DeviceDenyClass();

            if (table.Rows.Count > 0)
            {
                ret.deny_cd = (table.Rows[0]["deny_cd"].ToString() == "Y" ? "Y" : "N");
                ret.deny_cd_attribute = table.Rows[0]["deny_cd_attribute"].ToString();
                ret.deny_external = (table.Rows[0]["deny_external"].ToString() == "Y" ? "Y" : "N");
                ret.deny_external_attribute = table.Rows[0]["deny_external_attribute"].ToString();
                ret.deny_floppy = (table.Rows[0]["deny_floppy"].ToString() == "Y" ? "Y" : "N");
                ret.deny_floppy_attribute = table.Rows[0]["deny_floppy_attribute"].ToString();
                ret.deny_network_hd = (table.Rows[0]["deny_network_hd"].ToString() == "Y" ? "Y" : "N");
                ret.deny_network_hd_attribute = table.Rows[0]["deny_network_hd_attribute"].ToString();
                // Three-state rule used for most device classes: "N" stays "N", "Y" stays "Y", and
                // any other value becomes "I". An empty or null column therefore yields "I", not
                // "N". ActiveSync below uses the two-state Y/N rule instead.
                ret.deny_communicate_com = (table.Rows[0]["deny_communicate_com"].ToString() == "N" ? "N" :
                                           (table.Rows[0]["deny_communicate_com"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_communicate_lpt = (table.Rows[0]["deny_communicate_lpt"].ToString() == "N" ? "N" :
                                           (table.Rows[0]["deny_communicate_lpt"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_communicate_ultrared_rays = (table.Rows[0]["deny_communicate_ultrared_rays"].ToString() == "N" ? "N" :
                                           (table.Rows[0]["deny_communicate_ultrared_rays"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_communicate_usb = (table.Rows[0]["deny_communicate_usb"].ToString() == "N" ? "N" :
                                           (table.Rows[0]["deny_communicate_usb"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_external_nic = (table.Rows[0]["deny_external_nic"].ToString() == "N" ? "N" :
                                           (table.Rows[0]["deny_external_nic"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_modem = (table.Rows[0]["deny_modem"].ToString() == "N" ? "N" :
                                           (table.Rows[0]["deny_modem"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_ommunicate_blue_tooth = (table.Rows[0]["deny_ommunicate_blue_tooth"].ToString() == "N" ? "N" :
                                           (table.Rows[0]["deny_ommunicate_blue_tooth"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_wirless = (table.Rows[0]["deny_wirless"].ToString() == "N" ? "N" :
                                           (table.Rows[0]["deny_wirless"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_communicate_ms_activesync = (table.Rows[0]["deny_communicate_ms_activesync"].ToString() == "Y" ? "Y" : "N");
                ret.deny_camera = (table.Rows[0]["deny_camera"].ToString() == "N" ? "N" : (table.Rows[0]["deny_camera"].ToString() == "Y" ? "Y" : "I"));
                ret.deny_portable_device = (table.Rows[0]["deny_portable_device"].ToString() == "N" ? "N" : (table.Rows[0]["deny_portable_device"].ToString() == "Y" ? "Y" : "I"));
                // The *_limited values, the limited time window and storage_allow_time are copied
                // as raw strings with no normalisation. A null column becomes "". In the no-row
                // branch below, the *_limited values are set to "N".
                ret.deny_communicate_com_limited = table.Rows[0]["deny_communicate_com_limited"].ToString();
                ret.deny_camera_limited = table.Rows[0]["deny_camera_limited"].ToString();
                ret.deny_wirless_limited = table.Rows[0]["deny_wirless_limited"].ToString();
                ret.deny_communicate_ultrared_rays_limited = table.Rows[0]["deny_communicate_ultrared_rays_limited"].ToString();
                ret.deny_portable_device_limited = table.Rows[0]["deny_portable_device_limited"].ToString();
                ret.deny_modem_limited = table.Rows[0]["deny_modem_limited"].ToString();
                ret.deny_communicate_usb_limited = table.Rows[0]["deny_communicate_usb_limited"].ToString();
                ret.deny_ommunicate_blue_tooth_limited = table.Rows[0]["deny_ommunicate_blue_tooth_limited"].ToString();
                ret.deny_external_nic_limited = table.Rows[0]["deny_external_nic_limited"].ToString();
                ret.deny_communicate_lpt_limited = table.Rows[0]["deny_communicate_lpt_limited"].ToString();
                ret.deny_cd_limited = table.Rows[0]["deny_cd_limited"].ToString();
                ret.deny_floppy_limited = table.Rows[0]["deny_floppy_limited"].ToString();
                ret.deny_external_limited = table.Rows[0]["deny_external_limited"].ToString();
                ret.deny_network_hd_limited = table.Rows[0]["deny_network_hd_limited"].ToString();
                ret.limited_start_time = table.Rows[0]["limited_start_time"].ToString();
                ret.limited_end_time = table.Rows[0]["limited_end_time"].ToString();

                ret.storage_allow_time = table.Rows[0]["storage_allow_time"].ToString();

                // An empty column falls back to 2, the same value used when no row exists. Any
                // other non-numeric text makes int.Parse throw a FormatException.
                ret.storage_deny_mode = table.Rows[0]["storage_deny_mode"].ToString() == string.Empty ? 2 : int.Parse(table.Rows[0]["storage_deny_mode"].ToString());

                // Loads the policy's USB links. Their keys serve two purposes: they are stored as
                // the comma-joined deny_usb_devices string, and they are passed to
                // GetUsbDevicesBySerial to fetch the device rows.
                var usbDevicesService = new policy_usb_devicesService();
                var usbList = usbDevicesService.GetPloicyUsbDeviceBySerialForEntity(policyKey);
                // Collects only the keys whose link is marked read_only "Y". Each fetched device
                // row is later matched against this list by its serial.
                var read_only_usbkeys = usbList.Where(i => i.read_only == "Y").Select(i => i.usb_key).ToList();
                var usbKeys = string.Join(",", usbList.Select(i => i.usb_key).ToList());
                ret.deny_usb_devices = usbKeys;
                var tableUsbDevice = this._policyService.GetUsbDevicesBySerial(usbKeys);

                var usbDeviceLst = new List<UsbDevicesClass>();
                var usbDeviceSerialLst = new List<string>();
                // Builds one UsbDevicesClass per returned row. The read_only flag works only
                // because the link's usb_key equals the device row's serial. For example, links A
                // (read_only "Y") and B ("N") give usbKeys "A,B", and the rows come out with A
                // read_only "Y" and B "N".
                foreach (DataRow dr in tableUsbDevice.Rows)
                {
                    var usbDevice = new UsbDevicesClass();
                    usbDevice.serial = dr["serial"].ToString();
                    usbDeviceSerialLst.Add(usbDevice.serial);
                    usbDevice.name = dr["name"].ToString();
                    usbDevice.usbid = dr["usbid"].ToString();
                    usbDevice.computer_guid = dr["computer_guid"].ToString();
                    usbDevice.computername = dr["computername"].ToString();
                    usbDevice.description = dr["description"].ToString();

                    usbDevice.read_only = read_only_usbkeys.Contains(usbDevice.serial) ? "Y" : "N";
                    usbDeviceLst.Add(usbDevice);
                }
                ret.deny_usb_devicesLst = usbDeviceLst;

                // These helpers write their lists straight onto ret and return the key strings,
                // which are then assigned to the matching *Keys properties.
                ret.portableKeys = LoadPortableKey(policyKey, ref ret);
                ret.NicWhiteKeys = LoadNicWhiteKey(policyKey, ref ret);
                {
                    // The print app list and keys are first reset to empty. They are overwritten
                    // only when Utility.CustomID equals CustomID.Serves_Welrara, so for every
                    // other value they stay empty, even if the policy has print app links.
                    ret.DenyPrintAppLst = new List<application>();
                    ret.DenyPrintAppKeys = string.Empty;
                    if (Utility.CustomID == CustomID.Serves_Welrara)
                    {
                        ret.DenyPrintAppKeys = LoadDenyPrintAppKey(policyKey, ref ret);
                    }
                }
            }
            else
            {
                // No policy row: every deny flag and limited flag is "N" and the attribute strings
                // are empty. The list properties get empty lists rather than null, so callers can
                // enumerate them either way.
                ret.deny_cd = "N";
                ret.deny_cd_attribute = string.Empty;
                ret.deny_external = "N";
                ret.deny_external_attribute = string.Empty;
                ret.deny_floppy = "N";
                ret.deny_floppy_attribute = string.Empty;
                ret.deny_network_hd = "N";
                ret.deny_network_hd_attribute = string.Empty;
                ret.deny_communicate_com = "N";
                ret.deny_communicate_lpt = "N";
                ret.deny_communicate_ms_activesync = "N";
                ret.deny_communicate_ultrared_rays = "N";
                ret.deny_communicate_usb = "N";
                ret.deny_external_nic = "N";
                ret.deny_modem = "N";
                ret.deny_ommunicate_blue_tooth = "N";
                ret.deny_camera = "N";
                ret.deny_portable_device = "N";
                ret.deny_communicate_com_limited = "N";
                ret.deny_camera_limited = "N";
                ret.deny_wirless_limited = "N";
                ret.deny_communicate_ultrared_rays_limited = "N";
                ret.deny_portable_device_limited = "N";
                ret.deny_modem_limited = "N";
                ret.deny_communicate_usb_limited = "N";
                ret.deny_ommunicate_blue_tooth_limited = "N";
                ret.deny_external_nic_limited = "N";
                ret.deny_communicate_lpt_limited = "N";
                ret.deny_cd_limited = "N";
                ret.deny_floppy_limited = "N";
                ret.deny_external_limited = "N";
                ret.deny_network_hd_limited = "N";
                ret.limited_start_time = "";
                ret.limited_end_time = "";
                ret.deny_usb_devices = string.Empty;
                ret.deny_wirless = "N";

                // Default schedule string made of seven comma-separated groups, each with
                // twenty-four '1' characters. The same literal is the no-row default for the app
                // and URL schedules.
                ret.storage_allow_time = "111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111";
                ret.storage_deny_mode = 2;

                ret.deny_usb_devicesLst = new List<UsbDevicesClass>();
                ret.portable_devicesLst = new List<invdevwhite>();
                ret.portableKeys = string.Empty;
                ret.NicWhite_devicesLst = new List<nic_white_list>();
                ret.NicWhiteKeys = string.Empty;
                ret.DenyPrintAppLst = new List<application>();
                ret.DenyPrintAppKeys = string.Empty;
            }
            return ret;
        }

        /// <summary>
        /// Returns only the software blocking mode and schedule for the key. policy_key is set
        /// before the row check, so it is filled even when no row exists.
        /// </summary>
        public AppDenyClass getDefaultAppDeny(string policyKey)
        {
            var table = this._policyService.GetPloicyBySerial(policyKey);

            var ret = new AppDenyClass();
            ret.policy_key = policyKey;
            if (table.Rows.Count > 0)
            {
                // Empty gives mode 0, which matches the no-row default. Non-numeric text throws.
                // The allow-time string is copied as it is, so a null column becomes "" rather
                // than the all-ones default.
                ret.software_deny_mode = table.Rows[0]["software_deny_mode"].ToString() == string.Empty ? 0 : int.Parse(table.Rows[0]["software_deny_mode"].ToString());
                ret.software_allow_time = table.Rows[0]["software_allow_time"].ToString();
            }
            else
            {
                ret.software_deny_mode = 0;
                ret.software_allow_time = "111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111";
            }
            return ret;
        }

        /// <summary>
        /// Maps the URL blocking mode and schedule, then splits the policy's URL links into two
        /// comma-joined key lists: one for always-blocked entries and one for the rest.
        /// </summary>
        public UrlDenyClass getDefaultUrlDeny(string policyKey)
        {
            var table = this._policyService.GetPloicyBySerial(policyKey);

            var ret = new UrlDenyClass();
            ret.policy_key = policyKey;
            if (table.Rows.Count > 0)
            {
                ret.url_deny_mode = table.Rows[0]["url_deny_mode"].ToString() == string.Empty ? 0 : int.Parse(table.Rows[0]["url_deny_mode"].ToString());
                ret.url_allow_time = table.Rows[0]["url_allow_time"].ToString();

                var polUrlSvc = new policy_urlService();
                var urlList = polUrlSvc.GetPloicyItemsBySerialForEntity(policyKey);
                var urlKeysList = new List<string>();
                var urlKeysListAlways = new List<string>();
                // Only an exact always_deny of "Y" counts as always-blocked. For example, items u1
                // ("Y"), u2 ("N") and u3 ("") give url_key "u2,u3" and url_key_always_deny "u1".
                // Link order is kept, and a duplicate key appears twice.
                foreach (var policy_url_item in urlList)
                {
                    if (policy_url_item.always_deny == "Y")
                    {
                        urlKeysListAlways.Add(policy_url_item.url_key);
                    }
                    else
                    {
                        urlKeysList.Add(policy_url_item.url_key);
                    }
                }

                var urlKeys = string.Join(",", urlKeysList);
                var urlKeysAlways = string.Join(",", urlKeysListAlways);
                var urlSerivce = new urlService();
                ret.url_key = urlKeys;
                ret.url_key_always_deny = urlKeysAlways;
            }
            else
            {
                ret.url_deny_mode = 0;
                ret.url_allow_time = "111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111,111111111111111111111111";
                ret.url_key = string.Empty;
                ret.url_key_always_deny = string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// Maps the screen capture settings. Numeric columns that are empty fall back to 0, except
        /// image quality, which falls back to 80. Non-numeric text makes int.Parse throw.
        /// </summary>
        public ScreenCaptureClass getDefaultScreenCapture(string policyKey)
        {
            var table = this._policyService.GetPloicyBySerial(policyKey);

            var ret = new ScreenCaptureClass();
            ret.policy_key = policyKey;
            if (table.Rows.Count > 0)
            {
                ret.capture_range_time = table.Rows[0]["capture_range_time"].ToString() == string.Empty ? 0 : int.Parse(table.Rows[0]["capture_range_time"].ToString());
                ret.capture_type = table.Rows[0]["capture_type"].ToString() == string.Empty ? 0 : int.Parse(table.Rows[0]["capture_type"].ToString());
                ret.capture_max_save_space = table.Rows[0]["capture_max_save_space"].ToString() == string.Empty ? 0 : int.Parse(table.Rows[0]["capture_max_save_space"].ToString());
                ret.capture_space_type = table.Rows[0]["capture_space_type"].ToString() == string.Empty ? 0 : int.Parse(table.Rows[0]["capture_space_type"].ToString());
                ret.captuer_application_key = table.Rows[0]["captuer_application_key"].ToString();
                ret.capture_image_quality = table.Rows[0]["capture_image_quality"].ToString() == string.Empty ? 80 : int.Parse(table.Rows[0]["capture_image_quality"].ToString());
            }
            else
            {
                // These no-row defaults differ from the empty-column fallbacks above. For example,
                // capture_range_time is 10 here but 0 when the row exists and the column is empty,
                // and capture_type is 1 here versus 0.
                ret.capture_range_time = 10;
                ret.capture_type = 1;
                ret.capture_max_save_space = 1;
                ret.capture_space_type = 0;
                ret.captuer_application_key = string.Empty;
                ret.capture_image_quality = 80;
            }
            return ret;
        }

        /// <summary>
        /// Maps the energy saving flags with the Y/N rule. The mode string is copied as it is. The
        /// two idle times are converted from their stored unit by dividing by 60.
        /// </summary>
        public EnergySavingClass getDefaultEnergySaving(string policyKey)
        {
            var table = this._policyService.GetPloicyBySerial(policyKey);

            var ret = new EnergySavingClass();
            if (table.Rows.Count > 0)
            {
                ret.enable_energy_saving = (table.Rows[0]["enable_energy_saving"].ToString() == "Y" ? "Y" : "N");
                ret.enable_power_saving = (table.Rows[0]["enable_power_saving"].ToString() == "Y" ? "Y" : "N");
                ret.enable_alart_message = (table.Rows[0]["enable_alart_message"].ToString() == "Y" ? "Y" : "N");
                ret.enable_screen_saving = (table.Rows[0]["enable_screen_saving"].ToString() == "Y" ? "Y" : "N");
                ret.power_saving_mode = table.Rows[0]["power_saving_mode"].ToString();

                // Integer division truncates: a stored 300 gives 5 and 90 gives 1. The fallbacks 3
                // and 5 for an empty column are not divided, and they match the no-row defaults.
                // alart_message_left_time is not divided.
                ret.power_saving_idle_time = table.Rows[0]["power_saving_idle_time"].ToString() == string.Empty ? 3 : int.Parse(table.Rows[0]["power_saving_idle_time"].ToString()) / 60;
                ret.screen_saving_idle_time = table.Rows[0]["screen_saving_idle_time"].ToString() == string.Empty ? 5 : int.Parse(table.Rows[0]["screen_saving_idle_time"].ToString()) / 60;
                ret.alart_message_left_time = table.Rows[0]["alart_message_left_time"].ToString() == string.Empty ? 30 : int.Parse(table.Rows[0]["alart_message_left_time"].ToString());
            }
            else
            {
                ret.enable_energy_saving = "N";
                ret.enable_power_saving = "N";
                ret.enable_alart_message = "N";
                ret.enable_screen_saving = "N";
                ret.power_saving_mode = "Hibernate";
                ret.power_saving_idle_time = 3;
                ret.screen_saving_idle_time = 5;
                ret.alart_message_left_time = 30;
            }
            return ret;
        }

        /// <summary>
        /// Maps the file encryption expiry flag and day count. An empty column gives "N" or 1, the
        /// same as when no row exists.
        /// </summary>
        public FileEncryptClass getDefaultFileEncrypt(string policyKey)
        {
            var table = this._policyService.GetPloicyBySerial(policyKey);

            var ret = new FileEncryptClass();
            if (table.Rows.Count > 0)
            {
                // Only an empty value is replaced. Any other text, such as "y", passes through
                // unchanged rather than being forced to Y/N.
                ret.file_encrypt_expire = table.Rows[0]["file_encrypt_expire"].ToString() == string.Empty ? "N" : table.Rows[0]["file_encrypt_expire"].ToString();
                ret.file_encrypt_days = table.Rows[0]["file_encrypt_days"].ToString() == string.Empty ? 1 : int.Parse(table.Rows[0]["file_encrypt_days"].ToString());
            }
            else
            {
                ret.file_encrypt_expire = "N";
                ret.file_encrypt_days = 1;
            }
            return ret;
        }

        /// <summary>
        /// Returns the fixed prefix "loadWaterPrintResult||" followed by the JSON form of
        /// getWatermarkObj. For example, a missing policy yields the prefix and then an object with
        /// water_print_enable "N".
        /// </summary>
        public string getDefaultWaterPrint(string policyKey)
        {
            string retStr = string.Empty;
            retStr = JsonConvert.SerializeObject(getWatermarkObj(policyKey));
            return ("loadWaterPrintResult||" + retStr);
        }

        /// <summary>
        /// Builds the watermark settings plus the list of watermark exceptions for the key. The
        /// exception list is loaded before the row check, so it is filled even when the policy row
        /// is missing.
        /// </summary>
        public WaterPrintClass getWatermarkObj(string policyKey)
        {
            var retModel = new WaterPrintClass();

            var table = this._policyService.GetPloicyBySerial(policyKey);

            retModel.policy_key = policyKey;


            // Joins the exception link keys with commas and passes the string to
            // GetWaterMarkExceptionBySerial to load the full exception records.
            var ds_wm_exception = policy_water_mark_exceptionService.create().GetPloicyFKDataBySerialForEntity(policyKey);
            string keys = string.Join(",", ds_wm_exception.Select(i => i.water_mark_exception_key).ToList());

            retModel.lstWme = _policyService.GetWaterMarkExceptionBySerial(keys);
            if (table.Rows.Count > 0)
            {
                // An empty or missing enable value becomes "N". Any other value is kept as stored,
                // without restricting it to Y/N.
                var is_wm_enable = WebSiteFunc.ConvertObjToString(table.Rows[0]["water_print_enable"]);
                retModel.water_print_enable = string.IsNullOrEmpty(is_wm_enable) ? "N" : is_wm_enable;
                // Here the position is read with "%slope" as the second argument, but the no-row
                // branch sets it to an empty string, so the two paths can differ for the same
                // unset position.
                retModel.water_print_position = WebSiteFunc.ConvertObjToString(table.Rows[0]["water_print_position"], "%slope");
                retModel.water_print_txtrule = WebSiteFunc.ConvertObjToString(table.Rows[0]["water_print_txtrule"]);
                retModel.water_mark_alpha = WebSiteFunc.ConvertObjToInt(table.Rows[0]["water_mark_alpha"], 30);
                retModel.water_mark_fontname = WebSiteFunc.ConvertObjToString(table.Rows[0]["water_mark_fontname"], "segoe UI");
                retModel.water_mark_fonsize = WebSiteFunc.ConvertObjToInt(table.Rows[0]["water_mark_fonsize"], 20);
            }
            else
            {
                // No row: watermarking is off, and the alpha, font name and size use the same
                // values that the row branch passes as second arguments (30, "segoe UI", 20).
                retModel.water_print_enable = "N";
                retModel.water_print_position = string.Empty;
                retModel.water_print_txtrule = string.Empty;
                retModel.water_mark_alpha = 30;
                retModel.water_mark_fontname = "segoe UI";
                retModel.water_mark_fonsize = 20;
            }

            return retModel;
        }

        /// <summary>
        /// Returns the gateway switch and the gateways string for the key. policy_key is filled
        /// before the row check.
        /// </summary>
        public GatewayClass getGatewayObj(string policyKey)
        {
            var retModel = new GatewayClass();
            var table = this._policyService.GetPloicyBySerial(policyKey);
            retModel.policy_key = policyKey;
            if (table.Rows.Count > 0)
            {
                var is_gateway_enable = WebSiteFunc.ConvertObjToString(table.Rows[0]["is_gateway_enable"]);
                // An empty or missing value becomes "N". Any other stored value is kept as it is.
                // gateways is copied without parsing.
                retModel.is_gateway_enable = string.IsNullOrEmpty(is_gateway_enable) ? "N" : is_gateway_enable;
                retModel.gateways = WebSiteFunc.ConvertObjToString(table.Rows[0]["gateways"]);
            }
            else
            {
                retModel.is_gateway_enable = "N";
                retModel.gateways = string.Empty;
            }
            return retModel;
        }
        /// <summary>
        /// Passes the serial straight to the policy service and returns its table unchanged.
        /// Nothing in this class reads that table.
        /// </summary>
        public DataTable get_Gateway_SSID_sql(string serial)
        {
            return _policyService.get_Gateway_SSID_sql(serial);
        }
        /// <summary>
        /// Returns only the firewall switch. An empty or missing value becomes "N", and a missing
        /// row also gives "N".
        /// </summary>
        public FirewallClass getFirewallObj(string policyKey)
        {
            var retModel = new FirewallClass();
            var table = this._policyService.GetPloicyBySerial(policyKey);
            retModel.policy_key = policyKey;
            if (table.Rows.Count > 0)
            {
                var is_firewall_enable = WebSiteFunc.ConvertObjToString(table.Rows[0]["is_firewall_enable"]);
                retModel.is_firewall_enable = string.IsNullOrEmpty(is_firewall_enable) ? "N" : is_firewall_enable;
            }
            else
            {
                retModel.is_firewall_enable = "N";
            }
            return retModel;
        }

        /// <summary>
        /// Returns the policy's whitelist_key string exactly as stored. A null column becomes "",
        /// and a missing row also gives "".
        /// </summary>
        public WebWhiteListClass getWebWhiteListObj(string policyKey)
        {
            var retModel = new WebWhiteListClass();
            var table = this._policyService.GetPloicyBySerial(policyKey);
            retModel.policy_key = policyKey;
            if (table.Rows.Count > 0)
            {
                retModel.whitelist_key = table.Rows[0]["whitelist_key"].ToString();
            }
            else
            {
                retModel.whitelist_key = string.Empty;
            }
            return retModel;
        }

    }
}
