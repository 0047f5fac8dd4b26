using log4net;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;
namespace BelbeTra.BLL
{
    public class imlog_historyService : BaseService
    {
        public imlog_historyService() : base() { }
        public DataTable GetImlogHistorys(string column, string keyWord, string orgAuth)
        {
            var _SB_SQL = new StringBuilder()
                .AppendFormat(@"select serial,computer_guid,userid,computer_name,loginid,organization_name,
                            org_key,starttime,endtime,substring (records, 0, charindex(char(13)+char(10), records)) as records_sub,records,imname,title 
                            from imlog_history where {0} like @keyWord " + orgAuth + " order by starttime desc", column);
            var cmd = new SqlCommand(_SB_SQL.ToString());
            cmd.Parameters.AddWithValue("@keyWord", String.Format("%{0}%", keyWord));
            return conn.GetDataTable(cmd);
        }
        /// <summary>
        /// 依序號取得聊天紀錄
        /// </summary> 
        /// <param name="serial"></param>
        /// <returns></returns>
        public string GetRecordsBySerial(string serial)
        {
            var records = "";
            var _imlog_history_query = new SqlCommand(@"select records from imlog_history where serial = @serial ");
            _imlog_history_query.Parameters.AddWithValue("@serial", serial);
            var imlog_history_dt = conn.GetDataTable(_imlog_history_query);
            if (imlog_history_dt != null && imlog_history_dt.Rows.Count > 0)
            {
                records = imlog_history_dt.Rows[0]["records"].ToString();
            }
          return records;
        }
        
        public int Delete(IList<object> list)
        {
            var count = 0;
            foreach (var serial in list)
            {
                var command = new SqlCommand("delete from imlog_history where serial=@serial; ");
                command.Parameters.AddWithValue("@serial", serial.ToString());
                count += conn.ExcuteSQL(command);
            }
            return count;
        }

        /// <summary>
        /// 刪除聊天紀錄
        /// </summary>
        /// <param name="BDateTime"></param>
        /// <param name="EDateTime"></param>
        /// <param name="Dbelbetra_serial"></param>
        /// <param name="Dloginid"></param>
        /// <param name="Dtitle"></param>
        /// <returns></returns>
        public int DeleteIMLog_history(DateTime BDateTime, DateTime EDateTime, string Dbelbetra_serial, string Dloginid, string Dtitle)
        {
            var DateName = "starttime";
            var LitValues = new List<string>();

            //以包含逗號陣列的條件字串形式傳參，所以需要轉換成數個條件的查詢字串
            if (Dbelbetra_serial.IndexOf("','") >= 0)
            {
                string[] Dbelbetra_serial_split = Dbelbetra_serial.Split(new string[] { "','" }, StringSplitOptions.None);
                string[] Dloginid_split = Dloginid.Split(new string[] { "','" }, StringSplitOptions.None);
                string[] Title_split = Dtitle.Split(new string[] { "','" }, StringSplitOptions.None);
                for (int i = 0; i < Dbelbetra_serial_split.Count(); i++)
                {
                    LitValues.Add(Dbelbetra_serial_split[i].ToString() + Dloginid_split[i].ToString() + Title_split[i].ToString());
                }
            }
            else
            {
                LitValues.Add(Dbelbetra_serial + Dloginid + Dtitle);
            }

            var sqlString = string.Empty;
            sqlString += "DELETE FROM imlog_history";
            sqlString += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' ", DateName,
                                                                                                                  BDateTime.FormatString(),
                                                                                                                  EDateTime.FormatString());
            sqlString += (ConnectionManager.ProviderNameString == "System.Data.SqlClient")
                       ? "AND (belbetra_serial+loginid+title) = @LitString;"
                       : "AND CONCAT(belbetra_serial,loginid,title) = @LitString;";

            var count = 0;
            foreach (var LitValue in LitValues)
            {
                var command = new SqlCommand(sqlString);
                command.Parameters.AddWithValue("@LitString", LitValue);
                count += conn.ExcuteSQL(command);
            }
            return count;
        }
        /// <summary>
        /// 查看詳細聊天紀錄
        /// </summary>
        /// <param name="BDateTime"></param>
        /// <param name="EDateTime"></param>
        /// <param name="Dcomputer_guid"></param>
        /// <param name="Dloginid"></param>
        /// <param name="Dtitle"></param>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DbDataReader SearchIMDetail(DateTime BDateTime, DateTime EDateTime, string Dcomputer_guid, string Dloginid, string Dtitle, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            var StartTime = DateTime.Now;

            var TableName = "imlog_history";
            var OutputName = new string[] { "loginid", "imname", "title", "records", "starttime", "endtime" };
            var DateName = "starttime";
            var LitString = Dcomputer_guid + Dloginid + Dtitle;

            var OrgAuthorityString = SecurityBase.org_auth(mUserKey, false, TableName, "org_key");

