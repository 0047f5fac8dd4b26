using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using BelbeTraLibrary;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using static BelbeTraSystem.Data.DataAccessLayer;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraEnum = BelbeTraSystem.Enum;
using BelbeTraDB = BelbeTraSystem.Data;
using BelbeTraResult = BelbeTraSystem.Struct.Result;
using BelbeTraModel = BelbeTra.Entity.Model;
using BelbeTraSystem.System;

namespace BelbeTra.BLL
{
    /// <summary>
    /// ScreenCaptureWhiteList
    /// </summary>
    public class policy_screencapture_appService : BaseService
    {
        /// <summary>
        /// Copies every app_key of policy serial to policy newSerial inside tran, and returns the
        /// number of rows inserted. Columns other than policy_key and app_key are left to their
        /// defaults or NULL.
        /// </summary>
        public int Insert(string serial, string newSerial, BelbeTra.DAL.Trans tran)
        {
            int iRows = 0;
            string sqlPolicyDenyApp = string.Empty;

            sqlPolicyDenyApp = string.Format(@"insert into policy_screencapture_app
(policy_key,app_key) select '{0}',app_key from
policy_screencapture_app  WHERE policy_key=N'{1}'", (newSerial ?? string.Empty).Replace("'", "''"), (serial ?? string.Empty).Replace("'", "''"));

            iRows += conn.ExecuteNonQuery(sqlPolicyDenyApp, tran);
            return iRows;
        }

        /// <summary>
        /// Loads every screen-capture application row of the policy through getItems, and logs the
        /// elapsed milliseconds via ReflectionHelper.
        /// </summary>
        public List<BelbeTra.Entity.Model.policy_screencapture_app> GetPloicyItemsBySerialForEntity(string policy_key)
        {
            // Single quotes in policy_key are doubled for the N'' literal, and a null key becomes
            // an empty one.
            string sql = string.Format(@"SELECT *
                FROM policy_screencapture_app 
                WHERE policy_key=N'{0}'", (policy_key ?? string.Empty).Replace("'", "''"));

            List<BelbeTra.Entity.Model.policy_screencapture_app> lst = new List<BelbeTra.Entity.Model.policy_screencapture_app>();
            DataAccessLayer dal = SQL.getDAL();

            #region take time
            Stopwatch watch = new Stopwatch();
            watch.Start();
            lst = dal.getItems<BelbeTra.Entity.Model.policy_screencapture_app>(sql);
            watch.Stop();
            ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalMilliseconds);
            #endregion

            return lst;
        }
    }
}
