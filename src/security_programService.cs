/*
 * Reads the security_program menu catalogue and builds an empty permission grid for a security
 * group. getFunctionData takes every program row, with the group column rewritten by
 * getReAssignGroupSQL, and emits it with all flags "N", inserting a SELECTALL row before the first
 * program of each menu group. The caller's securityProgramBase text is appended directly after
 * FROM security_program, so it supplies any WHERE or ORDER BY. getIntValue turns sequence values
 * into int, falling back to 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.Common;

using BelbeTra.DAL;

namespace BelbeTra.BLL
{
    public class security_programService : BaseService
    {

        public security_programService()
        {
           
        }
        /// <summary>
        /// 取得 security_program
        /// </summary>
        public DataTable Getsecurity_program()
         {
            string sql = "";
            sql = "SELECT security_program_key, group_name, program_name,sequenc FROM security_program ";
            return conn.GetDataTable(sql);
        }

        /// <summary>
        /// 提供開發者一個關於此功能表程式名稱group_name如何重新分類的SQL語法
        /// </summary>
        public string getReAssignGroupSQL()
        {
            // Select-list expression that files SOFTWARESETTING under SOFTWAREMANAGEMENT, keeps
            // every other group name and outputs the result as group_name.
            return "case when program_name =N'SOFTWARESETTING' then N'SOFTWAREMANAGEMENT' else group_name end as group_name";
        }

        /// <summary>
        /// 取得功能表權限 array rows count = 功能表數 x 帳號組數 (每個帳號組都有功能表， （功能表再加1個功能表，其值=SELECTALL); 每個group_name欄位值 有"SELECTALL"于記錄資料列中，其值也一併在下面程式碼中生成
        /// </summary>
        public DataTable getFunctionData(string security_group_key,string securityProgramBase)
        {
            // Only an empty key is replaced, with a fresh GUID, so the security_group_key column
            // is still filled.
            if (security_group_key == "")
            {
                security_group_key=System.Guid.NewGuid().ToString();
            }
            string sql = string.Empty;
            // Every flag is the constant 'N' whatever controls are stored, so the grid starts
            // blank; security_group_key is echoed back from the parameter.
            sql = string.Format("select security_program_key,{0},program_name, @security_group_key as security_group_key, 'N' as security_all,'N' as security_add, 'N' as security_del, 'N' as security_edit, 'N' as security_view, 'N' as security_execute, sequenc from security_program " + securityProgramBase, getReAssignGroupSQL());
            SqlCommand mLoginCommand = new SqlCommand(sql);
            mLoginCommand.AddParameter("@security_group_key", security_group_key);


            DataTable programtable = conn.GetDataTable(mLoginCommand);

            //以下代码为了实现：每个group_name欄位值有"SELECTALL"记录资料列

            DataTable DT = new DataTable();
            DataColumn dc = DT.Columns.Add("security_program_key", typeof(int)); dc.ReadOnly = false;
            dc = DT.Columns.Add("group_name"); dc.ReadOnly = false;
            dc = DT.Columns.Add("program_name"); dc.ReadOnly = false;
            dc = DT.Columns.Add("security_group_key"); dc.ReadOnly = false;
            dc = DT.Columns.Add("security_all"); dc.ReadOnly = false;
            dc = DT.Columns.Add("security_add"); dc.ReadOnly = false;
            dc = DT.Columns.Add("security_del"); dc.ReadOnly = false;
            dc = DT.Columns.Add("security_edit"); dc.ReadOnly = false;
            dc = DT.Columns.Add("security_view"); dc.ReadOnly = false;
            dc = DT.Columns.Add("security_execute"); dc.ReadOnly = false;
            dc = DT.Columns.Add("sequenc", typeof(int)); dc.ReadOnly = false;
            System.Data.DataRow DR;
            
            System.Collections.ArrayList alGroupName = new System.Collections.ArrayList();//包含已經添加的功能表名稱
            int i;
            {
                i = programtable.Rows.Count;
                // E.g. rows (5, A), (7, A), (9, B) give SELECTALL 5999, 5, 7, SELECTALL 9999, 9.
                // Order follows the query, so a group that reappears later gets no second
                // SELECTALL.
                for (int j = 0; j < i;j++)
                {
                    string tableValue = programtable.Rows[j]["group_name"].ToString();
                    if (!alGroupName.Contains(tableValue))
                    {
                        alGroupName.Add(tableValue);

                        DR = DT.NewRow();
                        // The key is the first program's key with the digits 999 appended, e.g. 12
                        // becomes 12999. Int32.Parse throws OverflowException for keys above
                        // 2147482.
                        DR["security_program_key"] = Int32.Parse(programtable.Rows[j]["security_program_key"].ToString()+"999");
                        DR["group_name"] = programtable.Rows[j]["group_name"].ToString();
                        DR["program_name"] = "SELECTALL";
                        DR["security_group_key"] = programtable.Rows[j]["security_group_key"].ToString();
                        DR["security_all"] = "N";
                        DR["security_add"] = "N";
                        DR["security_del"] = "N";
                        DR["security_edit"] = "N";
                        DR["security_view"] = "N";
                        DR["security_execute"] = "N";
                        // Takes the sequence of the group's first program so the SELECTALL row
                        // sorts next to it.
                        DR["sequenc"] = getIntValue(programtable.Rows[j]["sequenc"]);
                        DT.Rows.Add(DR);
                    }

                    #region
                  
                    DR = DT.NewRow();
                    DR["security_program_key"] = Int32.Parse(programtable.Rows[j]["security_program_key"].ToString());
                    DR["group_name"] = programtable.Rows[j]["group_name"].ToString();
                    DR["program_name"] = programtable.Rows[j]["program_name"].ToString();
                    DR["security_group_key"] = programtable.Rows[j]["security_group_key"].ToString();
                    DR["security_all"] = programtable.Rows[j]["security_all"].ToString();
                    DR["security_add"] = programtable.Rows[j]["security_add"].ToString();
                    DR["security_del"] = programtable.Rows[j]["security_del"].ToString();
                    DR["security_edit"] = programtable.Rows[j]["security_edit"].ToString();
                    DR["security_view"] = programtable.Rows[j]["security_view"].ToString();
                    DR["security_execute"] = programtable.Rows[j]["security_execute"].ToString();
                    DR["sequenc"] = getIntValue(programtable.Rows[j]["sequenc"]);
                    DT.Rows.Add(DR);

                    #endregion
                } }  return DT;
        } 

        /// <summary>
        /// 轉化為int型的值
        /// </summary>
        public static int getIntValue(object obj)
        {
            // Convert.ToInt32 gives 0 for null and rounds doubles to the nearest even integer (2.5
            // gives 2). Any failure, such as DBNull, non-numeric text or overflow, is swallowed
            // and returns 0.
            int result = 0;
            try
            {
                result = System.Convert.ToInt32(obj);
            }
            catch (Exception)
            {
                
            }
            return result;
        }

        /// <summary>
        /// 取得program
        /// </summary>
        public DataTable GetPrograms(string securityProgramBase)
        {
            string sql = "";
            // Lists program names, filtered and ordered only by whatever securityProgramBase adds.
            sql = "SELECT program_name FROM security_program " + securityProgramBase;
            return conn.GetDataTable(sql);
        }
    }

}