            var selectSqlString = string.Empty;
            selectSqlString += "SELECT ";
            selectSqlString += string.Format(" {0} ", string.Join(",", OutputName));

            selectSqlString += string.Format(" FROM {0}", TableName);
            selectSqlString += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' ", DateName,
                                                                                                                        BDateTime.FormatString(),
                                                                                                                        EDateTime.FormatString());
            selectSqlString += (ConnectionManager.ProviderNameString == "System.Data.SqlClient")
                             ? "AND (belbetra_serial+loginid+title) = @LitString"
                             : "AND CONCAT(belbetra_serial,loginid,title) = @LitString";
            selectSqlString += OrgAuthorityString;

            var selectCmd = conn.GetSqlStringCommond(selectSqlString);
            var litParameter = selectCmd.CreateParameter();
            litParameter.ParameterName = "@LitString";
            litParameter.Value = LitString;
            selectCmd.Parameters.Add(litParameter);

            var result = conn.ExecuteReader(selectCmd);

            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), StartTime, false);
            return result;
        }
        /// <summary>
        /// 聊天紀錄查詢
        /// </summary> 
        /// <returns></returns>
        public List<imlog_history> Search(DateTime BDateTime, DateTime EDateTime, string KeyWord, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            var StartTime = DateTime.Now;

            var TableName = "imlog_history";
            var OutputName = new string[] { "computer_guid", "computer_name", "org_key", "userid", "custodian", "loginid", "title", "belbetra_serial" };
            //為了讓查詢更有效率，拿掉了無用的欄位如records、records_sub、records_bin、records_original
            var GroupInSelect = new string[] { "tb1.computer_guid", "tb1.computer_name", "tb1.org_key", "tb1.userid", "tb1.custodian", "tb1.loginid", "tb1.title", "tb1.imname", "tb1.belbetra_serial" };
            var DateName = "starttime";
            var LimitName = "endtime";

            var timeDiffStatement = string.Empty;
            if (ConnectionManager.ProviderNameString == "System.Data.SqlClient")
            {
                timeDiffStatement += " DATEDIFF(SECOND, ";
                timeDiffStatement += "CONVERT(datetime, cast((SUBSTRING(starttime,1,4)+'-'+SUBSTRING(starttime,5,2)+'-'+SUBSTRING(starttime,7,2)+' '+SUBSTRING(starttime,9,2)+':'+SUBSTRING(starttime,11,2)+':'+SUBSTRING(starttime,13,2)) as datetime),120), ";
                timeDiffStatement += "CONVERT(datetime, cast((SUBSTRING(endtime,1,4)+'-'+SUBSTRING(endtime,5,2)+'-'+SUBSTRING(endtime,7,2)+' '+SUBSTRING(endtime,9,2)+':'+SUBSTRING(endtime,11,2)+':'+SUBSTRING(endtime,13,2)) as datetime),120) ";
                timeDiffStatement += ") AS TIMEDIFF ";
            }
            else
            {
                timeDiffStatement += " timestampdiff(second, CONVERT(CAST( CONCAT(SUBSTRING(starttime,1,4),'-',SUBSTRING(starttime,5,2),'-',SUBSTRING(starttime,7,2),' ',SUBSTRING(starttime,9,2),':',SUBSTRING(starttime,11,2),':',SUBSTRING(starttime,13,2))  as datetime), datetime), ";
                timeDiffStatement += "CONVERT(CAST( CONCAT(SUBSTRING(endtime,1,4),'-',SUBSTRING(endtime,5,2),'-',SUBSTRING(endtime,7,2),' ',SUBSTRING(endtime,9,2),':',SUBSTRING(endtime,11,2),':',SUBSTRING(endtime,13,2))  as datetime), datetime) ";
                timeDiffStatement += ") AS TIMEDIFF ";
            }

            var keyWordValues = new List<string>();
            if (!string.Empty.Equals(KeyWord))
            {
                string[] Kword = KeyWord.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                KeyWord = " (";
                for (int i = 0; i < Kword.Count(); i++)
                {
                    if (!string.Empty.Equals(Kword[i].ToString().Trim()))
                    {
                        KeyWord += "records LIKE @keyWord" + keyWordValues.Count + " OR ";
                        keyWordValues.Add("%" + Kword[i].ToString() + "%");
                    }
                }
                if (keyWordValues.Count > 0)
                {
                    KeyWord = KeyWord.Substring(0, KeyWord.Length - 4);
                    KeyWord += ") ";
                }
                else
                {
                    KeyWord = "(1=1)";
                }
            }
            else
            {
                KeyWord = "(1=1)";
            }
            var OrgAuthorityString = SecurityBase.org_auth(mUserKey, false, TableName, "org_key");

            var selectSqlString = string.Empty;
            selectSqlString += "SELECT";

            selectSqlString += string.Format(" {0}, ", string.Join(",", GroupInSelect));
            selectSqlString += " CASE";
            selectSqlString += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            selectSqlString += " ELSE organization_name";
            selectSqlString += " END AS organization_name,";
            selectSqlString += " CASE";
            selectSqlString += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            selectSqlString += " ELSE custodian_org";
            selectSqlString += " END AS custodian_org,";
            selectSqlString += " MAX(starttime) AS CHATDATE, SUM(TIMEDIFF) AS TIMEDIFF ";
            selectSqlString += " FROM (";
            selectSqlString += " SELECT";
            selectSqlString += string.Format(" {0}, ", string.Join(",", OutputName));
            selectSqlString += " CASE WHEN imname LIKE N'QQ%' THEN N'QQ' ELSE imname END AS imname, ";
            selectSqlString += string.Format(" CAST( organization_name AS {0}) AS organization_name, custodian_org, starttime, endtime, ", (ConnectionManager.ProviderNameString == "System.Data.SqlClient") ? "NVARCHAR" : "CHAR");
            selectSqlString += timeDiffStatement;
            selectSqlString += string.Format(" FROM {0}", TableName);
            selectSqlString += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND ({0} <= {3}) AND ( LEN(starttime) = 14 AND LEN(endtime) = 14) AND {0} BETWEEN '{1}' AND '{2}' ",
                                                                                    DateName,
                                                                                    BDateTime.FormatString(),
                                                                                    EDateTime.FormatString(),
                                                                                    LimitName);
            selectSqlString += string.Format(" AND {0} ", KeyWord);
            selectSqlString += OrgAuthorityString;
            selectSqlString += ") AS tb1";
            selectSqlString += " GROUP BY ";
            selectSqlString += string.Format(" {0}, tb1.organization_name, tb1.custodian_org ", string.Join(",", GroupInSelect));
            selectSqlString += string.Format(" ORDER BY MAX(tb1.starttime) DESC, {0}, tb1.organization_name, tb1.custodian_org ", string.Join(",", GroupInSelect));

            List<imlog_history> list = new List<imlog_history>();
            using (var SelectCmd = conn.GetSqlStringCommond(selectSqlString))
            {
                for (int i = 0; i < keyWordValues.Count; i++)
                {
                    var keyWordParameter = SelectCmd.CreateParameter();
                    keyWordParameter.ParameterName = "@keyWord" + i;
                    keyWordParameter.Value = keyWordValues[i];
                    SelectCmd.Parameters.Add(keyWordParameter);
                }

                var mDR = this.conn.ExecuteReader(SelectCmd);
                int tmpCount = 1;
                try
                {
                    var mDict = new Dictionary<string, int>();
                    var ps = typeof(imlog_history).GetProperties();
                    Array.ForEach(ps, p =>
                     {
                         try { mDict.Add(p.Name, mDR.GetOrdinal(p.Name)); }
                         catch (Exception) { }
                     });
                    while (mDR.Read())
                    {
                        if (starRowNum > tmpCount++) continue;

                        var mData = new Entity.imlog_history();
                        Array.ForEach(ps, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                var value = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, value);
                            }
                        });
                        list.Add(mData);

                        if (tmpCount > endRowNum) break;
                    }
                }
                finally
                {
                    SelectCmd.Cancel();
                    mDR.Close();
                }               
            }

            return list;
        }

        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<imlog_history> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            var TableName = "imlog_history";
            var OutputName = new string[] { "loginid", "imname", "title", "records", "starttime", "endtime" };
            var DateName = "starttime";
            var OrgAuthorityString = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, TableName, "org_key", sgo);

            var StartTime = DateTime.Now;

            var sqlString = string.Empty;
            sqlString += "SELECT";
            sqlString += string.Format(" serial, computer_guid, computer_name, org_key, userid, custodian," +
                                        "", TableName);
            sqlString += " CASE";
            sqlString += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sqlString += " ELSE organization_name";
            sqlString += " END AS organization_name,";
            sqlString += " CASE";
            sqlString += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sqlString += " ELSE custodian_org";
            sqlString += " END AS custodian_org,";
            sqlString += string.Format(" {0}", string.Join(",", OutputName));
            sqlString += " FROM (";
            sqlString += " SELECT";
            sqlString += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", DateName);
            sqlString += string.Format(" serial, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", TableName);
            sqlString += string.Format(" {0}", string.Join(",", OutputName));
            sqlString += string.Format(" FROM {0}", TableName);
            sqlString += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", DateName, BDateTime.FormatString(), EDateTime.FormatString());
            sqlString += OrgAuthorityString;
            sqlString += ") AS mDT1";
            sqlString += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            return conn.GetDataReader<imlog_history>(sqlString);
        }
        public List<imlog_history> FilterData(string mKeyWord, List<imlog_history> source, List<imlog_history> destination)
        {
            var StartTime = DateTime.Now;

            var list = source;

            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(list);
                }
            }
            return list;
            
        }

    }
}
