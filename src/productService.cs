/*
 * Looks up the distinct names of non-deleted product types that still have at least one
 * non-deleted product, for a set of type keys. The keys come as one string joined by "','", and
 * each piece becomes its own SQL parameter: "a','b" gives @productKey0 = a and @productKey1 = b. A
 * null input becomes one empty key.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class productService : BaseService
    {
        public productService()
        {
            
        }
        public DataTable GetProduct(string productKey)
        {
            string[] keys = (productKey ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            string[] names = new string[keys.Length];
            SqlCommand cmd = new SqlCommand();
            for (int i = 0; i < keys.Length; i++)
            {
                names[i] = "@productKey" + i;
                cmd.Parameters.AddWithValue(names[i], keys[i]);
            }
            cmd.CommandText = string.Format(@"SELECT distinct product_type.product_type_name FROM product inner join product_type 
                        on(product.product_type_key=product_type.product_type_key) where (product_type.product_type_key IN 
                        (SELECT product_type_key FROM product_type WHERE product_type_key in ({0}) 
                        AND isdelete <> 1)) AND (product.isdelete <> 1) ", string.Join(",", names));
            return conn.GetDataTable(cmd);
        }

    }
}
