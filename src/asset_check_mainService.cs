/*
 * Marks asset_check_main rows as deleted by key list, inserts rows from a typed DataTable, and
 * checks whether a key exists. The constructor is private, so instances come only from create. Key
 * lists are first normalised by KeyListToSqlItem and then quoted by the base
 * StringItemToSqlItemNoTrim.
 */
using System.Linq;
using BelbeTraSystem.Struct;

namespace BelbeTra.BLL
{
    public class asset_check_mainService:BaseService
    {
       private asset_check_mainService(){}
       public static asset_check_mainService create() {
          return new asset_check_mainService();
        }

        public Result delete_asset_check_main(string main_keys) {
           // Deletion is soft: matching rows stay in the table with isdelete set to 1.
           var sql = string.Format("update asset_check_main set isdelete=1 where asset_check_main_key in ({0}); ", KeyListToSqlItem(main_keys));
            return SQL.getDAL().ExecuteNoneQuery(sql);
        }

        public Result insert_asset_check_main(DAO.DataSet1.asset_check_mainDataTable acm) 
        {
            var DAL = SQL.getDAL();
            return DAL.ExecuteNoneQuery(DAL.GetInsertSQL(acm).ToString()); 
        }

        private string KeyListToSqlItem(string keys)
        {
            // Accepts keys bare or already quoted. "N'a', 'b''c', d" becomes a, b'c and d, which
            // are then requoted as N'a',N'b''c',N'd', so each key is escaped only once.
            var items = (keys ?? string.Empty).Split(',')
                .Select(k => k.Trim())
                .Select(k => k.StartsWith("N'") ? k.Substring(1) : k)
                .Select(k => k.Length >= 2 && k.StartsWith("'") && k.EndsWith("'") ? k.Substring(1, k.Length - 2).Replace("''", "'") : k);
            return StringItemToSqlItemNoTrim(string.Join(",", items));
        }

        public bool IsAssetCheckMainExist(string asset_check_main_key)
        {
            if (SQL.getDAL().ExecuteScalar_Int(string.Format("select count(*) from asset_check_main where asset_check_main_key=N'{0}'", EscapeSqlValue(asset_check_main_key))) > 0)
                return true;
            else 
                return false;
        }
    }
}
