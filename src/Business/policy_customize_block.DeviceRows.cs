/*
 * Computes the final contents of several list-type policy settings for one policy by merging the
 * rows the policy already has with the add and remove lists held in _pset.ModifyItems. Each merge
 * branches on _item_keyVSPolicyKeys. With exactly one entry, the additions alone form the result.
 * Otherwise, existing rows are filtered by the removals and combined with the additions. The
 * optional-field getters copy each add list into a new list, and the insert-row builders consume
 * that list, deleting entries as they match existing rows so each added key is emitted once. The
 * nic white list and deny print app builders turn their rows into concatenated SQL insert text,
 * while the USB and portable builders return the rows as object lists.
 */
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTra.Entity.PolicyEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Transactions;
using BelbeTra.Common;
using BelbeTraSystem.Data;
using log4net;
using log4net.Layout;
using log4net.Appender;
using BelbeTraSystem.Security;

namespace BelbeTra.BLL.Business
{
    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {

        #region 獲取 Result
        /// <summary>
        /// 獲取Firewall Result
        /// </summary>
        /// <returns></returns>
        private List<Guid> Get_Firewall_Result()
        {
            List<Guid> return_rows = new List<Guid>();

            // With exactly one entry in _item_keyVSPolicyKeys no existing firewall rows are
            // consulted, and the result is just the added serials.
            if (_item_keyVSPolicyKeys.Count == 1)
            {
                return_rows = lstGetFirewallAddRows();
            }
            else
            {
                // Serials of the firewall rows currently linked to _np.serial in
                // lst_tmp_policy_firewall; the policy match uses exact equality.
                List<Guid> lstGuid_policyfirewall =
                lst_tmp_policy_firewall.Where(i => i.policy_key.Equals(_np.serial))
                .Select(i => i.serial).ToList();


                List<Guid> lstGuid_firewall_remove = new List<Guid>();
                List<Guid> lstGuid_firewall_add = lstGetFirewallAddRows();
                // A missing firewall_remove entry leaves the remove list empty, so nothing is
                // dropped. When present it must hold a List<policy_firewall_rules>; for any other
                // type the as-cast yields null and the Where call throws ArgumentNullException.
                if (_pset.ModifyItems.ContainsKey("firewall_remove"))
                {
                    // Only rows whose selected field is exactly the string Y count as removed; any
                    // other value, lower-case y included, is ignored.
                    lstGuid_firewall_remove =
                    (_pset.ModifyItems["firewall_remove"] as List<policy_firewall_rules>)
                    .Where(i => i.selected.Equals("Y"))
                    .Select(i => i.serial)
                    .ToList();
                }
                // Existing minus removed, then union with added; both are set operations, so
                // duplicates collapse. Example: existing {A,B}, remove {B}, add {B,C} gives Except
                // {A}, then Union {A,B,C}, so a serial that is both removed and added survives
                // because the union runs last.
                return_rows = lstGuid_policyfirewall.Except(lstGuid_firewall_remove).Union(lstGuid_firewall_add).ToList();
            }
            return return_rows;

        }

        /// <summary>
        /// 獲取WebWhiteList Result
        /// </summary>
        /// <returns></returns>
        private List<string> Get_WebWhiteList_Result()
        {
            List<string> return_rows = new List<string>();

            // Same single-entry shortcut as the firewall result: only the whitelist additions are
            // returned.
            if (_item_keyVSPolicyKeys.Count == 1)
            {
                return_rows = lstGetWebWhiteListAddRows();
            }
            else
            {
                // Serials here are strings, so the policy match and the later Except and Union
                // compare ordinally and case-sensitively.
                List<string> lstGui_policywebwhitelist =
                lst_tmp_policy_webwhitelist
                .Where(i => i.policy_key.Equals(_np.serial))
                .Select(i => i.serial)
                .ToList();


                List<string> lstGuid_webwhitelist_remove = new List<string>();
                List<string> lstGuid_firwebwhitelist_add = lstGetWebWhiteListAddRows();
                // Entries from webwhitelist_remove count only when selected is exactly Y; the
                // value is expected to be a List<policy_web_upload_whitelist>, as with the
                // firewall cast.
                if (_pset.ModifyItems.ContainsKey("webwhitelist_remove"))
                {
                    lstGuid_webwhitelist_remove =
                    (_pset.ModifyItems["webwhitelist_remove"] as List<policy_web_upload_whitelist>)
                    .Where(i => i.selected.Equals("Y"))
                    .Select(i => i.serial)
                    .ToList();
                }
                // The order of operations matches the firewall case: a serial both removed and
                // added ends up in the result.
                return_rows = lstGui_policywebwhitelist.Except(lstGuid_webwhitelist_remove).Union(lstGuid_firwebwhitelist_add).ToList();
            }
            return return_rows;

        }

        /// <summary>
        /// 獲取WaterMarkException Result
        /// </summary>
        /// <returns></returns>
        private List<string> Get_WaterMarkExceptionList_Result()
        {
            List<string> return_rows = new List<string>();

            // Single-entry shortcut: only the watermark exception additions are returned.
            if (_item_keyVSPolicyKeys.Count == 1)
            {
                return_rows = lstGetWaterMarkExceptionAddRows();
            }
            else
            {
                // Existing exception keys are lower-cased, and the policy match ignores case, so
                // the Except below compares against the lower-cased remove list on equal terms.
                List<string> lstGuid_policydacapapplication =
                lst_tmp_policy_water_mark_exception
                .Where(i => i.policy_key.ToLower().Equals(_np.serial.ToLower()))
                .Select(i => i.water_mark_exception_key.ToLower()).ToList();


                List<string> lstGuid_dracapapplication_remove = new List<string>();
                List<string> lstGuid_dracapapplication_add = lstGetWaterMarkExceptionAddRows();
                // Unlike the other remove entries, this one is read as text: ToString of the
                // stored value, lower-cased and split on commas. Example: A1,b2 gives a1 and b2;
                // no trimming is done, so A1, b2 gives a1 and " b2", and the second never matches
                // an existing key.
                if (_pset.ModifyItems.ContainsKey("water_mark_exception_remove"))
                {
                    lstGuid_dracapapplication_remove = new List<string>((_pset.ModifyItems["water_mark_exception_remove"].ToString()).ToLower().Split(','));
                }
                // Added keys enter the union as lstGetWaterMarkExceptionAddRows returns them; no
                // case folding is applied to them at this step.
                return_rows = lstGuid_policydacapapplication.Except(lstGuid_dracapapplication_remove).Union(lstGuid_dracapapplication_add).ToList();
            }
            return return_rows;

        }

        /// <summary>
        /// 獲取DenyIMFileTransfer Result
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, policy_deny_im_transfer> Get_policy_deny_im_transfer_Result()
        {
            // Passes the dictionary from lstGetDenyIMFileTransferRows straight through; no merging
            // with existing rows is done here.
            return lstGetDenyIMFileTransferRows();
        }
        #endregion

        #region 可選字段

        /// <summary>
        /// 獲取USB設備insert_rows
        /// </summary>
        /// <returns></returns>
        private List<UsbDevicesClass> lstGetUsbDevicesAddRows()
        {
            // Defaults to an empty list so callers can iterate without a null check when there
            // were no additions.
            List<UsbDevicesClass> rows = new List<UsbDevicesClass>();
            if (_pset.ModifyItems.ContainsKey("deny_usb_devices_add"))
            {
                // The entry must hold a List<UsbDevicesClass>; otherwise the as-cast gives null
                // and item.Count throws.
                List<UsbDevicesClass> item = (_pset.ModifyItems["deny_usb_devices_add"] as List<UsbDevicesClass>);

                // 复制源集合中的元素到目标集合
                UsbDevicesClass[] uArray = new UsbDevicesClass[item.Count];

                // Copying into an array and then a fresh list gives callers their own list: the
                // insert-row builders remove matched items from it, and that must not change the
                // list stored in ModifyItems. The elements are still the same object references.
                item.CopyTo(uArray);

                rows = new List<UsbDevicesClass>(uArray);
            }
            return rows;
        }

        /// <summary>
        /// 獲取便攜設備insert_rows
        /// </summary>
        /// <returns></returns>
        private List<invdevwhite> lstGetPortableDevicesAddRows()
        {
            List<invdevwhite> rows = new List<invdevwhite>();
            // Same copy pattern as the USB getter, reading portable_devices_add as a
            // List<invdevwhite>.
            if (_pset.ModifyItems.ContainsKey("portable_devices_add"))
            {
                List<invdevwhite> item = (_pset.ModifyItems["portable_devices_add"] as List<invdevwhite>);

                // 复制源集合中的元素到目标集合
                invdevwhite[] uArray = new invdevwhite[item.Count];

                item.CopyTo(uArray);

                rows = new List<invdevwhite>(uArray);
            }
            return rows;
        }

        /// <summary>
        /// 獲取網卡白名單insert_rows
        /// </summary>
        /// <returns></returns>
        private List<nic_white_list> lstGetNicWhiteAddRows()
        {
            List<nic_white_list> rows = new List<nic_white_list>();
            // Same copy pattern, reading NicWhite_devices_add as a List<nic_white_list>.
            if (_pset.ModifyItems.ContainsKey("NicWhite_devices_add"))
            {
                List<nic_white_list> item = (_pset.ModifyItems["NicWhite_devices_add"] as List<nic_white_list>);

                // 复制源集合中的元素到目标集合
                nic_white_list[] uArray = new nic_white_list[item.Count];

                item.CopyTo(uArray);

                rows = new List<nic_white_list>(uArray);

            }
            return rows;
        }

        /// <summary>
        /// 獲取禁止打印程序insert_rows
        /// </summary>
        /// <returns></returns>
        private List<application> lstGetDenyPrintAppAddRows()
        {
            List<application> rows = new List<application>();
            // Same copy pattern, reading DenyPrintApp_devices_add as a List<application>.
            if (_pset.ModifyItems.ContainsKey("DenyPrintApp_devices_add"))
            {
                List<application> item = (_pset.ModifyItems["DenyPrintApp_devices_add"] as List<application>);

                // 复制源集合中的元素到目标集合
                application[] uArray = new application[item.Count];

                item.CopyTo(uArray);

                rows = new List<application>(uArray);

            }
            return rows;
        }

        /// <summary>
        /// 獲取屏幕水印例外insert_rows
        /// </summary>
        /// <returns></returns>
        private List<scr_watermark_app> lstGetPolicySrcWaterMarkAddRows()
        {
            List<scr_watermark_app> rows = new List<scr_watermark_app>();
            // Same copy pattern, reading SrcWaterMarkAppAdd as a List<scr_watermark_app>.
            if (_pset.ModifyItems.ContainsKey("SrcWaterMarkAppAdd"))
            {
                List<scr_watermark_app> item = (_pset.ModifyItems["SrcWaterMarkAppAdd"] as List<scr_watermark_app>);

                // 复制源集合中的元素到目标集合
                scr_watermark_app[] uArray = new scr_watermark_app[item.Count];

                item.CopyTo(uArray);

                rows = new List<scr_watermark_app>(uArray);

            }
            return rows;
        }

        /// <summary>
        /// 獲取上傳備份例外註冊表insert_rows
        /// </summary>
        /// <returns></returns>
        private List<web_upload_backup_whitelist> lstGetPolicyWebUploadBackupAddRows()
        {
            List<web_upload_backup_whitelist> rows = new List<web_upload_backup_whitelist>();
            // Same copy pattern, reading the cem_WhiteList_Add entry as a
            // List<web_upload_backup_whitelist>.
            if (_pset.ModifyItems.ContainsKey("cem_WhiteList_Add"))
            {
                List<web_upload_backup_whitelist> item = (_pset.ModifyItems["cem_WhiteList_Add"] as List<web_upload_backup_whitelist>);

                // 复制源集合中的元素到目标集合
                web_upload_backup_whitelist[] uArray = new web_upload_backup_whitelist[item.Count];

                item.CopyTo(uArray);

                rows = new List<web_upload_backup_whitelist>(uArray);

            }
            return rows;
        }

        #endregion

        #region InsertRows
        /// <summary>
        /// 獲取policy_usb_devices insert_rows
        /// </summary>
        /// <param name="policy_key"></param>
        /// <returns></returns>
        private List<List<object>> Getpolicy_usb_devices_InsertRows(String policy_key)
        {
            List<UsbDevicesClass> lstn_usb = new List<UsbDevicesClass>();
            // Each output row holds four values in column order: a new Guid, policy_key, the USB
            // key and read_only.
            List<List<object>> lstUsbRows = new List<List<object>>();
            // With a single entry, the existing _lstn_policy_usb_devices are ignored and only the
            // additions become rows.
            if (_item_keyVSPolicyKeys.Count == 1)
            {
                lstn_usb = lstGetUsbDevicesAddRows();
            }
            else
            {
                List<String> lstString_remove = new List<string>();
                lstn_usb = lstGetUsbDevicesAddRows();

                // Removed devices are identified by serial and compared with usb_key using
                // case-sensitive string equality.
                if (_pset.ModifyItems.ContainsKey("deny_usb_devices_remove"))
                {
                    List<UsbDevicesClass> item = (_pset.ModifyItems["deny_usb_devices_remove"] as List<UsbDevicesClass>);

                    // 复制源集合中的元素到目标集合
                    UsbDevicesClass[] uArray = new UsbDevicesClass[item.Count];

                    item.CopyTo(uArray);

                    lstString_remove = new List<UsbDevicesClass>(uArray).Select(i => i.serial).ToList();
                }

                // Kept existing devices come first in the output, in their original order;
                // additions that match none of them are appended after this loop.
                foreach (BelbeTra.Entity.Model.policy_usb_devices usb in _lstn_policy_usb_devices)
                {
                    #region UsbKey不存在於remove中
                    if (!lstString_remove.Contains(usb.usb_key))
                    {
                        // ToList materialises the matches so lstn_usb can be changed in the loop
                        // below; removing items while enumerating a deferred Where over the same
                        // list would throw InvalidOperationException.
                        List<UsbDevicesClass> lstUsb_Result = lstn_usb.Where(j => j.serial == usb.usb_key).ToList();
                        List<Object> singleRow = null;

                        // An addition for an existing key overrides it, and the added entry's
                        // read_only wins. Example: existing A with read_only N and added A with
                        // read_only Y produce one A row with Y.
                        if (lstUsb_Result.Count > 0)
                        {
                            singleRow = new List<object>
                                {
                                    Guid.NewGuid(),
                                    policy_key,
                                    lstUsb_Result[0].serial,
                                    lstUsb_Result[0].read_only
                                };

                            // Every matching addition is removed, not only the first, so duplicate
                            // additions of the same key do not reappear in the trailing loop.
                            foreach (UsbDevicesClass u in lstUsb_Result)
                            {
                                lstn_usb.Remove(u);
                            }
                        }
                        else
                        {
                            // With no addition for this key, the existing device is carried over
                            // with its own read_only and a new Guid.
                            singleRow = new List<object>
                                {
                                    Guid.NewGuid(),
                                    policy_key,
                                    usb.usb_key,
                                    usb.read_only        };
                        }
                        lstUsbRows.Add(singleRow);
                    }
                    #endregion


                }
            }

            // The remaining additions matched no kept existing device, either because they are new
            // keys or because their existing row was removed, and each becomes its own row.
            // Example: existing A,B, remove B, add B,C gives rows A, B, C.
            foreach (UsbDevicesClass u in lstn_usb)
            {
                List<Object> singleRow = new List<object>
                    {
                        Guid.NewGuid(),
                        policy_key,
                        u.serial,
                        u.read_only        
                    };
                lstUsbRows.Add(singleRow);
            }

            return lstUsbRows;

        }

        /// <summary>
        /// 獲取policy_portable_devices insert_rows
        /// </summary>
        /// <param name="policy_key"></param>
        /// <returns></returns>
        private List<List<object>> Getpolicy_portable_devices_InsertRows(String policy_key)
        {
            // Mirrors the USB builder without a read_only column: each row is a new Guid,
            // policy_key and the portable device key.
            List<invdevwhite> lstn_porDev = new List<invdevwhite>();
            List<List<object>> lstPorDevRows = new List<List<object>>();

            if (_item_keyVSPolicyKeys.Count == 1)
            {
                lstn_porDev = lstGetPortableDevicesAddRows();
            }
            else
            {
                List<String> lstString_remove = new List<string>();
                lstn_porDev = lstGetPortableDevicesAddRows();

                if (_pset.ModifyItems.ContainsKey("portable_devices_remove"))
                {
                    List<invdevwhite> item = (_pset.ModifyItems["portable_devices_remove"] as List<invdevwhite>);

                    // 复制源集合中的元素到目标集合
                    invdevwhite[] uArray = new invdevwhite[item.Count];

                    item.CopyTo(uArray);

                    lstString_remove = new List<invdevwhite>(uArray).Select(i => i.serial).ToList();
                }

                foreach (policy_portable_devices por in _lstn_policy_portable_devices)
                {
                    #region porDevKey不存在於remove中
                    // The remove check compares serials with portable_devices_key
                    // case-sensitively.
                    if (!lstString_remove.Contains(por.portable_devices_key))
                    {
                        List<invdevwhite> lstPorDev_Result = lstn_porDev.Where(j => j.serial == por.portable_devices_key).ToList();
                        List<Object> singleRow = null;

                        // A matched addition has the same serial as the existing key, so the row
                        // content is identical either way; the match exists to consume the
                        // addition so it is not emitted again after the loop.
                        if (lstPorDev_Result.Count > 0)
                        {
                            singleRow = new List<object>
                                {
                                    Guid.NewGuid(),
                                    policy_key,
                                    lstPorDev_Result[0].serial
                                };

                            foreach (invdevwhite porDev in lstPorDev_Result)
                            {
                                lstn_porDev.Remove(porDev);
                            }
                        }
                        else
                        {
                            singleRow = new List<object>
                                {
                                    Guid.NewGuid(),
                                    policy_key,
                                    por.portable_devices_key
                                };
                        }
                        lstPorDevRows.Add(singleRow);
                    }
                    #endregion


                }
            }

            // Unmatched additions, including keys whose existing row was removed, are appended as
            // new rows.
            foreach (invdevwhite u in lstn_porDev)
            {
                List<Object> singleRow = new List<object>
                    {
                        Guid.NewGuid(),
                        policy_key,
                        u.serial  
                    };
                lstPorDevRows.Add(singleRow);
            }

            return lstPorDevRows;

        }

        /// <summary>
        /// 獲取policy_nic_white_list insert_rows
        /// </summary>
        /// <param name="policy_key"></param>
        /// <returns></returns>
        private string Getpolicy_nic_white_list_InsertRows(String policy_key)
        {
            // Merges existing whitelist entries, removals and additions exactly as the portable
            // builder does, then renders the rows as SQL text instead of returning them.
            List<nic_white_list> lstn_porDev = new List<nic_white_list>();
            List<List<object>> lstnicDevRows = new List<List<object>>();
            // The data access layer is fetched up front because its isMySQL flag decides how the
            // GUIDs and the serial are written into each statement.
            DataAccessLayer da = SQL.getDAL();

            StringBuilder builder = new StringBuilder();

            if (_item_keyVSPolicyKeys.Count == 1)
            {
                lstn_porDev = lstGetNicWhiteAddRows();
            }
            else
            {
                List<String> lstString_remove = new List<string>();
                lstn_porDev = lstGetNicWhiteAddRows();

                if (_pset.ModifyItems.ContainsKey("NicWhite_devices_remove"))
                {
                    List<nic_white_list> item = (_pset.ModifyItems["NicWhite_devices_remove"] as List<nic_white_list>);

                    // 复制源集合中的元素到目标集合
                    nic_white_list[] uArray = new nic_white_list[item.Count];

                    item.CopyTo(uArray);

                    lstString_remove = new List<nic_white_list>(uArray).Select(i => i.serial).ToList();
                }

                foreach (policy_nic_white_list por in _lstn_policy_nic_white_list)
                {
                    #region porDevKey不存在於remove中
                    // Removals are matched against whitelist_key with case-sensitive equality.
                    if (!lstString_remove.Contains(por.whitelist_key))
                    {
                        List<nic_white_list> lstnicDev_Result = lstn_porDev.Where(j => j.serial == por.whitelist_key).ToList();
                        List<Object> singleRow = null;

                        if (lstnicDev_Result.Count > 0)
                        {
                            singleRow = new List<object>
                                {
                                    Guid.NewGuid(),
                                    policy_key,
                                    lstnicDev_Result[0].serial
                                };

                            foreach (nic_white_list porDev in lstnicDev_Result)
                            {
                                lstn_porDev.Remove(porDev);
                            }
                        }
                        else
                        {
                            singleRow = new List<object>
                                {
                                    Guid.NewGuid(),
                                    policy_key,
                                    por.whitelist_key
                                };
                        }
                        lstnicDevRows.Add(singleRow);
                    }
                    #endregion


                }
            }

            // Leftover additions become rows after the existing entries, as in the other builders.
            foreach (nic_white_list u in lstn_porDev)
            {
                List<Object> singleRow = new List<object>
                    {
                        Guid.NewGuid(),
                        policy_key,
                        u.serial  
                    };
                lstnicDevRows.Add(singleRow);
            }

            //網卡白名單
            string str_policyKey = DataAccessLayer.StrToGuid(da.isMySQL, policy_key);
            foreach (List<Object> single in lstnicDevRows)
            {
                // A serial expression is taken per row from SerialByDBType for the current
                // database type.
                String serialByType = DataAccessLayer.SerialByDBType(da.isMySQL);
                // Index 2 of each row holds the whitelist key, converted the same way as the
                // policy key.
                String serial = DataAccessLayer.StrToGuid(da.isMySQL, single[2].ToString());

                // Statements end with a semicolon and are concatenated into one string; with no
                // rows the method returns an empty string.
                builder.AppendFormat("insert into policy_nic_white_list(serial,policy_key,whitelist_key) values({0},{1},{2});"
                , serialByType
                , str_policyKey
                , serial);
            }
            return builder.ToString();


        }

        /// <summary>
        /// Performs the same merge for print-denied applications, but compares keys
        /// case-insensitively and takes the SQL text for each row from
        /// policy_deny_print_appService.
        /// </summary>
        private string Getpolicy_deny_print_app_InsertRows(String policy_key)
        {
            List<application> lstn_porDev = new List<application>();
            List<List<object>> lstdenyappRows = new List<List<object>>();
            DataAccessLayer da = SQL.getDAL();

            StringBuilder builder = new StringBuilder();

            if (_item_keyVSPolicyKeys.Count == 1)
            {
                lstn_porDev = lstGetDenyPrintAppAddRows();
            }
            else
            {
                List<String> lstString_remove = new List<string>();
                lstn_porDev = lstGetDenyPrintAppAddRows();

                if (_pset.ModifyItems.ContainsKey("DenyPrintApp_devices_remove"))
                {
                    List<application> item = (_pset.ModifyItems["DenyPrintApp_devices_remove"] as List<application>);

                    // 复制源集合中的元素到目标集合
                    application[] uArray = new application[item.Count];

                    item.CopyTo(uArray);

                    // Removal keys are lower-cased so that the Contains check below, which also
                    // lowers app_key, ignores case.
                    lstString_remove = new List<application>(uArray).Select(i => i.application_key.ToLower()).ToList();
                }

                foreach (policy_deny_print_app por in _lstn_policy_deny_print_app)
                {
                    #region porDevKey不存在於remove中
                    if (!lstString_remove.Contains(por.app_key.ToLower()))
                    {
                        // Matching ignores case; when an addition matches, the row is written with
                        // the addition's application_key spelling rather than the existing one.
                        List<application> lstnicDev_Result = lstn_porDev.Where(j => j.application_key.ToLower() == por.app_key.ToLower()).ToList();
                        List<Object> singleRow = null;

                        if (lstnicDev_Result.Count > 0)
                        {
                            singleRow = new List<object>
                                {
                                    Guid.NewGuid(),
                                    policy_key,
                                    lstnicDev_Result[0].application_key
                                };

                            foreach (application porDev in lstnicDev_Result)
                            {
                                lstn_porDev.Remove(porDev);
                            }
                        }
                        else
                        {
                            singleRow = new List<object>
                                {
                                    Guid.NewGuid(),
                                    policy_key,
                                    por.app_key
                                };
                        }
                        lstdenyappRows.Add(singleRow);
                    }
                    #endregion


                }
            }

            // Leftover additions are appended with their own application_key spelling.
            foreach (application u in lstn_porDev)
            {
                List<Object> singleRow = new List<object>
                    {
                        Guid.NewGuid(),
                        policy_key,
                        u.application_key  
                    };
                lstdenyappRows.Add(singleRow);
            }

            //禁止列印軟件
            policy_deny_print_appService service = policy_deny_print_appService.create();
            foreach (List<Object> single in lstdenyappRows)
            {
                builder.Append(service.GetInsertSQL(policy_key, single[2].ToString()));
            }
            return builder.ToString();
        }

        #endregion
    }
}
