/*
 * Manages rows of the product_type table, where isdelete marks a row as removed instead of
 * deleting it. Reads, updates and the name count only look at active rows, and Delete just sets
 * the flag. GetCount lets callers check for a duplicate name before Insert or Update.
 * GetSNMPTypeKey finds the NETWORKDEVICE type key and creates that row with a new GUID when the
 * lookup returns nothing.
 */
using BelbeTra.Common;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using System;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class product_typeService : BaseService
    {
        public product_typeService()
        {

        }

        /// <summary>
        /// 取得所有產品類別
        /// </summary>
        /// <returns></returns>
        public DataTable GetProductTypes()
        {
            // Only active types are listed; rows already flagged as deleted are left out.
            string strTypeKey = "select product_type_key,product_type_name,description,isdelete from product_type where isdelete=0";
            
            return conn.GetDataTable(strTypeKey);
        }

        /// <summary>
        /// 刪除該類別之產品
        /// </summary>
        /// <param name="productKey"></param>
        /// <returns></returns>
        public int Delete(string productKey)
        {
            // Same key format as productService.GetProduct: "a','b" splits into two keys, and a
            // null input becomes one empty key.
            string[] keys = (productKey ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            string[] names = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                names[i] = "@productKey" + i;
            }
            // This is a soft delete: the rows stay in the table with isdelete=1, and the count of
            // updated rows is returned.
            string strDel = string.Format("update product_type set isdelete=1 where product_type_key in ({0})", string.Join(",", names));

            using (System.Data.Common.DbCommand cmd = conn.GetSqlStringCommond(strDel))
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    System.Data.Common.DbParameter param = cmd.CreateParameter();
                    param.ParameterName = names[i];
                    param.Value = keys[i];
                    cmd.Parameters.Add(param);
                }
                return conn.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 利用產品類別key查詢該類別
        /// </summary>
        /// <param name="productKey"></param>
        /// <returns></returns>
        public DataTable GetProductTypeByKey(string productKey)
        {
            // A key that exists but is flagged as deleted gives an empty table, the same as an
            // unknown key.
            SqlCommand cmd = new SqlCommand(@"select product_type_key,product_type_name,description,isdelete from product_type 
                        where isdelete=0 and product_type_key=@proKey");
            cmd.AddParameter("@proKey", productKey);

            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// 更新類別
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int Update(product_type type)
        {
            // The isdelete=0 condition means updating a soft-deleted type changes nothing.
            SqlCommand cmd = new SqlCommand(@"update product_type set product_type_name=@proName,description=@desc 
                        where isdelete=0 and product_type_key=@proKey");
            cmd.AddParameter("@proName", type.ProductTypeName);
            cmd.AddParameter("@desc", type.Description);
            cmd.AddParameter("@proKey", type.ProductTypeKey);

            return conn.ExcuteSQL(cmd);
        }

        public int GetCount(string proKey, string proName)
        {
            // This counts active types that share the name. A non-empty proKey is compared against
            // product_type_key, so that record itself is not counted.
            string strSel = "select count(*) from product_type where product_type_name=@proName and isdelete=0";

            if (proKey != "")
            {
                strSel += " and product_type_key <> @typeName";
            }
            SqlCommand cmd = new SqlCommand(strSel);
            cmd.AddParameter("@proName", proName);
            if(proKey != "")
            {
                cmd.AddParameter("@typeName", proKey);
            }

            // The cast relies on count(*) coming back as a boxed int.
            return (int)conn.GetScalar(cmd);
        }

        public int Insert(product_type type)
        {
            SqlCommand cmd = new SqlCommand(@"insert into product_type(product_type_key,product_type_name,description,isdelete) 
                        values(@proKey,@proName,@desc,0)");
            cmd.AddParameter("@proKey", type.ProductTypeKey);
            cmd.AddParameter("@proName", type.ProductTypeName);
            cmd.AddParameter("@desc", type.Description);
            
            return conn.ExcuteSQL(cmd);
        }

        /// <summary>
        /// 取得網路設備產品類別編號
        /// </summary>
        /// <returns></returns>
        public string GetSNMPTypeKey()
        {
            string strProductTypeKey = string.Empty;
            // Matches on the fixed type name NETWORKDEVICE, which the insert below also uses.
            string sqlStr = @"
SELECT product_type_key
FROM product_type
WHERE isdelete = NULL OR isdelete = '0'
AND product_type_name = 'NETWORKDEVICE'";
            var cmd = conn.GetSqlStringCommond(sqlStr);
            var productTypeKey = conn.ExecuteScalar(cmd);
            // A null scalar means the query found no row, so a NETWORKDEVICE type is created with
            // a freshly generated GUID as its key.
            if (productTypeKey == null)
            {
                var guid = Guid.NewGuid().ToString();
                sqlStr = @"
INSERT INTO product_type
(product_type_key, product_type_name, description, private_impact_assessment, risk_assessment, isdelete)
VALUES
('{0}', 'NETWORKDEVICE', '', '0', '0', '0')
";
                cmd = conn.GetSqlStringCommond(string.Format(sqlStr, guid));
                // The new key is returned only if the insert affected a row; otherwise the method
                // returns an empty string.
                if (conn.ExecuteNonQuery(cmd) > 0)
                {
                    strProductTypeKey = guid;
                }
            }
            else
            {
                strProductTypeKey = BelbeTraLibrary.Commons.Convert.ConvertObjToString(productTypeKey);
            }
            return strProductTypeKey;
        }
    }
}
