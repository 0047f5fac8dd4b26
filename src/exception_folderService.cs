/*
 * Manages exception_folder rows, the same table that DenySettingEncoder.GetFileAuditStr lists as
 * ignore paths. Single-row insert and update bind values through SqlCommand on the inherited conn.
 * The other queries are built as strings with single quotes doubled and run through SQL.getDAL().
 * save_exception_folder writes each row of a DataTable as an INSERT or an UPDATE, depending on the
 * functionType passed in.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.Entity;
using BelbeTra.Common;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using BelbeTraSystem.Enum;

namespace BelbeTra.BLL
{   public class exception_folderService : BaseService
    { public static exception_folderService create()
        {
            return new exception_folderService();
        }
        /// <summary>
        /// The private constructor leaves create as the only way to get an instance.
        /// </summary>
        private exception_folderService()
        {
        }
        /// <summary>
        /// Returns every folder with its type columns but without the action_* columns.
        /// </summary>
        public DataTable GetExcFolder()
        {
            string sql = @"select exception_folder_key,exception_type,exception_item_type,folder_path from exception_folder ";
            return conn.GetDataTable(sql);
        }
        public int Insert_exception_folder(exception_folder exception_folder)
        {
            SqlCommand command = new SqlCommand("insert into exception_folder(exception_folder_key,exception_type,exception_item_type,folder_path) values(@key,@exceptiontype,@itemtype,@path ) ");
            command.AddParameter("@key", exception_folder.ExceptionFolderKey);
            command.AddParameter("@exceptiontype", exception_folder.ExceptionType);
            command.AddParameter("@itemtype", exception_folder.ExceptionItemType);
            command.AddParameter("@path", exception_folder.FolderPath);
            return conn.ExcuteSQL(command);
        }
        /// <summary>
        /// When no row has the given key, nothing changes, and the returned count reflects that.
        /// </summary>
        public int Update_exception_folder(exception_folder exception_folder)
        {
            SqlCommand command = new SqlCommand("update exception_folder set exception_type=@exceptiontype,exception_item_type=@itemtype,folder_path=@path where exception_folder_key=@key ");
            command.AddParameter("@exceptiontype", exception_folder.ExceptionType);
            command.AddParameter("@itemtype", exception_folder.ExceptionItemType);
            command.AddParameter("@path", exception_folder.FolderPath);
            command.AddParameter("@key", exception_folder.ExceptionFolderKey);
            return conn.ExcuteSQL(command);
        }
        /// <summary>
        /// 获取所有文件排除目录
        /// </summary>
        /// <returns></returns>
        public DataTable Get_exception_folder()
        {
            // Every row carries a constant selected value of 'N', which the caller can use to mark
            // rows.
            string strsql = @"select N'N' as selected, exception_folder_key,folder_path from exception_folder; ";
            DataTable dtResult = SQL.getDAL().getTable(strsql);
            // Clearing ReadOnly lets callers change the selected flag on each row of the result.
            dtResult.Columns["selected"].ReadOnly = false;
            return dtResult;
        }
        /// <summary>
        /// 依据key获取文件排除目录
        /// </summary>
        /// <param name="exception_folder_key"></param>
        /// <returns></returns>
        public DataTable Get_exception_folder(string exception_folder_key)
        {
            // String.Format writes a null key as an empty string, so a null key matches only a row
            // whose key is empty.
            string strsql = String.Format(@"select exception_folder_key,exception_type,exception_item_type
,folder_path,action_create,action_delete,action_rename,action_modify,action_read from exception_folder where exception_folder_key=N'{0}' ", exception_folder_key == null ? null : exception_folder_key.Replace("'", "''"));
            return conn.GetDataTable(strsql);
        }
        public DataTable Get_exception_folder_structure()
        {
            DataAccessLayer dal = SQL.getDAL();
            // The (0=1) condition returns no rows but the table's full column layout. This gives a
            // blank table that can be filled and passed to save_exception_folder.
            string strsql = @"select exception_folder.* from exception_folder where (0=1); ";
            DataTable dt = dal.getTable(strsql);
            return dt;
        }
        public bool IsExceptionFolderExist(string folder_path)
        {
            DataAccessLayer dal = SQL.getDAL();
            bool isEsic = false;
            // The path must match exactly. A null path is formatted as empty and compared against
            // ''.
            string strsql = String.Format(@"select exception_folder.* from exception_folder where (folder_path=N'{0}'); ", folder_path == null ? null : folder_path.Replace("'", "''"));
            if (dal.getTable(strsql).Rows.Count > 0)
            {
                isEsic = true;
            }
            else
            {
                isEsic = false;
            }
            return isEsic;
        }

        /// <summary>
        /// 批量删除。
        /// </summary>
        /// <param name="exception_folder_keys"></param>
        /// <returns></returns>
        public Result Delete_exception_folder(string exception_folder_keys)
        {
            DataAccessLayer dal = SQL.getDAL();
            // Keys arrive joined by "','". Each part has its quotes doubled and is then rejoined,
            // so "k1','k2" becomes IN ('k1','k2'). A null input becomes one empty key.
            string[] keys = (exception_folder_keys ?? string.Empty).Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = keys[i].Replace("'", "''");
            }
            string strsql = String.Format(@"DELETE FROM exception_folder WHERE exception_folder_key IN ('{0}'); ", string.Join("','", keys));
            return dal.ExecuteNoneQuery(strsql,true,true);
        }
        /// <summary>
        /// 保存文件排除目录信息
        /// </summary>
        /// <param name="function"></param>
        /// <param name="dtexception_folder"></param>
        /// <returns></returns>
        public Result save_exception_folder(functionType function, DataTable dtexception_folder)
        {
            Result result;
            result.Error = false;
            result.Value = string.Empty;

            // With an empty table no statement runs, and the initial Result, with Error false and
            // an empty Value, is returned.
            if (dtexception_folder.Rows.Count > 0)
            {
                for (int i = 0; i < dtexception_folder.Rows.Count; i++)
                {
                    string strsql = String.Empty;
                    if (function == functionType.Insert)
                    {
                        strsql = string.Format(@"INSERT INTO exception_folder(exception_folder_key,exception_type,exception_item_type,folder_path
,action_create,action_delete,action_rename,action_modify,action_read) 
VALUES(N'{0}',{1},{2},N'{3}','{4}','{5}','{6}','{7}','{8}'); ", dtexception_folder.Rows[i]["exception_folder_key"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["exception_type"].ToString(),
                        dtexception_folder.Rows[i]["exception_item_type"].ToString(),
                        dtexception_folder.Rows[i]["folder_path"].ToString().Replace("'","''"),
                        dtexception_folder.Rows[i]["action_create"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_delete"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_rename"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_modify"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_read"].ToString().Replace("'", "''")
                        );
                    }
                    else
                    {
                        strsql = string.Format(@"UPDATE exception_folder SET exception_type={1},exception_item_type={2},folder_path=N'{3}',action_create='{4}'
,action_delete='{5}',action_rename='{6}',action_modify='{7}',action_read='{8}'
WHERE exception_folder_key=N'{0}'; ", dtexception_folder.Rows[i]["exception_folder_key"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["exception_type"].ToString(),
                        dtexception_folder.Rows[i]["exception_item_type"].ToString(),
                        dtexception_folder.Rows[i]["folder_path"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_create"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_delete"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_rename"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_modify"].ToString().Replace("'", "''"),
                        dtexception_folder.Rows[i]["action_read"].ToString().Replace("'", "''")
                        );
                    }
                    // result is overwritten for every row, so the returned value is the outcome of
                    // the last row's statement.
                    result = SQL.getDAL().ExecuteNoneQuery(strsql, false, true);
                }

            }
            return result;
        }    
    }
}
