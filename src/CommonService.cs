/*
 * Checks whether a user table has a named column, using SQL Server's syscolumns and sysobjects
 * catalog views, and joins one column of a DataView into a comma-separated string. Both column
 * checks run a COUNT(*) query through the inherited conn.
 */
using System;
using System.Data;
namespace BelbeTra.BLL
{
    public class CommonService:BaseService
    {
         public CommonService()
        {

        }
        #region 判断表中是否存在该列
        /// <summary>
        /// 判断表中是否存在该列
        /// </summary>
        /// <returns></returns>
        public bool IsOrgKeyInManageChange()
        {   
            string sql = "";
            bool isExist = false;
            // xtype 'U' limits the lookup to user tables, so a view named manage_change is not
            // matched.
            sql = "SELECT COUNT(*) FROM syscolumns WHERE (id = (SELECT id FROM sysobjects WHERE xtype = 'U' AND name = 'manage_change')) AND (name = 'org_key')";

            DataTable dt = conn.GetDataTable(sql);
            // True only when a row comes back and its count is above zero; otherwise the result
            // stays false.
            if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0][0]) > 0)
            {
                isExist = true;
            }

            return isExist;
        }
        #endregion

        #region 判断表中是否存在该列
        /// <summary>
        /// 判断表中是否存在该列
        /// </summary>
        public bool HaveColumnInTable(string tableName, string ColumnName)
        {
            System.Data.DataTable tmpDataTable = null;
            bool result = false;
            string sql = "";

            // Both names are inlined with their single quotes doubled, and null is treated as
            // empty.
            sql = "SELECT COUNT(*) AS cnt FROM syscolumns " +
                " WHERE (id = (SELECT id FROM sysobjects " +
                " WHERE xtype = 'U' AND name = '" + (tableName ?? "").Replace("'", "''") + "')) AND (name = '" + (ColumnName ?? "").Replace("'", "''") + "')";

            tmpDataTable = conn.GetDataTable(sql);
            if (tmpDataTable != null)
            {
                // The count is compared as text, so only exactly "1" gives true.
                if (tmpDataTable.Rows[0][0].ToString() == "1")
                {
                    result = true;
                }
            }

            return result;
        }
        #endregion

          /// <summary>
        /// 将DataView组装成字符串
        /// </summary>
        /// <param name="drc"></param>
        /// <param name="field"></param>
        public string DataViewToStringItem(DataView drc, String field)
        {
            string str_rs = string.Empty;
            
            foreach (DataRowView dr in drc)
            {
                str_rs += dr[field].ToString() + ",";
            }


            if (str_rs.Length > 0)
            {
                // TrimEnd drops every trailing comma, so the values "a" then "" give "a,," and
                // then "a". An empty view returns an empty string.
                str_rs = str_rs.TrimEnd(new char[] { (char)',' });
            }

            return str_rs;
        }
    }
}
