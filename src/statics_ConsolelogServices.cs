/*
 * Reads console-log statistics and manage_change rows, either by date range or by a single key.
 * The detail methods turn change_type and operate codes into display text, using CASE fragments
 * built from two item lists and looked up in the dicLng dictionary. They also format the stored
 * date and time strings. Date ranges come as one string whose first eight characters are the start
 * and next eight the end.
 */
using BelbeTra.Common;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_ConsolelogServices : BaseService
    {
        public statics_ConsolelogServices()
        {
        }

        public DataTable getConsolelogData(string dateRange)
        {
            DataTable dt = new DataTable();

            // For example, 1111222233334444 splits into 11112222 and 33334444. Shorter input
            // leaves the end, or both bounds, empty, and a null range throws at Length.
            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // When audit_date has 8 characters, faudit_date shows its last four split by a slash,
            // so 11112233 becomes 22/33; other lengths pass through unchanged.
            string sql = string.Format(@"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_consolelog]
  where
(audit_date between '{0}' and '{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        /// <summary>
        /// Returns manage_change rows in the range with formatted date and time, and with
        /// change_type and operate translated. Every ItemKey of both item lists must be a key of
        /// dicLng, or the indexer throws KeyNotFoundException.
        /// </summary>
        public DataTable getConsolelogDetailData(string dateRange, Dictionary<string, string> dicLng)
        {
            DataTable dt = new DataTable();
            ConsoleOperateType cot = new ConsoleOperateType();
            StringBuilder sbField = new StringBuilder();
            // Each item adds one WHEN clause, so key K with text T gives WHEN 'K' THEN N'T'. A
            // stored value with no clause keeps its raw text through ELSE.
            foreach (var item in cot.ConsoleOperateTypeItems)
            {
                sbField.AppendFormat(" WHEN '{0}' THEN N'{1}' ",SqlLiteral.Escape(item.ItemKey),SqlLiteral.Escape(dicLng[item.ItemKey]));
            }

            ConsoleOperate co = new ConsoleOperate();
            StringBuilder sbField1 = new StringBuilder();
            foreach (var item in co.ConsoleOperateItems)
            {
                sbField1.AppendFormat(" WHEN '{0}' THEN N'{1}' ", SqlLiteral.Escape(item.ItemKey), SqlLiteral.Escape(dicLng[item.ItemKey]));
            }

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // A six-character manage_change_time such as 112233 becomes 11:22:33. The two
            // fragments fill {2} and {3}, after the two date bounds.
            string sql = string.Format(@"SELECT * ,case when len(inventory_change_date)=8 then
substring(inventory_change_date,1,4)+'/'+substring(inventory_change_date,5,2)
     +'/'+substring(inventory_change_date,7,2) else
inventory_change_date end as fauditdate
,case when len(manage_change_time)=6 then
substring(manage_change_time,1,2)+':'+substring(manage_change_time,3,2)
     +':'+substring(manage_change_time,5,2) else manage_change_time end as faudittime
, CASE change_type {2} ELSE change_type END as fchange_type
, CASE operate {3} ELSE operate END as foperate
FROM [manage_change] where
(inventory_change_date >= '{0}' and inventory_change_date<='{1}') 
order by inventory_change_date", 
SqlLiteral.Escape(dtFrom)
, SqlLiteral.Escape(dtTo)
, sbField.ToString()
, sbField1.ToString());

            return this.conn.GetDataTable(sql);
        }

        /// <summary>
        /// Same columns and translations as getConsolelogDetailData, but for the single row keyed
        /// by key, so the fragments move to {1} and {2}.
        /// </summary>
        public DataTable getConsolelogDetailDataByKey(string key, Dictionary<string, string> dicLng)
        {
            DataTable dt = new DataTable();
            ConsoleOperateType cot = new ConsoleOperateType();
            StringBuilder sbField = new StringBuilder();
            foreach (var item in cot.ConsoleOperateTypeItems)
            {
                sbField.AppendFormat(" WHEN '{0}' THEN N'{1}' ", SqlLiteral.Escape(item.ItemKey), SqlLiteral.Escape(dicLng[item.ItemKey]));
            }

            ConsoleOperate co = new ConsoleOperate();
            StringBuilder sbField1 = new StringBuilder();
            foreach (var item in co.ConsoleOperateItems)
            {
                sbField1.AppendFormat(" WHEN '{0}' THEN N'{1}' ", SqlLiteral.Escape(item.ItemKey), SqlLiteral.Escape(dicLng[item.ItemKey]));
            }

            string sql = string.Format(@"SELECT * ,case when len(inventory_change_date)=8 then
substring(inventory_change_date,1,4)+'/'+substring(inventory_change_date,5,2)
     +'/'+substring(inventory_change_date,7,2) else
inventory_change_date end as fauditdate
,case when len(manage_change_time)=6 then
substring(manage_change_time,1,2)+':'+substring(manage_change_time,3,2)
     +':'+substring(manage_change_time,5,2) else manage_change_time end as faudittime
, CASE change_type {1} ELSE change_type END as fchange_type
, CASE operate {2} ELSE operate END as foperate
FROM [manage_change] where
manage_change_key='{0}'
", SqlLiteral.Escape(key)
, sbField.ToString()
, sbField1.ToString());

            return this.conn.GetDataTable(sql);
        }
    }
}
