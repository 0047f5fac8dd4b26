using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BelbeTra.Entity;
using log4net;
using BelbeTra.DAL;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Service
    /// </summary>
    public class imlogService : BaseService
    {
        #region Constructor
        public imlogService()
            : base()
        {
        }

        #endregion Constructor

        #region Services

        //= 進點
        /// <summary>
        /// 取得聊天資訊
        /// </summary>
        /// <returns></returns>
        public DataTable GetImlogs(string column, string keyWord, string orgAuth)
        {
            DataTable dt = new DataTable();

            SqlCommand cmd = new SqlCommand(string.Format(@"select serial,computer_guid,userid,computer_name,loginid,organization_name,
                            org_key,starttime,endtime,substring (records, 0, charindex(char(13)+char(10), records)) as records_sub, records, imname,title 
                            from imlog where {0} like @keyWord " + orgAuth + " order by starttime desc", column));
            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            
            dt = conn.GetDataTable(cmd);
            return dt;
        }

        //= 進點
        public string GetRecordsBySerial(string serial)
        {
            string records = "";

            SqlCommand cmd = new SqlCommand("select records from imlog where serial = @serial ");
            cmd.Parameters.AddWithValue("@serial", serial);
            
            var dt = conn.GetDataTable(cmd);
            if (dt != null && dt.Rows.Count > 0)
            {
                records = dt.Rows[0]["records"].ToString();
            }
            return records;
        }

        //= 進點
        /// <summary>
        /// 依 changeKey 取得 imlog
        /// </summary>
        /// <returns></returns>
        public IList<imlog> GetImlog(string changeKey, Trans tran)
        {
            IList<imlog> list = new List<imlog>();

            string[] serials = (changeKey ?? string.Empty).Split(new string[] { "','" }, StringSplitOptions.None);
            string[] serialParams = new string[serials.Length];
            SqlCommand cmd = new SqlCommand();
            for (int i = 0; i < serials.Length; i++)
            {
                serialParams[i] = "@serial" + i;
                cmd.Parameters.AddWithValue(serialParams[i], serials[i]);
            }

            cmd.CommandText = string.Format(@"select serial, ISNULL(computer_guid,'') computer_guid, ISNULL(userid,'') userid,
                        ISNULL(computer_name,'') computer_name, ISNULL(loginid,'') loginid, ISNULL(organization_name,'') organization_name,
                        ISNULL(org_key,'') org_key, ISNULL(starttime,'') starttime, ISNULL(endtime,'') endtime, ISNULL(records,'') records,
                        ISNULL(imname,'') imname, ISNULL(title,'') title from imlog where serial in({0})", string.Join(",", serialParams));
            
            var dt = conn.GetDataTable(cmd);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                imlog ent = new imlog();
                ent.starttime = dt.Rows[i]["starttime"].ToString();
                ent.endtime = dt.Rows[i]["endtime"].ToString();
                ent.computer_guid = dt.Rows[i]["computer_guid"].ToString();
                ent.computer_name = dt.Rows[i]["computer_name"].ToString();
                ent.imname = dt.Rows[i]["imname"].ToString();
                ent.organization_name = dt.Rows[i]["organization_name"].ToString();
                ent.org_key = dt.Rows[i]["org_key"].ToString();
                ent.userid = dt.Rows[i]["userid"].ToString();
                ent.serial = dt.Rows[i]["serial"].ToString();
                ent.records = dt.Rows[i]["records"].ToString();
                ent.title = dt.Rows[i]["title"].ToString();
                ent.loginid = dt.Rows[i]["loginid"].ToString();
                list.Add(ent);
            }
            return list;
        }

        //= 進點
        /// <summary>
        /// 依serial清單刪除
        /// </summary>
        /// <returns></returns>
        public int Delete(IList<object> list, Trans tran)
        {
            string strSerial = "";
            foreach (object serial in list)
            {
                strSerial += string.Format("delete from imlog where serial='{0}'; ", EscapeSqlString(serial.ToString()));
            }
            return conn.ExecuteNonQuery(strSerial,tran);
        }

        /// <summary>
        /// 刪除IM明細紀錄_自動搬移
        /// </summary>
        /// <returns></returns>
        public int DeleteIMLog(DateTime BDateTime, DateTime EDateTime, string Dbelbetra_serial, string Dloginid, string Dtitle)
        {
            // 欄位-IM時間
            string DT_Field = "starttime";

            // (自動搬移)刪除的資料
            String strDeleteData = string.Empty;

            // 區分多比
            if (Dbelbetra_serial.IndexOf("','") >= 0)
            {
                string[] strListComputerGUID = Dbelbetra_serial.Split(new string[] { "','" }, StringSplitOptions.None);
                string[] strListLoginID = Dloginid.Split(new string[] { "','" }, StringSplitOptions.None);
                string[] strListTitle = Dtitle.Split(new string[] { "','" }, StringSplitOptions.None);

                for (int i = 0; i < strListComputerGUID.Count(); i++)
                {
                    strDeleteData = strDeleteData + "N'" + EscapeSqlString(strListComputerGUID[i].ToString() + strListLoginID[i].ToString() + strListTitle[i].ToString()) + "', ";
                }
                strDeleteData = strDeleteData.Substring(0, strDeleteData.Length - 2);
            }
            else
            {
                strDeleteData = "N'" + EscapeSqlString(Dbelbetra_serial + Dloginid + Dtitle) + "'";
            }

            // 刪除資料SQL
            string strSQL = string.Empty;

            strSQL += "DELETE FROM imlog";
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString());
            strSQL += ConnectionManager.ProviderNameString == "System.Data.SqlClient" ?
                string.Format("AND (belbetra_serial+loginid+title) IN({0});", strDeleteData) : //System.Data.SqlClient
                string.Format("AND CONCAT(belbetra_serial,loginid,title) IN({0});", strDeleteData) //MySql.Data.MySqlClient
                ;

            return conn.ExecuteNonQuery(strSQL);
        }

        /// <summary>
        /// 搬移IM明細紀錄至歷史紀錄
        /// </summary>
        /// <returns></returns>
        public int Transfor_IMlog(DateTime BDateTime, DateTime EDateTime, string Dbelbetra_serial, string Dloginid, string Dtitle)
        {
            // 欄位-IM時間
            string DT_Field = "starttime";

            // (自動搬移)刪除的資料
            String strDeleteData = string.Empty;

            // 區分多比
            if (Dbelbetra_serial.IndexOf("','") >= 0)
            {
                string[] strListComputerGUID = Dbelbetra_serial.Split(new string[] { "','" }, StringSplitOptions.None);
                string[] strListLoginID = Dloginid.Split(new string[] { "','" }, StringSplitOptions.None);
                string[] strListTitle = Dtitle.Split(new string[] { "','" }, StringSplitOptions.None);

                for (int i = 0; i < strListComputerGUID.Count(); i++)
                {
                    strDeleteData = strDeleteData + "N'" + EscapeSqlString(strListComputerGUID[i].ToString() + strListLoginID[i].ToString() + strListTitle[i].ToString()) + "', ";
                }
                strDeleteData = strDeleteData.Substring(0, strDeleteData.Length - 2);
            }
            else
            {
                strDeleteData = "N'" + EscapeSqlString(Dbelbetra_serial + Dloginid + Dtitle) + "'";
            }
            
            // 刪除歷史資料SQL
            string strSQL = string.Empty;
            strSQL += "DELETE FROM imlog_history";
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString());
            strSQL += ConnectionManager.ProviderNameString == "System.Data.SqlClient" ?
                string.Format("AND (belbetra_serial+loginid+title) IN({0});", strDeleteData) : //System.Data.SqlClient
                string.Format("AND CONCAT(belbetra_serial,loginid,title) IN({0});", strDeleteData) //MySql.Data.MySqlClient
                ;

            // 自动搬移SQL
            strSQL += "INSERT INTO imlog_history ";
            strSQL += "SELECT * ";
            strSQL += "FROM imlog ";
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString());
            strSQL += ConnectionManager.ProviderNameString == "System.Data.SqlClient" ?
                string.Format("AND (belbetra_serial+loginid+title) IN({0});", strDeleteData) : //System.Data.SqlClient
                string.Format("AND CONCAT(belbetra_serial,loginid,title) IN({0});", strDeleteData) //MySql.Data.MySqlClient
                ;

            // 删除已搬移SQL
            strSQL += "DELETE FROM imlog";
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString());
            strSQL += ConnectionManager.ProviderNameString == "System.Data.SqlClient" ?
                string.Format("AND (belbetra_serial+loginid+title) IN({0});", strDeleteData) : //System.Data.SqlClient
                string.Format("AND CONCAT(belbetra_serial,loginid,title) IN({0});", strDeleteData) //MySql.Data.MySqlClient
                ;

            return conn.ExecuteNonQuery(strSQL);
        }

        /// <summary>
        /// 搜尋聊天歷史記錄
        /// </summary>
        /// <param name="BDateTime">起始時間</param>
        /// <param name="EDateTime">結束時間</param>
        /// <param name="mUserKey">使用者權限[OrgAuth]</param>
        /// <returns></returns>
        public DbDataReader SearchIMDetail(DateTime BDateTime, DateTime EDateTime, string Dbelbetra_serial, string Dloginid, string Dtitle, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {            
            DateTime dt = DateTime.Now;
            
            string mStrTableName = "imlog";
            string[] mDataColumn = new string[] { "loginid", "imname", "title", "records", "starttime", "endtime" };

            string DT_Field = "starttime";

            string strSSID = Dbelbetra_serial + Dloginid + Dtitle; 
            
            string mStrSecurityJoin = SecurityBase.org_auth(mUserKey, false, mStrTableName, "org_key");
            
            string strSQL = string.Empty;

            #region [SQL]

            strSQL += "SELECT ";
            strSQL += string.Format(" {0} ", string.Join(",", mDataColumn));

            strSQL += string.Format(" FROM {0}", mStrTableName);
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString());
            strSQL += ConnectionManager.ProviderNameString == "System.Data.SqlClient" ?
               string.Format("AND (belbetra_serial+loginid+title) = N'{0}'", EscapeSqlString(strSSID)) : //System.Data.SqlClient
               string.Format("AND CONCAT(belbetra_serial,loginid,title) = '{0}'", EscapeSqlString(strSSID)) //MySql.Data.MySqlClient
               ;

            // 權限
            strSQL += mStrSecurityJoin;

            // JqGrid No sort column specified, and more than one column as Primary key.
            strSQL += " " + "ORDER BY starttime ASC";
            #endregion

            DbCommand cmd = conn.GetSqlStringCommond(strSQL);

            var mDbDataReader = conn.ExecuteReader(cmd);

            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), dt);
            return mDbDataReader;
        }
        
        public DbDataReader Search(DateTime BDateTime, DateTime EDateTime, string KeyWord, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            DateTime dt = DateTime.Now;

            string mStrTableName = "imlog";
            string[] mDataColumn = new string[] { "computer_guid", "computer_name", "org_key", "userid", "custodian", "loginid", "title", "belbetra_serial" };
            string[] mDataColumn1 = new string[] { "tb1.computer_guid", "tb1.computer_name", "tb1.org_key", "tb1.userid", "tb1.custodian", "tb1.loginid", "tb1.title", "tb1.imname", "tb1.belbetra_serial" };
            string DT_Field = "starttime";
            string DT_Field_0 = "endtime";
            string strCalTimeDiff = string.Empty;

            #region 計算細部TIME
            /*
                TIMEDIFF ：原 DateTime的文字格式 yyyyMMddHHmmss 轉為 sql datetime並, 直接規算datetiff
            */
            if (ConnectionManager.ProviderNameString == "System.Data.SqlClient")
            { 
                // for SQL Server
                strCalTimeDiff += " DATEDIFF(SECOND, ";
                strCalTimeDiff += "CONVERT(datetime, cast((SUBSTRING(starttime,1,4)+'-'+SUBSTRING(starttime,5,2)+'-'+SUBSTRING(starttime,7,2)+' '+SUBSTRING(starttime,9,2)+':'+SUBSTRING(starttime,11,2)+':'+SUBSTRING(starttime,13,2)) as datetime),120), ";
                strCalTimeDiff += "CONVERT(datetime, cast((SUBSTRING(endtime,1,4)+'-'+SUBSTRING(endtime,5,2)+'-'+SUBSTRING(endtime,7,2)+' '+SUBSTRING(endtime,9,2)+':'+SUBSTRING(endtime,11,2)+':'+SUBSTRING(endtime,13,2)) as datetime),120) ";
                strCalTimeDiff += ") AS TIMEDIFF ";
            }
            else 
            {
                // others(目前有MYSQL)
                strCalTimeDiff += " timestampdiff(second, ";
                strCalTimeDiff += "CONVERT(CAST( CONCAT(SUBSTRING(starttime,1,4),'-',SUBSTRING(starttime,5,2),'-',SUBSTRING(starttime,7,2),' ',SUBSTRING(starttime,9,2),':',SUBSTRING(starttime,11,2),':',SUBSTRING(starttime,13,2))  as datetime), datetime), ";
                strCalTimeDiff += "CONVERT(CAST( CONCAT(SUBSTRING(endtime,1,4),'-',SUBSTRING(endtime,5,2),'-',SUBSTRING(endtime,7,2),' ',SUBSTRING(endtime,9,2),':',SUBSTRING(endtime,11,2),':',SUBSTRING(endtime,13,2))  as datetime), datetime) ";
                strCalTimeDiff += ") AS TIMEDIFF ";
            }            
            #endregion

            #region [邏輯關鍵字分割]
            if (!string.Empty.Equals(KeyWord))
            {
                string[] strKeyWordList = KeyWord.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                KeyWord = " (";
                for (int i = 0; i < strKeyWordList.Count(); i++)
                {
                    if (!string.Empty.Equals(strKeyWordList[i].ToString().Trim()))
                    {
                        KeyWord = KeyWord + "records LIKE N'%" + EscapeSqlString(strKeyWordList[i].ToString()) + "%' OR ";
                    }
                }
                KeyWord = (KeyWord.StartsWith(" (records") && KeyWord.EndsWith("OR ")) ? KeyWord.Substring(0, KeyWord.Length - 4) : KeyWord += "1=1";
                KeyWord += ") ";
            }
            else
            {
                KeyWord = "(1=1)";
            }
            #endregion
            
            string mStrSecurityJoin = SecurityBase.org_auth(mUserKey, false, mStrTableName, "org_key");
            
            string strSQL = string.Empty;

            #region [SQL]

            strSQL += "SELECT";
            strSQL += string.Format(" {0}, ", string.Join(",", mDataColumn1));
            strSQL += " CASE";
            strSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE organization_name";
            strSQL += " END AS organization_name,";
            strSQL += " CASE";
            strSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE custodian_org";
            strSQL += " END AS custodian_org,";
            strSQL += " MAX(starttime) AS CHATDATE, SUM(TIMEDIFF) AS TIMEDIFF ";
            strSQL += " FROM (";            
            strSQL += " SELECT";
            strSQL += string.Format(" {0}, ", string.Join(",", mDataColumn));
            strSQL += " CASE WHEN imname LIKE N'QQ%' THEN N'QQ' ELSE imname END AS imname, ";
            strSQL += ConnectionManager.ProviderNameString == "System.Data.SqlClient" ? 
                " CAST( organization_name AS NVARCHAR) AS organization_name, custodian_org, starttime, endtime, " : //System.Data.SqlClient
                " CAST( organization_name AS CHAR) AS organization_name, custodian_org, starttime, endtime, " //MySql.Data.MySqlClient
                ;
            strSQL += strCalTimeDiff;

            strSQL += string.Format(" FROM {0}", mStrTableName);
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND ({0} <= {3}) AND ( LEN(starttime) = 14 AND LEN(endtime) = 14) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString(), DT_Field_0);
            strSQL += string.Format(" AND {0} ", KeyWord);

            // 權限
            strSQL += mStrSecurityJoin;

            strSQL += ") AS tb1";
            strSQL += " GROUP BY ";
            strSQL += string.Format(" {0}, tb1.organization_name, tb1.custodian_org ", string.Join(",", mDataColumn1));

            #endregion

            DbCommand cmd = conn.GetSqlStringCommond(strSQL);

            var mDbDataReader = conn.ExecuteReader(cmd);

            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), dt);
            return mDbDataReader;
        }

        public List<imlog> Search_pivot(DateTime BDateTime, DateTime EDateTime, string KeyWord, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            DateTime dt = DateTime.Now;
            List<imlog> mDataList = new List<imlog>();

            string mStrTableName = "imlog";
            string[] mDataColumn = new string[] { "loginid", "title", "records", "starttime", "endtime" };
            string DT_Field = "starttime";
            string DT_Field_0 = "endtime";

            #region [邏輯關鍵字分割]
            if (!string.Empty.Equals(KeyWord))
            {
                string[] strKeyWordList = KeyWord.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                KeyWord = " (";
                for (int i = 0; i < strKeyWordList.Count(); i++)
                {
                    if (!string.Empty.Equals(strKeyWordList[i].ToString().Trim()))
                    {
                        KeyWord = KeyWord + "records LIKE '%" + EscapeSqlString(strKeyWordList[i].ToString()) + "%' OR ";
                    }
                }
                KeyWord = (KeyWord.StartsWith(" (records") && KeyWord.EndsWith("OR ")) ? KeyWord.Substring(0, KeyWord.Length - 4) : KeyWord += "1=1";
                KeyWord += ") ";
            }
            else
            {
                KeyWord = "(1=1)";
            }
            #endregion

            string mStrSecurityJoin = SecurityBase.org_auth(mUserKey, false, mStrTableName, "org_key");

            string strSQL = string.Empty;

            #region [SQL]

            strSQL += "SELECT";
            strSQL += string.Format(" serial, computer_guid, computer_name, org_key, userid, custodian,", mStrTableName);
            strSQL += " CASE";
            strSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE organization_name";
            strSQL += " END AS organization_name,";
            strSQL += " CASE";
            strSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE custodian_org";
            strSQL += " END AS custodian_org, imname,";
            strSQL += string.Format(" {0}", string.Join(",", mDataColumn));

            strSQL += " FROM (";
            strSQL += " SELECT";
            strSQL += string.Format(" serial, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mStrTableName);
            strSQL += " CASE WHEN imname LIKE N'QQ%' THEN N'QQ' ELSE imname END AS imname, ";
            strSQL += string.Format(" {0}", string.Join(",", mDataColumn));
            strSQL += string.Format(" FROM {0}", mStrTableName);
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND ({0} <= {3}) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString(), DT_Field_0);
            strSQL += string.Format(" AND {0} ", KeyWord);
            strSQL += mStrSecurityJoin;
            strSQL += ") AS mDT1";
            strSQL += string.Format(" ORDER BY {0}, serial", DT_Field);

            #endregion

            using (DbCommand cmd = conn.GetSqlStringCommond(strSQL))
            {
                var mDbDataReader = conn.ExecuteReader(cmd);
                int rowNum = 1;

                try
                {
                    Dictionary<string, int> mDict;

                    mDict = new Dictionary<string, int>();
                    var pInfos = typeof(BelbeTra.Entity.imlog).GetProperties();
                    Array.ForEach(pInfos, p =>
                    {
                        try
                        {
                            var mIndex = mDbDataReader.GetOrdinal(p.Name);
                            mDict.Add(p.Name, mIndex);
                        }
                        catch (Exception) { /*caller need to have this ability to check field*/ }
                    });

                    while (mDbDataReader.Read())
                    {
                        if (rowNum++ >= starRowNum)
                        {
                            var mData = new imlog();
                            Array.ForEach(pInfos, p =>
                            {
                                if (mDict.ContainsKey(p.Name) == true)
                                {
                                    var cc = mDbDataReader.GetValue(mDict[p.Name]);

                                    Utility.SetPropertyInfoValue(p, mData, cc);
                                }
                            });
                            mDataList.Add(mData);
                            if (rowNum > endRowNum)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // always call Cancel when done reading.
                    cmd.Cancel();
                    // always call Close when done reading.
                    mDbDataReader.Close();
                }
            }

            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), dt);
            return mDataList;
        }

        public List<imlog> Search(DateTime BDateTime, DateTime EDateTime, string KeyWord, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            DateTime dt = DateTime.Now;

            List<imlog> mDataList = new List<imlog>();

            string mStrTableName = "imlog";
            string[] mDataColumn = new string[] {  "computer_guid", "computer_name", "org_key", "userid", "custodian", "loginid", "title", "belbetra_serial" };
            string[] mDataColumn1 = new string[] { "tb1.computer_guid", "tb1.computer_name", "tb1.org_key", "tb1.userid", "tb1.custodian", "tb1.loginid", "tb1.title", "tb1.imname", "tb1.belbetra_serial" };
            string DT_Field = "starttime";
            string DT_Field_0 = "endtime";
            string strCalTimeDiff = string.Empty;

            #region 計算細部TIME
            /*
                TIMEDIFF ：原 DateTime的文字格式 yyyyMMddHHmmss 轉為 sql datetime並, 直接規算datetiff
            */
            if (ConnectionManager.ProviderNameString == "System.Data.SqlClient")
            {
                // for SQL Server
                strCalTimeDiff += " DATEDIFF(SECOND, ";
                strCalTimeDiff += "CONVERT(datetime, cast((SUBSTRING(starttime,1,4)+'-'+SUBSTRING(starttime,5,2)+'-'+SUBSTRING(starttime,7,2)+' '+SUBSTRING(starttime,9,2)+':'+SUBSTRING(starttime,11,2)+':'+SUBSTRING(starttime,13,2)) as datetime),120), ";
                strCalTimeDiff += "CONVERT(datetime, cast((SUBSTRING(endtime,1,4)+'-'+SUBSTRING(endtime,5,2)+'-'+SUBSTRING(endtime,7,2)+' '+SUBSTRING(endtime,9,2)+':'+SUBSTRING(endtime,11,2)+':'+SUBSTRING(endtime,13,2)) as datetime),120) ";
                strCalTimeDiff += ") AS TIMEDIFF ";
            }
            else
            {
                // others(目前有MYSQL)
                strCalTimeDiff += " timestampdiff(second, ";
                strCalTimeDiff += "CONVERT(CAST( CONCAT(SUBSTRING(starttime,1,4),'-',SUBSTRING(starttime,5,2),'-',SUBSTRING(starttime,7,2),' ',SUBSTRING(starttime,9,2),':',SUBSTRING(starttime,11,2),':',SUBSTRING(starttime,13,2))  as datetime), datetime), ";
                strCalTimeDiff += "CONVERT(CAST( CONCAT(SUBSTRING(endtime,1,4),'-',SUBSTRING(endtime,5,2),'-',SUBSTRING(endtime,7,2),' ',SUBSTRING(endtime,9,2),':',SUBSTRING(endtime,11,2),':',SUBSTRING(endtime,13,2))  as datetime), datetime) ";
                strCalTimeDiff += ") AS TIMEDIFF ";
            }
            #endregion

            #region [邏輯關鍵字分割]
            if (!string.Empty.Equals(KeyWord))
            {
                string[] strKeyWordList = KeyWord.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                KeyWord = " (";
                for (int i = 0; i < strKeyWordList.Count(); i++)
                {
                    if (!string.Empty.Equals(strKeyWordList[i].ToString().Trim()))
                    {
                        KeyWord = KeyWord + "records LIKE N'%" + EscapeSqlString(strKeyWordList[i].ToString()) + "%' OR ";
                    }
                }
                KeyWord = (KeyWord.StartsWith(" (records") && KeyWord.EndsWith("OR ")) ? KeyWord.Substring(0, KeyWord.Length - 4) : KeyWord += "1=1";
                KeyWord += ") ";
            }
            else
            {
                KeyWord = "(1=1)";
            }
            #endregion

            string mStrSecurityJoin = SecurityBase.org_auth(mUserKey, false, mStrTableName, "org_key");
            
            string strSQL = string.Empty;

            #region [SQL]

            strSQL += "SELECT";
            strSQL += string.Format(" {0}, ", string.Join(",", mDataColumn1));
            strSQL += " CASE";
            strSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE organization_name";
            strSQL += " END AS organization_name,";
            strSQL += " CASE";
            strSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE custodian_org";
            strSQL += " END AS custodian_org,";
            strSQL += " MAX(starttime) AS CHATDATE, SUM(TIMEDIFF) AS TIMEDIFF ";
            strSQL += " FROM (";
            strSQL += " SELECT";
            strSQL += string.Format(" {0}, ", string.Join(",", mDataColumn));
            strSQL += " CASE WHEN imname LIKE N'QQ%' THEN N'QQ' ELSE imname END AS imname, ";
            strSQL += string.Format(" CAST( organization_name AS {0}) AS organization_name, custodian_org, starttime, endtime, ", ConnectionManager.ProviderNameString == "System.Data.SqlClient" ?
                "NVARCHAR" : //System.Data.SqlClient
                "CHAR" //MySql.Data.MySqlClient
                );
            strSQL += strCalTimeDiff;

            strSQL += string.Format(" FROM {0}", mStrTableName);
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND ({0} <= {3}) AND ( LEN(starttime) = 14 AND LEN(endtime) = 14) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString(), DT_Field_0);
            strSQL += string.Format(" AND {0} ", KeyWord);

            // 權限
            strSQL += mStrSecurityJoin;

            strSQL += ") AS tb1";
            strSQL += " GROUP BY ";
            strSQL += string.Format(" {0}, tb1.organization_name, tb1.custodian_org ", string.Join(",", mDataColumn1));
            strSQL += string.Format(" ORDER BY MAX(tb1.starttime) DESC, {0}, tb1.organization_name, tb1.custodian_org ", string.Join(",", mDataColumn1));

            #endregion

            using (DbCommand cmd = conn.GetSqlStringCommond(strSQL))
            {
                var mDbDataReader = conn.ExecuteReader(cmd);
                int rowNum = 1;

                try
                {
                    Dictionary<string, int> mDict;

                    mDict = new Dictionary<string, int>();
                    var pInfos = typeof(BelbeTra.Entity.imlog).GetProperties();
                    Array.ForEach(pInfos, p =>
                    {
                        try
                        {
                            var mIndex = mDbDataReader.GetOrdinal(p.Name);
                            mDict.Add(p.Name, mIndex);
                        }
                        catch (Exception) { /*caller need to have this ability to check field*/ }
                    });

                    while (mDbDataReader.Read())
                    {
                        if (rowNum++ >= starRowNum)
                        {
                            var mData = new imlog();
                            Array.ForEach(pInfos, p =>
                            {
                                if (mDict.ContainsKey(p.Name) == true)
                                {
                                    var cc = mDbDataReader.GetValue(mDict[p.Name]);

                                    Utility.SetPropertyInfoValue(p, mData, cc);
                                }
                            });
                            mDataList.Add(mData);
                            if (rowNum > endRowNum)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // always call Cancel when done reading.
                    cmd.Cancel();
                    // always call Close when done reading.
                    mDbDataReader.Close();
                }
            }            

            return mDataList;
        }

        /// <summary>
        /// 取得聊天歷史紀錄
        /// </summary>
        /// <param name="BDateTime">起始時間</param>
        /// <param name="EDateTime">結束時間</param>
        /// <param name="starRowNum">JQGrid分頁起始頁</param>
        /// <param name="endRowNum">JQGrid分頁結束頁</param>
        /// <param name="mUserKey">使用者權限[OrgAuth]</param>
        /// <param name="mLng">語系物件</param>
        /// <returns></returns>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<imlog> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            string mStrTableName = "imlog";
            string[] mDataColumn = new string[] { "loginid", "imname", "title", "records", "starttime", "endtime" };
            string DT_Field = "starttime";

            string mCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, mStrTableName, "org_key", sgo);

            DateTime dt = DateTime.Now;

            string strSQL = string.Empty;
            #region [SQL]

            strSQL += "SELECT";
            strSQL += string.Format(" serial, computer_guid, computer_name, org_key, userid, custodian,", mStrTableName);
            strSQL += " CASE";
            strSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE organization_name";
            strSQL += " END AS organization_name,";
            strSQL += " CASE";
            strSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE custodian_org";
            strSQL += " END AS custodian_org,";
            strSQL += string.Format(" {0}", string.Join(",", mDataColumn));

            strSQL += " FROM (";
            strSQL += " SELECT";
            strSQL += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", DT_Field);
            strSQL += string.Format(" serial, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mStrTableName);
            strSQL += string.Format(" {0}", string.Join(",", mDataColumn));
            strSQL += string.Format(" FROM {0}", mStrTableName);
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' ", DT_Field, BDateTime.FormatString(), EDateTime.FormatString());
            strSQL += mCondition;
            strSQL += ") AS mDT1";

            strSQL += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            #endregion


            return conn.GetDataReader<imlog>(strSQL);
        }

        public List<imlog> FilterData(string mKeyWord, List<imlog> source, List<imlog> destination)
        {
            DateTime dt = DateTime.Now;

            var mDataList = source;

            #region [ORDER_造]
            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(mDataList);
                }
            }
            #endregion

            return mDataList;
        }

        private static string EscapeSqlString(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
        #endregion Services
    }
}
