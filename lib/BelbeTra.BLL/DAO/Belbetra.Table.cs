using System.Data;
using System.Text;

namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// The piece of the belbetra gateway that its other pieces call and none holds: the layout of
    /// its table and the search-condition helper, as every other gateway has them.
    /// </summary>
    public partial class Belbetra
    {
        private static readonly string[] Columns =
        {
            "computer_guid", "lsid", "computername", "organization_key", "userkey", "userid", "cpu_count",
            "cpu_processor", "cpu_speed", "cpu_vendor", "cpu_family", "cpu_model", "cpu_stepping", "cpu_id",
            "machine_id", "hdd", "hdd_free", "os", "os_version", "os_servicepack", "os_build",
            "os_product_id", "os_product_key", "os_reg_user", "os_reg_org", "ip", "nt_domain", "lan_card",
            "mac", "defaultbrowser", "defaultmailclient", "proxyserver", "memory_physical_total",
            "memory_physical_free", "memory_pagefile_total", "memory_pagefile_free", "memory_virtual_total",
            "memory_virtual_free", "bios_name", "bios_copyright", "bios_date", "bios_extendinfo",
            "winsock_desc", "winsock_version", "video_adapter", "video_chipset", "video_dac", "video_memory",
            "video_bios", "video_resolution", "video_driverdate", "video_driverversion", "engine_odbc",
            "engine_bde", "engine_dao", "engine_ado", "engine_aspi", "engine_directx", "smbios_version",
            "smbios_model", "smbios_manufacturer", "system_board_manufacturer", "system_board_model",
            "system_board_version", "system_board_serial", "system_enclosure_manufacturer",
            "system_enclosure_version", "system_enclosure_serial", "computer_description", "have_floppy",
            "have_cdrom", "office", "department", "asset", "location", "etc", "version", "audit_date",
            "finance_serial", "user_field1", "user_field2", "user_field3", "user_field4", "user_field5",
            "user_field6", "user_field7", "user_field8", "user_field9", "user_field10", "user_field11",
            "user_field12", "command1", "command1_text", "command2", "command2_text", "command3",
            "command3_text", "command4", "command4_text", "command5", "command5_text", "command6",
            "command6_text", "command7", "command7_text", "command8", "command8_text", "command9",
            "command9_text", "command10", "command10_text", "recorddisable", "recorddisable_type",
            "systemuptime", "isdelete", "memory_total", "memory_free"
        };

        public virtual DataTable NewTable()
        {
            DataTable dt = new DataTable("belbetra");
            foreach (string column in Columns)
            {
                dt.Columns.Add(new DataColumn(column, typeof(string)));
            }
            return dt;
        }

        /// <summary>
        /// The condition without the "And" that leads it (the first "And" before the first "=").
        /// </summary>
        private string getWhereString(string Where)
        {
            StringBuilder sb = new StringBuilder(Where);
            return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }
    }
}
