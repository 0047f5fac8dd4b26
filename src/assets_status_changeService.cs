/*
 * Reads and inserts asset status change records through parameterized SqlCommand objects run by
 * the base connection manager. The read query maps each status key to a display name with a CASE
 * expression built from the AssetStatus items. The insert runs under a transaction object supplied
 * by the caller.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using BelbeTra.DAL;
using BelbeTra.Common;
using BelbeTra.Entity;

namespace BelbeTra.BLL
{
    public class assets_status_changeService:BaseService
    {
        public assets_status_changeService()
        {
        }
        /// <summary>
        /// 获取设备状态变更
        /// </summary>
        /// <param name="assetKey">设备key</param>
        /// <param name="asset">设备状态名称定义</param>
        /// <returns></returns>
        public DataTable GetAssetsStatusChange(string assetKey,AssetStatus asset)
        { 
            string sql = "";
            string itemString = "";
            foreach(string[] item in asset.AssetStatusItems)
            {
                // Each item is a pair of key and display name. ["1","In use"] adds WHEN '1' THEN
                // N'In use', and keys that are not listed map to an empty string through ELSE.
                itemString += string.Format(" WHEN '{0}' THEN N'{1}' ", item[0], item[1]);

            }

            // The CASE expression is bound to asset_status with SQL Server's alias = expression
            // form, and rows come newest first by status_change_date.
            sql = string.Format(@"select assets_status_change_key,asset_status = CASE status_key {0} ELSE '' END,
                    status_change_date,status_change_notes,asset_key from assets_status_change where asset_key=@assetKey
                    order by status_change_date desc", itemString);

            SqlCommand cmd = new SqlCommand(sql);
            cmd.AddParameter("@assetKey", assetKey);
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// 新增设备状态变更信息
        /// </summary>
        /// <param name="change"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int Insert(assets_status_change change, Trans tran)
        {
            SqlCommand cmd = new SqlCommand(@"insert into assets_status_change(assets_status_change_key,status_key,status_change_date,
                        status_change_notes,asset_key) values(@changeKey,@statusKey,@changeDate,@note,@assetKey)");
            cmd.AddParameter("@changeKey", change.AssetsStatusChangeKey);
            cmd.AddParameter("@statusKey", change.StatusKey);
            cmd.AddParameter("@changeDate", change.StatusChangeDate);
            cmd.AddParameter("@note", change.StatusChangeNotes);
            cmd.AddParameter("@assetKey", change.AssetKey);
            // The command runs with the caller's Trans object, and the returned count is whatever
            // conn.ExecuteNonQuery reports.
            return conn.ExecuteNonQuery(cmd, tran);
        }
    }
}
