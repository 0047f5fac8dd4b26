/*
 * Reads the links between policies and watermark exceptions from policy_water_mark_exception,
 * either for a batch of policy keys or for a single policy. Both methods build the select list
 * with GuidToStr, load a DataTable and map each row to a policy_water_mark_exception. Database
 * nulls in the three columns are turned into empty strings. Only the single-policy read is timed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using BelbeTraLibrary;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTra.DAL;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    public class policy_water_mark_exceptionService : BaseService
    {
        public static policy_water_mark_exceptionService create()
        {
            return new policy_water_mark_exceptionService();
        }
        public policy_water_mark_exceptionService() { }

        /// <summary>
        /// 获取指定的Water_mark_exception，(用户用于提取数据到PolicySyncProcessor)
        /// </summary>
        /// <param name="allPolicyKeys"></param>
        /// <returns></returns>
        public List<policy_water_mark_exception> GetAllpolicy_WaterMarkExceptionListForProcess(List<string> allPolicyKeys)
        {
            DataAccessLayer dal = SQL.getDAL();

            string sSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            string sPolicyKey = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "policy_key");
            string sWaterMarkExceptionKey = DataAccessLayer.GuidToStr(dal.isMySQL, "water_mark_exception_key", "water_mark_exception_key");

            // Keys are converted by StrToGuidList and joined unquoted by commas. An empty list
            // becomes IN (null), which matches no row, so the result is an empty list rather than
            // a syntax error.
            List<string> LstPolicyKey = DataAccessLayer.StrToGuidList(dal.isMySQL, allPolicyKeys);
            string sPolicyKey2 = LstPolicyKey.Count == 0 ? "null" : string.Join(",", LstPolicyKey);
            string sql = string.Format(@"
SELECT {0},{1},{2}
FROM policy_water_mark_exception 
WHERE policy_key IN ({3})", sSerial, sPolicyKey
    , sWaterMarkExceptionKey, sPolicyKey2
            );

            // Each DBNull column becomes string.Empty, so callers never see null in these three
            // fields.
            return dal.getTable(sql).AsEnumerable().Select(i => new policy_water_mark_exception
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                policy_key = i.IsNull("policy_key") ? string.Empty : i.Field<string>("policy_key"),
                water_mark_exception_key = i.IsNull("water_mark_exception_key") ? string.Empty : i.Field<string>("water_mark_exception_key"),
            }).ToList();
        }

        /// <summary>
        /// 根据policy_key获取FK表中的记录
        /// </summary>
        /// <param name="policy_key"></param>
        /// <returns></returns>
        public List<policy_water_mark_exception> GetPloicyFKDataBySerialForEntity(string policy_key)
        {
            DataAccessLayer dal = SQL.getDAL();

            string sSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            string sWaterMarkExceptionKey = DataAccessLayer.GuidToStr(dal.isMySQL, "water_mark_exception_key", "water_mark_exception_key");
            string sPolicyKey3 = DataAccessLayer.StrToGuid(dal.isMySQL, policy_key);
            string sPolicyKey = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "policy_key");
            // The WHERE clause uses placeholder {0}, while the select list takes {1} to {3},
            // matching the order of the arguments after the format string.
            string sql = string.Format(@"SELECT {1},{2},{3}
                FROM policy_water_mark_exception 
                WHERE policy_key={0}", sPolicyKey3, sSerial, sPolicyKey, sWaterMarkExceptionKey);

            // Both the query and the row mapping fall inside the timed span, and the elapsed
            // milliseconds go to WriteSpendTimeWithMethod.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            List<policy_water_mark_exception> entitys = dal.getTable(sql).AsEnumerable().Select(i => new policy_water_mark_exception
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                policy_key = i.IsNull("policy_key") ? string.Empty : i.Field<string>("policy_key"),
                water_mark_exception_key = i.IsNull("water_mark_exception_key") ? string.Empty : i.Field<string>("water_mark_exception_key"),
            }).ToList();
            sw.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);
            return entitys;
        }

    }
}
