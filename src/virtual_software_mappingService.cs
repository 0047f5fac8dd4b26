/*
 * Keeps the mapping between virtual software groups and software names in
 * virtual_software_mapping. Instances come only from create(). Deletes take one key or several
 * keys joined by ',' and run either alone or with a caller's Trans. Inserts take entities and a
 * Trans, and updateVirtualSoftWare reassigns names to a key. The two readers return mappings whose
 * group is not deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BelbeTra.Common;
using BelbeTra.DAL;
using BelbeTra.BLL.DAO;
namespace BelbeTra.BLL
{
    public class virtual_software_mappingService:BaseService
    {
        public static virtual_software_mappingService create()
        {
            return new virtual_software_mappingService();
        }
        private virtual_software_mappingService()
        {

        }
        
        public DataTable GetSoftWare(string virtualsoftwarekey)
        {
            // Returns every column of each mapping row for the key. Null is sent as an empty
            // string.
            string sql = "select * from virtual_software_mapping where virtual_software_key=@virtualsoftwarekey";
            DbCommand command = conn.GetSqlStringCommond(sql);
            conn.AddInParameter(command, "@virtualsoftwarekey", DbType.String, virtualsoftwarekey ?? string.Empty);

            return conn.ExecuteDataTable(command);
        }

        /// <summary>
        /// 通过key删除
        /// </summary>
        /// <param name="virtualSoftwareKeys"></param>
        /// <returns></returns>
        public int Delete(string virtualSoftwareKeys)
        {
            string szSQL = "";
            // virtualSoftwareKeys may carry several keys joined by ','. QuoteInList turns them
            // into quoted IN items, so k1','k2 deletes the mappings of both groups.
            szSQL = string.Format("delete virtual_software_mapping where virtual_software_key in ('{0}') ", QuoteInList(virtualSoftwareKeys));

            return conn.ExecuteNonQuery(szSQL);
        }

        /// <summary>
        /// Splits on a comma with a quote on each side, doubles any quote inside each piece, and
        /// rejoins with the same separator. Null yields an empty string.
        /// </summary>
        private static string QuoteInList(string values)
        {
            return string.Join("','", (values ?? "").Split(new string[] { "','" }, StringSplitOptions.None).Select(v => v.Replace("'", "''")));
        }

        /// <summary>
        /// Runs the same statement as Delete(string), but executes it with transact.
        /// </summary>
        public int Delete(string virtualSoftwareKeys, Trans transact)
        {
            string szSQL = "";
            szSQL = string.Format("delete virtual_software_mapping where virtual_software_key in ('{0}') ", QuoteInList(virtualSoftwareKeys));

            return conn.ExecuteNonQuery(szSQL, transact);

        }

        /// <summary>
        /// 批量导入
        /// </summary>
        /// <param name="list"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int Insert(IList<BelbeTra.Entity.virtual_software_mapping> list, Trans tran)
        {
            // result adds up the affected rows over all inserts, so an empty list returns 0.
            int result = 0;

            string szSQL = "insert into virtual_software_mapping(virtual_software_key,software_name) values  (@virtual_software_key,@software_name)";
            SqlCommand cmd = null;
            foreach (BelbeTra.Entity.virtual_software_mapping mapping in list)
            {
                // A new command is made for each item, since each carries its own two parameters.
                cmd = new SqlCommand(szSQL);
                cmd.AddParameter("@virtual_software_key", mapping.VirtualSoftwareKey);
                cmd.AddParameter("@software_name", mapping.SoftwareName);

                result += (int)conn.ExecuteNonQuery(cmd, tran);
            }
            return result;
        }
        /// <summary>
        /// 先删除后插入
        /// </summary>
        /// <param name="softwarelist"></param>
        /// <param name="softwarekey"></param>
        /// <param name="transact"></param>
        /// <returns></returns>
        public int updateVirtualSoftWare(string[] softwarelist, string softwarekey, Trans transact)
        {
            int count = 0;
            string key = (softwarekey ?? "").Replace("'", "''");
            // Checks each name one at a time inside transact, so names changed earlier in it or
            // earlier in this list are seen. An existing mapping is moved to this key, otherwise
            // a new mapping is inserted.
            for (int i = 0; i < softwarelist.Length; i++)
            {
                string name = (softwarelist[i] ?? "").Replace("'", "''");
                // The update matches software_name in any group, so an existing name is moved to
                // this key. updated holds how many rows moved.
                int updated = conn.ExecuteNonQuery(string.Format("update virtual_software_mapping set virtual_software_key=N'{0}' where software_name=N'{1}' ;", key, name), transact);
                // The insert runs only when no row was updated. With names a (already mapped) and
                // b (new), a counts 1 from the update and b counts 1 from the insert, giving 2.
                count += updated > 0 ? updated : conn.ExecuteNonQuery(string.Format("insert into virtual_software_mapping(virtual_software_key,software_name) values(N'{0}',N'{1}') ;", key, name), transact);
            }
            return count;
        }
        /// <summary>
        /// 先删除后插入
        /// </summary>
        /// <param name="softwares"></param>
        /// <param name="softwarekey"></param>
        /// <param name="transact"></param>
        /// <returns></returns>
        public int updateVirtualSoftWare(string softwares, string softwarekey, Trans transact)
        {
            // Splits on commas without trimming, so "a, b" gives "a" and " b" with its leading
            // space. softwares must not be null.
            string[] softwarelist = softwares.Split(new char[] { ',' });
            return updateVirtualSoftWare(softwarelist, softwarekey, transact);
        }

        /// <summary>
        /// 取得已加入虚拟软件组的软件及其虚拟软件组Key
        /// </summary>
        /// <returns></returns>
        public DataTable IsSoftwareAlreadyInVirtualGroup()
        {
            string sql = "";
            // Lists all columns of the mapping rows of groups whose isdelete is exactly 0. Unlike
            // getSoftwareMapping, this leaves out a group with a null isdelete.
            sql = "select b.* from virtual_software a inner join virtual_software_mapping b on \r\n                        a.virtual_software_key = b.virtual_software_key and a.isdelete = 0";
            return conn.GetDataTable(sql);
        }

        public int Insert(BelbeTra.Entity.virtual_software_mapping mapping, Trans tran)
        {

            string szSQL = "insert into virtual_software_mapping(virtual_software_key,software_name) values  (@virtual_software_key,@software_name)";
            SqlCommand cmd = null;
            cmd = new SqlCommand(szSQL);
                cmd.AddParameter("@virtual_software_key", mapping.VirtualSoftwareKey);
                cmd.AddParameter("@software_name", mapping.SoftwareName);
            
            // Returns the affected row count of the single insert.
            return conn.ExecuteNonQuery(cmd, tran);
        }
        /// <summary>
        /// 取得软件和软件组的对应表
        /// </summary>
        /// <returns></returns>
        public DAO.DataSet1.virtual_software_mappingDataTable getSoftwareMapping()
        {
            BelbeTraSystem.Data.DataAccessLayer dal = SQL.getDAL();
            // isnull(b.isdelete,0)=0 keeps groups whose isdelete is null as well as those at 0.
            // The rows come back as the typed mapping table.
            string sql =@"select a.* from
virtual_software_mapping a inner join virtual_software b on a.virtual_software_key=b.virtual_software_key and
 isnull(b.isdelete,0)=0";
            sql = ConnectionManager.TransSQL(sql);
            return dal.getTable<DAO.DataSet1.virtual_software_mappingDataTable>(sql);
        }
    }
}
