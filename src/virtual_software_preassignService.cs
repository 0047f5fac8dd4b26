/*
 * Checks and adds pre-assignments of virtual software groups to computers in
 * virtual_software_preassign. Instances come only from create(). Both computer-name checks return
 * how many rows carry a name: one binds the name as a parameter, and the other inlines the trimmed
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.SqlClient;
using BelbeTra.Common;
using BelbeTra.DAL;
namespace BelbeTra.BLL
{
    public class virtual_software_preassignService : BaseService
    {
        
        public static virtual_software_preassignService create()
        {
            return new virtual_software_preassignService();
        }
        private virtual_software_preassignService()
        {

        }
        public int IsComputerNameExist(string computername)
        {
            SqlCommand cmd = new SqlCommand("select count(*) from virtual_software_preassign where computername=@computername");
            cmd.AddParameter("@computername", computername);

            // Matches the name exactly as given, and the scalar is cast to int.
            return (int)conn.GetScalar(cmd);
        }

        /// <summary>
        /// 批量导入
        /// </summary>
        /// <param name="list"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int Insert(IList<BelbeTra.Entity.virtual_software_preassign> list, Trans tran)
        {
            int result = 0;

            string szSQL = @"insert into virtual_software_preassign(serial,computername,virtual_software_key,memo) values
                            (@serial,@computername,@virtual_software_key,@memo)";
            SqlCommand cmd = null;
            foreach (BelbeTra.Entity.virtual_software_preassign preassign in list)
            {
                // A new command is made for each item, bound to the same text.
                cmd = new SqlCommand(szSQL);
                cmd.AddParameter("@serial", preassign.Serial);
                cmd.AddParameter("@computername", preassign.ComputerName);
                cmd.AddParameter("@virtual_software_key", preassign.VirtualSoftwareKey);
                cmd.AddParameter("@memo", preassign.Memo);

                // Each insert overwrites result, so the method returns the count of the last
                // insert only, or 0 for an empty list.
                result = (int)conn.ExecuteNonQuery(cmd, tran);
            }
            return result;
        }
        /// <summary>
        /// 判断虚拟机名称是否已加入虚拟软件组，如已加入，则返回大于0
        /// </summary>
        /// <param name="computername"></param>
        /// <returns></returns>
        public int isComputerNameExist(string computername)
        {
            // The name is trimmed and its quotes doubled, so " pc1 " counts rows named "pc1". A
            // null name throws at Trim.
            string sql = string.Format("select count(*) from virtual_software_preassign where computername=N'{0}';", computername.Trim().Replace("'", "''"));
            BelbeTraSystem.Data.DataAccessLayer dal = SQL.getDAL();
            return dal.ExecuteScalar_Int(sql);
        }
    }
}
