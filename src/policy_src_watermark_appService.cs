/*
 * Manages which screen-watermark applications are linked to a policy through the
 * policy_src_watermark_app table. GetByPolicyKey lists every application with a selected flag for
 * the policy, and GetInsertPPS turns the entries flagged Y back into link rows. GetDeletePPS
 * clears one policy's links, and GetDeleteSql clears the links of an item's customized policies.
 * The builders only return SQL text; Insert is the one method that executes, copying a policy's
 * policy_usb_devices rows within the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Text;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTra.Entity;
using BelbeTra.DAL;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    public class policy_src_watermark_appService : BaseService
    {
        public static policy_src_watermark_appService create()
        {
            return new policy_src_watermark_appService();
        }
        private policy_src_watermark_appService()
        {
        }

        /// <summary>
        /// Doubles single quotes, and on MySQL doubles backslashes first so a backslash cannot
        /// escape the closing quote; null is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value, bool isMySQL)
        {
            if (value == null)
            {
                return null;
            }
            if (isMySQL)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// copy the usb devices of a policy to a new policy
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="newSerial"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int Insert(string serial, string newSerial, DAL.Trans tran)
        {
            int iReturn = 0;
            string sql = string.Empty;
            bool isMySQL = SQL.getDAL().isMySQL;

            sql = string.Format(@"insert into policy_usb_devices
(policy_key,usb_key,read_only) select '{0}',usb_key,read_only from
policy_usb_devices  WHERE policy_key=N'{1}'",
    EscapeSqlLiteral(newSerial, isMySQL), EscapeSqlLiteral(serial, isMySQL));
            iReturn += conn.ExecuteNonQuery(sql, tran);
            return iReturn;
        }



        private string formatXml(string xml)
        {
            return xml.Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("'", "&apos;");
        }

        public List<scr_watermark_app> GetByPolicyKey(string policy_key)
        {
            DataAccessLayer dal = SQL.getDAL();

            string sPolicyKey = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "");
            string sSerialSWA = DataAccessLayer.GuidToStr(dal.isMySQL, "swa.serial", "serial");
            // The left join keeps every scr_watermark_app row, and selected is Y only where the
            // policy has a link row for that application. For example, with three applications of
            // which one is linked, three rows come back and one of them is marked Y.
            string sql = string.Format(@"
SELECT {0} ,swa.category,process,swa.memo,CASE WHEN pswa.serial is null then 'N' else 'Y' end selected
  FROM scr_watermark_app swa
  LEFT JOIN  (
   select * from  policy_src_watermark_app
     where {1} ='{2}'
  ) pswa ON swa.serial=pswa.app_key
", sSerialSWA, sPolicyKey, EscapeSqlLiteral(policy_key, dal.isMySQL));

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            List<scr_watermark_app> LstPolicyScrWaterMarkApp  = dal.getItems<scr_watermark_app>(sql);
            sw.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);
            return LstPolicyScrWaterMarkApp;
        }

        public List<DataAccessLayer.ParameterPrepareSql> GetInsertPPS(string policy_key, List<scr_watermark_app> LstPolicyScrWaterMarkApp)
        {
            List<DataAccessLayer.ParameterPrepareSql> LstPPS = new List<DataAccessLayer.ParameterPrepareSql>();

            DataAccessLayer dal = SQL.getDAL();

            string sPolicyKey = DataAccessLayer.StrToGuid(dal.isMySQL, policy_key);

            StringBuilder sbSQL = new StringBuilder();
            // Only entries whose selected equals Y get a link row, each with a fresh Guid serial.
            // An entry whose selected is null throws NullReferenceException.
            foreach (scr_watermark_app item in LstPolicyScrWaterMarkApp.Where(i => i.selected.Equals("Y")).ToList())
            {
                string sSerial = DataAccessLayer.StrToGuid(dal.isMySQL, Guid.NewGuid().ToString());
                string sAppKey = DataAccessLayer.StrToGuid(dal.isMySQL, item.serial);
                sbSQL.AppendFormat(@"
INSERT INTO policy_src_watermark_app
           (serial ,policy_key ,app_key)
     VALUES ({0},{1},{2});
", sSerial, sPolicyKey, sAppKey);

            }

            // With no selected entries, sql is an empty string, but the returned list still holds
            // one ParameterPrepareSql.
            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sbSQL.ToString();
            

            LstPPS.Add(pps);
            return LstPPS;
        }

        public List<DataAccessLayer.ParameterPrepareSql> GetDeletePPS(string policy_key)
        {
            List<DataAccessLayer.ParameterPrepareSql> LstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            string sPolicyKey = DataAccessLayer.StrToGuid(SQL.getDAL().isMySQL, policy_key);
            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            // Removes every link of the policy, so running it before GetInsertPPS's statements
            // replaces the policy's whole set of applications.
            pps.sql = string.Format("DELETE FROM policy_src_watermark_app WHERE policy_key={0};", sPolicyKey);
            LstPPS.Add(pps);
            return LstPPS;
        }

        public string GetDeleteSql(string item_key, string _is_offline_policy)
        {
            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sbSQL = new StringBuilder();
            string sPolicyKeyPSW = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "");
            // Uses the same filter as the watermark settings delete: customized policies of the
            // item whose offline flag, with null read as N, equals _is_offline_policy.
            sbSQL.AppendFormat(@"
delete from policy_src_watermark_app where {2} in
(
select serial from policy where item_key='{0}' and isnull(is_customize_policy,'N')='Y'
and isnull(is_offline_policy,'N')='{1}'
);", EscapeSqlLiteral(item_key, dal.isMySQL), EscapeSqlLiteral(_is_offline_policy, dal.isMySQL), sPolicyKeyPSW);

            return sbSQL.ToString();
        }
    }
}
