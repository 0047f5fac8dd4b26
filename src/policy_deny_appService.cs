/*
 * Reads and rewrites the application entries of a policy in policy_deny_app, where type 0 marks a
 * single application and type 1 marks an application group. Writers do not execute anything: they
 * append delete and insert statements to a caller's ParameterPrepareSql list. Each writer first
 * queues a delete for its own type, then queues inserts, so the caller must run the list in order.
 * Group rows go in as parameter rows. Application rows are turned into literal SQL by SetDenyApp,
 * using SqlText to double quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Threading.Tasks;
using BelbeTraLibrary;
using System.Data;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraEnum = BelbeTraSystem.Enum;
using BelbeTraDB = BelbeTraSystem.Data;
using BelbeTraResult = BelbeTraSystem.Struct.Result;
using BelbeTraSystem.Data;
using static BelbeTraSystem.Data.DataAccessLayer;
using BelbeTraModel = BelbeTra.Entity.Model;
using BelbeTra.Entity.Model;
using BelbeTraSystem.System;


namespace BelbeTra.BLL
{
    public class policy_deny_appService : BaseService
    {

        //denyapptype
        public enum policy_deny_app_type
        {
            /// <summary>
            /// GetAllList filters app as Type=0 and group as Type=1, while all adds no type filter.
            /// </summary>
            app,
            group,
            all
        }

        public static new policy_deny_appService create()
        {
            return new policy_deny_appService();
        }

        /// <summary>
        /// Null columns map to defaults: empty strings for keys, type 0 and always_deny "N". serial
        /// must parse as a Guid, or Guid.Parse throws.
        /// </summary>
        public List<policy_deny_app> GetAllList(string policy_key, policy_deny_app_type type)
        {
            BelbeTraDB.DataAccessLayer dal = SQL.getDAL();
            string sql = "";
            List<policy_deny_app> lst = new List<policy_deny_app>();

            string sqlType = type.Equals(policy_deny_app_type.all) ? string.Empty : type.Equals(policy_deny_app_type.group) ? "And Type=1" : "And Type=0";
            sql = string.Format(@"SELECT serial
      ,policy_key
      ,app_key
      ,type
      ,always_deny
  FROM policy_deny_app where 1=1 {0} AND policy_key='{1}'
;" ,sqlType, (policy_key ?? string.Empty).Replace("'", "''"));
            lst = dal.getTable(sql).AsEnumerable().Select(i => new policy_deny_app
            {
                serial = Guid.Parse(i["serial"].ToString()),
                policy_key = i.IsNull("policy_key") ? string.Empty : i.Field<string>("policy_key"),
                app_key = i.IsNull("app_key") ? string.Empty : i.Field<string>("app_key"),
                type = i.IsNull("type") ? (byte)0x00 : byte.Parse(i["type"].ToString()),
                always_deny = i.IsNull("always_deny") ? "N" : i.Field<string>("always_deny"),
            }).ToList();
            return lst;
        }

        /// <summary>
        /// Copies every app_key of policy serial to policy newSerial inside tran, and returns the
        /// number of rows inserted. Columns other than policy_key and app_key, such as type and
        /// always_deny, get their column defaults or NULL, not the source values.
        /// </summary>
        public int Insert(string serial, string newSerial, BelbeTra.DAL.Trans tran)
        {
            int iRows = 0;
            string sqlPolicyDenyApp = string.Empty;

            sqlPolicyDenyApp = string.Format(@"insert into policy_deny_app
(policy_key,app_key) select '{0}',app_key from
policy_deny_app  WHERE policy_key=N'{1}'", (newSerial ?? string.Empty).Replace("'", "''"), (serial ?? string.Empty).Replace("'", "''"));

            iRows += conn.ExecuteNonQuery(sqlPolicyDenyApp, tran);
            return iRows;
        }

        /// <summary>
        /// Queues a replacement of the group (type 1) entries of policy p: one row per group, with
        /// a new Guid, its serial, type 1 and always_deny "N".
        /// </summary>
        public void SetPolicy_deny_app_PPS(BelbeTra.Entity.Model.policy p, List<ParameterPrepareSql> ps,
                List<application_inheritance_group1> lstAppDenyGrp)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<List<Object>> ParameterRows = new List<List<object>>();
            foreach (var appDenyGrp in lstAppDenyGrp)
            {
                List<object> list = new List<object>() { Guid.NewGuid(), p.serial, ((application_inheritance_group)appDenyGrp).serial.ToString(),
                /*type*/1 , /*always_deny*/"N"
                };
                ParameterRows.Add(list);
            }


            // The delete is queued even when lstAppDenyGrp is empty, so an empty list clears all
            // group entries of the policy. It must stay ahead of the insert in ps.
            ParameterPrepareSql del = new ParameterPrepareSql();
            del.sql =
                string.Format(@"DELETE FROM policy_deny_app WHERE policy_key=N'{0}' AND ISNULL(type,0)=1", SqlText(p.serial));
            ps.Add(del);
            if (ParameterRows.Count > 0)
            {
                string policy_deny_app_insertSql = @"INSERT INTO policy_deny_app
           (serial
           ,policy_key
           ,app_key
           ,type
           ,always_deny)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<app_key, varchar(50),>
           ,<type, tinyint,>
           ,<always_deny, char(1),>)";
                ParameterPrepareSql ins = new ParameterPrepareSql();
                ins.sql = dal.getNewCMD(policy_deny_app_insertSql);
                ins.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(policy_deny_app_insertSql);
                ins.ParametersRows = ParameterRows;
                ps.Add(ins);
            }

        }
        /// <summary>
        /// Adds one literal-SQL statement for all rows, each row shaped as serial, policy_key,
        /// app_key, type, always_deny. On MySQL the rows become one multi-row INSERT whose VALUES
        /// are joined by commas. Otherwise each row carries its own full INSERT, and the statements
        /// are joined with ';'. Example: two rows on SQL Server give "INSERT ... values
        /// (N'g1',N'p',N'a1',0,N'N');INSERT ... values (N'g2',...)". Adds nothing when the list is
        /// empty.
        /// </summary>
        public void SetDenyApp(List<ParameterPrepareSql> lst_sqls, List<List<object>> ParameterRows)
        {
            var lst = ParameterRows;
            var dal = SQL.getDAL();
            if (lst.Count > 0)
            {
                List<string> lstSqlValue = new List<string>();
                var baseInsert = dal.isMySQL ? string.Empty : "INSERT INTO policy_deny_app(serial,policy_key,app_key,type,always_deny) values";
                foreach (var i in lst)
                {
                    // i[3] is written unquoted as a number. The other values pass through SqlText
                    // and are wrapped as N'...' literals.
                    lstSqlValue.Add(string.Format(@"{0} (N'{1}',N'{2}',N'{3}',{4},N'{5}')", baseInsert, SqlText(i[0]), SqlText(i[1]), SqlText(i[2]), i[3], SqlText(i[4])));
                }
                StringBuilder sb = new StringBuilder();
                if (dal.isMySQL)
                {
                    sb.AppendFormat(@"
INSERT INTO policy_deny_app(serial,policy_key,app_key,type,always_deny)
     VALUES {0}
", string.Join(",", lstSqlValue));
                }
                else
                {
                    sb.Append(string.Join(";", lstSqlValue));
                }

                ParameterPrepareSql ps = new ParameterPrepareSql();
                ps.sql = sb.ToString();
                lst_sqls.Add(ps);
            }
        }

        /// <summary>
        /// Turns a value into text with single quotes doubled for a SQL literal; null becomes an
        /// empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return (Convert.ToString(value) ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Builds type 0 rows: one per comma-separated key in p.application_key with always_deny
        /// "N", then one per always-deny key with "Y". Example: "a1,,a2" plus ["a3"] gives a1 N, a2
        /// N, a3 Y, because empty entries are dropped. A key in both lists gets two rows.
        /// </summary>
        private List<List<object>> GetDenyAppParameterRows(BelbeTra.Entity.Model.policy p, List<string> lstApplication_key_always_deny)
        {
            List<List<object>> lstParameterRows = new List<List<object>>();

            // This writes back to p, so a null application_key on the caller's object becomes an
            // empty string.
            p.application_key = string.IsNullOrEmpty(p.application_key) ? string.Empty : p.application_key;
            foreach (string appKey in p.application_key.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                List<object> list = new List<object>() { Guid.NewGuid(), p.serial, appKey,
                /*type*/0 , /*always_deny*/"N"
                };
                lstParameterRows.Add(list);
            }

            foreach (var appKey in lstApplication_key_always_deny)
            {
                List<object> list = new List<object>() { Guid.NewGuid(), p.serial, appKey,
                /*type*/0 , /*always_deny*/"Y"
                };
                lstParameterRows.Add(list);
            }

            return lstParameterRows;
        }

        /// <summary>
        /// Queues a replacement of the single-application (type 0) entries of p, leaving the group
        /// rows alone. The delete is always queued, so no keys at all clears them.
        /// </summary>
        public void SetPolicy_deny_app_PPS(BelbeTra.Entity.Model.policy p, List<ParameterPrepareSql> ps,
            List<string> lstApplication_key_always_deny)
        {

            ParameterPrepareSql del = new ParameterPrepareSql();
            del.sql = string.Format(@"delete from policy_deny_app where policy_key=N'{0}' AND ISNULL(type,0)=0", SqlText(p.serial));
            ps.Add(del);

            List<List<object>> ParameterRows = GetDenyAppParameterRows(p, lstApplication_key_always_deny);
            if (ParameterRows.Count > 0)
            {
                SetDenyApp(ps, ParameterRows);
            }

        }

        /// <summary>
        /// Loads every deny row of the policy through getItems, then logs the time spent via
        /// ReflectionHelper.
        /// </summary>
        public List<BelbeTra.Entity.Model.policy_deny_app> GetPloicyItemsBySerialForEntity(string policy_key)
        {
            string sql = string.Format(@"SELECT *
                FROM policy_deny_app 
                WHERE policy_key=N'{0}'", (policy_key ?? string.Empty).Replace("'", "''"));

            List<BelbeTra.Entity.Model.policy_deny_app> lst = new List<BelbeTra.Entity.Model.policy_deny_app>();
            DataAccessLayer dal = SQL.getDAL();

            #region take time
            Stopwatch watch = new Stopwatch();
            watch.Start();
            lst = dal.getItems<BelbeTra.Entity.Model.policy_deny_app>(sql);
            watch.Stop();
            ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalMilliseconds);
            #endregion

            return lst;

        }


    }
}
