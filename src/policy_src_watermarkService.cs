/*
 * Builds and runs SQL for the screen-watermark settings attached to policies. It reads rows by one
 * or many policy keys and produces insert, update, enable and bulk-delete statements, returned
 * either as raw strings or wrapped in ParameterPrepareSql lists for the caller to run. Every
 * method gets its DataAccessLayer from SQL.getDAL() and branches on its isMySQL flag, both for key
 * column expressions and for EscapeSqlLiteral, which is applied to text values spliced into the
 * statements. Insert is the one method that executes anything, through the base class connection
 * inside a caller's transaction.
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
    public class policy_src_watermarkService : BaseService
    {
        public enum SrcWaterMarkEnableStatus { Y, N }

        /// <summary>
        /// Instances can only be obtained through this factory, since the constructor is private.
        /// </summary>
        public static policy_src_watermarkService create()
        {
            return new policy_src_watermarkService();
        }
        private policy_src_watermarkService()
        {
        }

        /// <summary>
        /// Prepares a string for placement between single quotes in SQL text by doubling each
        /// single quote, so O'Brien becomes O''Brien. On MySQL a backslash starts an escape inside
        /// string literals, so backslashes are doubled first; otherwise a trailing \ would consume
        /// the closing quote. Null passes through as null, which string.Format then writes as
        /// nothing.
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

            // Copies each policy_usb_devices row of the source policy to the new key in one INSERT
            // ... SELECT, keeping usb_key and read_only. A source policy with no rows inserts
            // nothing and returns 0.
            sql = string.Format(@"insert into policy_usb_devices
(policy_key,usb_key,read_only) select '{0}',usb_key,read_only from
policy_usb_devices  WHERE policy_key=N'{1}'",
    EscapeSqlLiteral(newSerial, isMySQL), EscapeSqlLiteral(serial, isMySQL));
            // Runs inside the caller's transaction, so commit or rollback stays with the caller;
            // the count returned is the rows affected by this one statement.
            iReturn += conn.ExecuteNonQuery(sql, tran);
            return iReturn;
        }



        /// <summary>
        /// Replaces the five XML special characters with entity references. The ampersand goes
        /// first so that the &amp; of the later entities is not escaped again: &lt;a&gt; becomes
        /// &amp;lt;a&amp;gt; rather than &amp;amp;lt;a&amp;amp;gt;. A null input throws
        /// NullReferenceException.
        /// </summary>
        private string formatXml(string xml)
        {
            return xml.Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("'", "&apos;");
        }

        public List<policy_src_watermark> GetByPolicyKey(string policy_key)
        {
            DataAccessLayer dal = SQL.getDAL();

            // The first two GuidToStr calls produce select-list expressions aliased to the column
            // name. The third passes an empty alias because its result is compared in the WHERE
            // clause.
            string sSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            string sPolicyKey = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "policy_key");
            string sPolicyKey2 = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "");
            // Returns zero or more rows for the key, which is escaped and compared as an
            // N-prefixed Unicode literal.
            string sql = string.Format(@"
SELECT {0},{1},enable,fullscreen,pic_start_x,pic_start_y,watermark_text,font,font_size,text_start_x,text_start_y,text_rotation
      ,transparency,horizontal_spacing,vertical_spacing,text_color,fullfill,type
  FROM policy_src_watermark
  WHERE {2}=N'{3}'"
  , sSerial, sPolicyKey, sPolicyKey2, EscapeSqlLiteral(policy_key, dal.isMySQL));

            // Only the query itself is timed, and the elapsed milliseconds are passed to
            // WriteSpendTimeWithMethod.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            List<policy_src_watermark> LstPolicyScrWaterMark = dal.getItems<policy_src_watermark>(sql);
            sw.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);
            return LstPolicyScrWaterMark;
        }
        public List<policy_src_watermark> GetByPolicyKey(List<string> Lstpolicy_key)
        {
            DataAccessLayer dal = SQL.getDAL();

            string sSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            string sPolicyKey = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "policy_key");
            string sPolicyKey2 = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "");
            // Each key is escaped, and the join separator closes one literal and opens the next,
            // so keys a and b give IN (N'a',N'b'). An empty list gives IN (N''), and a null list
            // throws ArgumentNullException from Select.
            string sql = string.Format(@"
SELECT {0},{1},enable,fullscreen,pic_start_x,pic_start_y,watermark_text,font,font_size,text_start_x,text_start_y,text_rotation
      ,transparency,horizontal_spacing,vertical_spacing,text_color,fullfill
  FROM policy_src_watermark
  WHERE {2} IN (N'{3}')",
sSerial, sPolicyKey, sPolicyKey2, string.Join("',N'", Lstpolicy_key.Select(k => EscapeSqlLiteral(k, dal.isMySQL))));

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            List<policy_src_watermark> LstPolicyScrWaterMark = dal.getItems<policy_src_watermark>(sql);
            sw.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);
            return LstPolicyScrWaterMark;
        }

        #region sql
        /// <summary>
        /// Get Insert SQL
        /// </summary>
        /// <param name="policy_key"></param>
        /// <param name="psw"></param>
        /// <returns></returns>
        public string GetInsertSql(string policy_key, policy_src_watermark psw = null)
        {
            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sbSQL = new StringBuilder();
            // SerialByDBType supplies the new row's serial expression for the current database.
            // The policy key goes through StrToGuid and is placed unquoted in VALUES.
            string sSerial = DataAccessLayer.SerialByDBType(dal.isMySQL);
            string sPolicyKey = DataAccessLayer.StrToGuid(dal.isMySQL, policy_key);
            // A null psw is replaced by a new entity, so the statement inserts whatever values a
            // fresh policy_src_watermark holds.
            if (psw == null)
            {
                psw = new policy_src_watermark();
            }

            // Text columns are escaped and quoted, while numeric ones are written straight from
            // the entity. The trailing semicolon lets this statement be concatenated with others
            // into one batch.
            sbSQL.AppendFormat(@"
INSERT INTO policy_src_watermark(serial,policy_key,enable,fullscreen,pic_start_x,pic_start_y,watermark_text,font,font_size,text_start_x
,text_start_y,text_rotation,transparency,horizontal_spacing,vertical_spacing,text_color,fullfill,type) 
values({0},{1},'{2}','{3}',{4},{5},N'{6}',N'{7}',{8},{9},{10},{11},{12},{13},{14},'{15}','{16}','{17}');",
sSerial, sPolicyKey, EscapeSqlLiteral(psw.enable, dal.isMySQL), EscapeSqlLiteral(psw.fullscreen, dal.isMySQL), psw.pic_start_x, psw.pic_start_y, EscapeSqlLiteral(psw.watermark_text, dal.isMySQL), EscapeSqlLiteral(psw.font, dal.isMySQL), psw.font_size,
psw.text_start_x, psw.text_start_y, psw.text_rotation
, psw.transparency, psw.horizontal_spacing, psw.vertical_spacing, EscapeSqlLiteral(psw.text_color, dal.isMySQL), EscapeSqlLiteral(psw.fullfill, dal.isMySQL), EscapeSqlLiteral(psw.type, dal.isMySQL));

            // Only builds the text; nothing is executed here.
            return sbSQL.ToString();
        }
        #endregion

        #region pps
        /// <summary>
        /// Get Insert pps
        /// </summary>
        /// <param name="policy_key"></param>
        /// <param name="psw"></param>
        /// <returns></returns>
        public List<DataAccessLayer.ParameterPrepareSql> GetInsertPPS(string policy_key, policy_src_watermark psw = null)
        {
            List<DataAccessLayer.ParameterPrepareSql> LstPPS = new List<DataAccessLayer.ParameterPrepareSql>();

            StringBuilder sbSQL = new StringBuilder();

            // Wraps GetInsertSql's text in a single ParameterPrepareSql with no parameters, so a
            // null psw behaves exactly as it does there.
            sbSQL.Append(GetInsertSql(policy_key, psw));

            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sbSQL.ToString();

            LstPPS.Add(pps);
            return LstPPS;
        }

        /// <summary>
        /// 获取更新sql
        /// </summary>
        /// <param name="policy_key"></param>
        /// <param name="psw"></param>
        /// <returns></returns>
        public List<DataAccessLayer.ParameterPrepareSql> GetUpdatePPS(string policy_key, policy_src_watermark psw)
        {
            List<DataAccessLayer.ParameterPrepareSql> LstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer dal = SQL.getDAL();

            StringBuilder sbSQL = new StringBuilder();
            string sPolicyKey = DataAccessLayer.StrToGuid(dal.isMySQL, policy_key);
            // Placeholder {0} is reserved for the WHERE key, so the SET values start at {1}.
            // watermark_text is the one value bound as the @watermark_text parameter; the other
            // text fields are escaped inline. Every row with this policy_key is overwritten, and
            // psw must not be null because its fields are read directly.
            sbSQL.AppendFormat(@"
UPDATE policy_src_watermark SET enable='{1}',fullscreen='{2}',pic_start_x={3},pic_start_y={4},watermark_text=@watermark_text
,font=N'{5}',font_size={6},text_start_x={7}
,text_start_y={8},text_rotation={9},transparency={10},horizontal_spacing={11} ,vertical_spacing={12},text_color='{13}',fullfill='{14}'
,type='{15}'
WHERE policy_key={0};
",
sPolicyKey, EscapeSqlLiteral(psw.enable, dal.isMySQL), EscapeSqlLiteral(psw.fullscreen, dal.isMySQL), psw.pic_start_x, psw.pic_start_y,
EscapeSqlLiteral(psw.font, dal.isMySQL), psw.font_size, psw.text_start_x, psw.text_start_y, psw.text_rotation
, psw.transparency, psw.horizontal_spacing, psw.vertical_spacing, EscapeSqlLiteral(psw.text_color, dal.isMySQL), EscapeSqlLiteral(psw.fullfill, dal.isMySQL),EscapeSqlLiteral(psw.type, dal.isMySQL));

            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sbSQL.ToString();
            // A single parameter set for the single statement, whose name matches the
            // @watermark_text placeholder in the SQL.
            pps.ParametersWithAll = new List<List<DbParameter>>
                {new List<DbParameter>
                    {dal.CreateParameter("@watermark_text",psw.watermark_text)
                    }
                };

            LstPPS.Add(pps);
            return LstPPS;
        }
        #endregion

        public List<DataAccessLayer.ParameterPrepareSql> GetEnablePPS(string policy_key, string sEnable)
        {
            List<DataAccessLayer.ParameterPrepareSql> LstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer dal = SQL.getDAL();

            StringBuilder sbSQL = new StringBuilder();
            string sPolicyKey = DataAccessLayer.StrToGuid(dal.isMySQL, policy_key);
            // Changes only the enable column, for every row of the policy; all other settings are
            // left as they are.
            sbSQL.AppendFormat(@"
UPDATE policy_src_watermark SET enable='{1}'
WHERE policy_key={0};
"
, sPolicyKey, EscapeSqlLiteral(sEnable.ConvertObjToString("N"), dal.isMySQL));

            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sbSQL.ToString();

            LstPPS.Add(pps);
            return LstPPS;
        }


        public string GetDeleteSql(string item_key, string _is_offline_policy)
        {
            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sbSQL = new StringBuilder();
            string sPolicyKeyPSW = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "");
            // Removes the watermark rows of every customized policy of the given item whose
            // offline flag equals _is_offline_policy. Because isnull reads a missing flag as N,
            // passing N also covers policies whose flag is null. The column expression is argument
            // {2}, although it appears first in the text.
            sbSQL.AppendFormat(@"
delete from policy_src_watermark where {2} in
(
select serial from policy where item_key='{0}' and isnull(is_customize_policy,'N')='Y'
and isnull(is_offline_policy,'N')='{1}'
);", EscapeSqlLiteral(item_key, dal.isMySQL), EscapeSqlLiteral(_is_offline_policy, dal.isMySQL), sPolicyKeyPSW);

            return sbSQL.ToString();
        }
    }
}
