/*
 * Lists, reads, counts, inserts and deletes event_setting rows. Queries that take input bind it
 * through SqlCommand parameters rather than formatting it into the SQL text. Insert and Delete run
 * inside a transaction that the caller supplies. Delete takes keys in the same "','"-joined format
 * as the event_computer and event_queue services.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using BelbeTra.Entity;
using BelbeTra.DAL;
using BelbeTra.Common;

namespace BelbeTra.BLL
{
    public class event_settingService : BaseService
    {
        public event_settingService()
        {
        }

        /// <summary>
        /// Returns only events whose event_type is below 7, with summary columns and no schedule or
        /// command details.
        /// </summary>
        public DataTable GetEventSetting()
        {
            string sql = @"select event_setting_key,event_name,enable,event_type,event_frequency_type
                            from event_setting where (event_type < 7)";
            return conn.GetDataTable(sql);
        }

        public int Delete(string eventKey, Trans tran)
        {
            string[] keys = (eventKey ?? string.Empty).Split(new string[] { "','" }, StringSplitOptions.None);
            string[] names = new string[keys.Length];
            SqlCommand deleteCommand = new SqlCommand();
            for (int i = 0; i < keys.Length; i++)
            {
                names[i] = "@key" + i;
                deleteCommand.AddParameter(names[i], keys[i]);
            }
            deleteCommand.CommandText = string.Format("delete from event_setting where event_setting_key in({0})", string.Join(",", names));
            return conn.ExecuteNonQuery(deleteCommand, tran);
        }

        /// <summary>
        /// Null values are replaced before binding: text fields become "", numeric fields become 0,
        /// and weekday flags become "N". The key, name, enable, type, power_on, shut_down and
        /// run_command values are passed as given. Column names such as enent_cmmand_execut must
        /// match the table exactly.
        /// </summary>
        public int Insert(event_setting setting, Trans tran)
        {
            SqlCommand command = new SqlCommand(@"insert into event_setting(event_setting_key,event_name,enable,event_type,enent_cmmand_execut,
                        file_trans_backup_file,file_trans_backup_toclient,file_trans_backup_type,file_trans_backup_topath,
                        file_trans_backup_scan_type,event_frequency_type,command_type,command_id,command_pwd,command_domain,
                        monday,tuesday,wednesday,thursday,friday,saturday,sunday,time1,time2,time3,time4,time5,time6,time7,
                        time8,time9,time10,time11,time12,power_on,shut_down,run_command)
                        values(@setKey,@eventName,@enable,@eventType,@commandExecut,@backupFile,@backupToclient,@backupType,
                        @backupTopath,@scanType,@frequency,@comType,@comId,@comPwd,@comDomain,@mon,@tue,@wed,@thu,@fri,@sat,
                        @sun,@time1,@time2,@time3,@time4,@time5,@time6,@time7,@time8,@time9,@time10,@time11,@time12,
                        @powerOn,@shutDown,@runCom)");
            command.AddParameter("@setKey", setting.EventSettingKey);
            command.AddParameter("@eventName", setting.EventName);
            command.AddParameter("@enable", setting.Enable);
            command.AddParameter("@eventType", setting.EventType);
            command.AddParameter("@commandExecut", setting.EventCmmandExecut == null ? "" : setting.EventCmmandExecut);
            command.AddParameter("@backupFile", setting.FileTransBackupFile == null ? "" : setting.FileTransBackupFile);
            command.AddParameter("@backupToclient", setting.FileTransBackupToclient == null ? "" : setting.FileTransBackupToclient);
            command.AddParameter("@backupType", setting.FileTransBackupType == null ? 0 : setting.FileTransBackupType);
            command.AddParameter("@backupTopath", setting.FileTransBackupTopath == null ? "" : setting.FileTransBackupTopath);
            command.AddParameter("@scanType", setting.FileTransBackupScanType == null ? 0 : setting.FileTransBackupScanType);
            command.AddParameter("@frequency", setting.EventFrequencyType == null ? 0 : setting.EventFrequencyType);
            command.AddParameter("@comType", setting.CommandType == null ? 0 : setting.CommandType);
            command.AddParameter("@comId", setting.CommandId == null ? "" : setting.CommandId);
            command.AddParameter("@comPwd", setting.CommandPwd == null ? "" : setting.CommandPwd);
            command.AddParameter("@comDomain", setting.CommandDomain == null ? "" : setting.CommandDomain);
            // Each weekday column stores a flag, and an unset day is written as "N".
            command.AddParameter("@mon", setting.Monday == null ? "N" : setting.Monday);
            command.AddParameter("@tue", setting.Tuesday == null ? "N" : setting.Tuesday);
            command.AddParameter("@wed", setting.Wednesday == null ? "N" : setting.Wednesday);
            command.AddParameter("@thu", setting.Thursday == null ? "N" : setting.Thursday);
            command.AddParameter("@fri", setting.Friday == null ? "N" : setting.Friday);
            command.AddParameter("@sat", setting.Saturday == null ? "N" : setting.Saturday);
            command.AddParameter("@sun", setting.Sunday == null ? "N" : setting.Sunday);
            // Each of the twelve time slots is written as an empty string when unset.
            command.AddParameter("@time1", setting.Time1 == null ? "" : setting.Time1);
            command.AddParameter("@time2", setting.Time2 == null ? "" : setting.Time2);
            command.AddParameter("@time3", setting.Time3 == null ? "" : setting.Time3);
            command.AddParameter("@time4", setting.Time4 == null ? "" : setting.Time4);
            command.AddParameter("@time5", setting.Time5 == null ? "" : setting.Time5);
            command.AddParameter("@time6", setting.Time6 == null ? "" : setting.Time6);
            command.AddParameter("@time7", setting.Time7 == null ? "" : setting.Time7);
            command.AddParameter("@time8", setting.Time8 == null ? "" : setting.Time8);
            command.AddParameter("@time9", setting.Time9 == null ? "" : setting.Time9);
            command.AddParameter("@time10", setting.Time10 == null ? "" : setting.Time10);
            command.AddParameter("@time11", setting.Time11 == null ? "" : setting.Time11);
            command.AddParameter("@time12", setting.Time12 == null ? "" : setting.Time12);
            command.AddParameter("@powerOn", setting.PowerOn);
            command.AddParameter("@shutDown", setting.ShutDown);
            command.AddParameter("@runCom", setting.RunCommand);
            return conn.ExecuteNonQuery(command, tran);
        }

        /// <summary>
        /// count(*) comes back as an int, so the direct cast holds. A result of 0 means no setting
        /// has that exact name.
        /// </summary>
        public int GetCountByEvent(string eventName)
        {
            SqlCommand command = new SqlCommand("select count(*) from event_setting where event_name=@eventName");
            command.AddParameter("@eventName", eventName);
            int count = (int)conn.GetScalar(command);
            return count;
        }

        /// <summary>
        /// Reads one setting by key with all the columns that Insert writes. ISNULL turns a null
        /// command_type into 0, which matches Insert's default. An unknown key gives an empty
        /// table.
        /// </summary>
        public DataTable GetEventSetting(string settingKey)
        {
            SqlCommand command = new SqlCommand(@"select event_setting_key,event_name,enable,event_type,enent_cmmand_execut,
                        file_trans_backup_file,file_trans_backup_toclient,file_trans_backup_type,file_trans_backup_topath,
                        file_trans_backup_scan_type,event_frequency_type, ISNULL(command_type,0) command_type,command_id,command_pwd,command_domain,
                        monday,tuesday,wednesday,thursday,friday,saturday,sunday,time1,time2,time3,time4,time5,time6,time7,
                        time8,time9,time10,time11,time12,power_on,shut_down,run_command
                        from event_setting where event_setting_key=@setKey");
            command.AddParameter("@setKey", settingKey);
            return conn.GetDataTable(command);
        }
    }
}
