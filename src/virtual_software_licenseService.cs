/*
 * Manages the licenses and pre-assignments of virtual software groups, held in
 * virtual_software_license and virtual_software_preassign and looked up by serial. Instances come
 * only from create(), since the constructor is private. The capacity check compares a group's
 * softwareLicense_count with the rows in both tables. The cancellation methods delete serials from
 * one table or the other according to a preassign flag. The two SaveVirtualSoftwareLicense
 * overloads write the ten user fields of typed DataTable rows back to both tables in one call
 * through SQL.getDAL().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BelbeTra.Common;
using BelbeTra.DAL;
namespace BelbeTra.BLL
{
    public class virtual_software_licenseService:BaseService
    {
        
        /// <summary>
        /// This is the only way to get an instance, and each call returns a new one.
        /// </summary>
        public static virtual_software_licenseService create()
        {
            return new virtual_software_licenseService();
        }
        private virtual_software_licenseService()
        {

        }
       
        /// <summary>
        /// 判断授权数量是否低于已授权数量
        /// </summary>
        /// <param name="virtualSoftwareKey"></param>
        /// <param name="LicenseCount"></param>
        /// <returns>-1表示 无需授权，0是 正常数额，-2是 授权数额不够</returns>
        public Int32 IsLicenseCountCorrect(string virtualSoftwareKey, int LicenseCount)
        {
            // Counts the license rows of the key, bound as @virtualSoftwareKey, and the scalar is
            // cast to int below.
            SqlCommand cmd = new SqlCommand("select count(*) from virtual_software_license where virtual_software_key=@virtualSoftwareKey");
            cmd.AddParameter("@virtualSoftwareKey", virtualSoftwareKey);
            int cnt = (int)conn.GetScalar(cmd);
            //表示 授权无限制
            if (cnt == -1)
            {
                return -1;
            }
            else if (cnt > LicenseCount)//表示 授权数量不够
            {
                // Reached when more rows are licensed than LicenseCount allows. For example, 5
                // rows against a count of 4 gives -2, while 4 rows against 4 falls through to 0.
                return -2;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="dtvsl"></param>
        /// <param name="dtvsp"></param>
        public BelbeTraSystem.Struct.Result SaveVirtualSoftwareLicense(BelbeTra.Entity.DataSet1.virtual_software_licenseDataTable dtvsl,BelbeTra.Entity.DataSet1.virtual_software_preassignDataTable dtvsp)
        {
            // The <name, type,> markers stand where parameters go. The same text is given to
            // getNewCMD and getParameterInfoFromSQLCmd. Each row's value list follows the marker
            // order: the ten user fields, then serial, which is the where key.
            string sqlstr = @"UPDATE [virtual_software_license]
   SET [userfield1] = <userfield1, nvarchar(255),>
      ,[userfield2] = <userfield2, nvarchar(255),>
      ,[userfield3] = <userfield3, nvarchar(255),>
      ,[userfield4] = <userfield4, nvarchar(255),>
      ,[userfield5] = <userfield5, nvarchar(255),>
      ,[userfield6] = <userfield6, nvarchar(255),>
      ,[userfield7] = <userfield7, nvarchar(255),>
      ,[userfield8] = <userfield8, nvarchar(255),>
      ,[userfield9] = <userfield9, nvarchar(255),>
      ,[userfield10] = <userfield10, nvarchar(255),>
where [serial] = <serial, varchar(255),>";

            List<List<Object>> rows = new List<List<Object>>();
          
            // Builds one value list per row of dtvsl, updating the license whose serial matches.
            foreach (BelbeTra.Entity.DataSet1.virtual_software_licenseRow row in dtvsl)
            {
                List<Object> lret = new List<object>( new object[]{ row.userfield1,row.userfield2,row.userfield3,row.userfield4,row.userfield5,row.userfield6,row.userfield7,row.userfield8,row.userfield9,row.userfield10,row.serial});
                rows.Add(lret);
            }
            List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> plist = new List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql>();
            // One DAL instance builds both commands and runs them.
            BelbeTraSystem.Data.DataAccessLayer dal = SQL.getDAL();
            
            // An empty dtvsl adds no batch, so no license update is sent.
            if (rows.Count > 0)
            {

                BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql pps = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                pps.sql = dal.getNewCMD(sqlstr);

                // Parameter names, types and sizes are read from the markers once, and
                // ParametersRows supplies one set of values per row.
                pps.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                pps.ParametersRows = rows;

                plist.Add(pps);
            }

            sqlstr = @"UPDATE [virtual_software_preassign]
   SET [userfield1] = <userfield1, nvarchar(255),>
      ,[userfield2] = <userfield2, nvarchar(255),>
      ,[userfield3] = <userfield3, nvarchar(255),>
      ,[userfield4] = <userfield4, nvarchar(255),>
      ,[userfield5] = <userfield5, nvarchar(255),>
      ,[userfield6] = <userfield6, nvarchar(255),>
      ,[userfield7] = <userfield7, nvarchar(255),>
      ,[userfield8] = <userfield8, nvarchar(255),>
      ,[userfield9] = <userfield9, nvarchar(255),>
      ,[userfield10] = <userfield10, nvarchar(255),> 
where [serial] = <serial, varchar(255),>";
            // rows is pointed at a new list rather than cleared, because the first batch still
            // holds a reference to the old list and would be emptied by Clear.
            rows = new List<List<Object>>();
            foreach (BelbeTra.Entity.DataSet1.virtual_software_preassignRow row in dtvsp)
            {
                // Preassign rows use the same value order as the license rows, because the second
                // template has the same markers in the same order.
                List<Object> lret = new List<object>(new object[] { row.userfield1, row.userfield2, row.userfield3, row.userfield4, row.userfield5, row.userfield6, row.userfield7, row.userfield8, row.userfield9, row.userfield10, row.serial });
                rows.Add(lret);
            }
            if (rows.Count > 0)
            {

                BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql pps = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                pps.sql = dal.getNewCMD(sqlstr);

                pps.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                pps.ParametersRows = rows;

                plist.Add(pps);
            }
            // When both tables are empty, the database is not touched and the default Result, with
            // Error false, is returned.
            BelbeTraSystem.Struct.Result r=new BelbeTraSystem.Struct.Result ();
            r.Error = false;
            if (plist.Count > 0)
            {
                // Both statements go to ExecuteNoneQuery together in one call, with the license
                // batch first.
                r = dal.ExecuteNoneQuery(plist, true, true);
            }
             return r;
            
        }
        /// <summary>
        /// 判断虚拟软件组是否授权
        /// </summary>
        /// <param name="virtualSoftwareKey"></param>
        /// <returns></returns>
        public bool GetIsVirtualGroupLicenseEnough(string virtualSoftwareKey)
        {
            bool isLicense = false;
        

            // The result is 'Y' when the group's count is -1 (unlimited) or greater than licensed
            // rows plus pre-assignments. Licensed rows tied to deleted belbetra records are not
            // counted. For example, a count of 5 with 3 licenses and 1 pre-assignment gives 5 > 4,
            // which is 'Y'. With 4 in use, 5 > 5 is false, which is 'N'. A NULL count becomes 0.
            string sql = @"SELECT  case when ISNULL( softwareLicense_count,0)= -1 then 'Y' else 
case when ISNULL( softwareLicense_count,0) > (SELECT COUNT(*) AS Expr1 FROM virtual_software_license a
inner join belbetra b on a.belbetra_serial=b.serial and isnull(b.isdelete,0)=0 WHERE
virtual_software_key = @virtualSoftwareKey) + (SELECT count(*) from virtual_software_preassign WHERE virtual_software_key = @virtualSoftwareKey)
then 'Y' else 'N' end end as enough
FROM virtual_software WHERE (virtual_software_key = @virtualSoftwareKey);";
            DbCommand command = conn.GetSqlStringCommond(sql);
            // The key is bound once but used three times in the query. Null is sent as an empty
            // string.
            conn.AddInParameter(command, "@virtualSoftwareKey", DbType.String, virtualSoftwareKey ?? string.Empty);

            DataTable dt=new DataTable ();
            dt = conn.ExecuteDataTable(command);
            // An unknown key gives no row, so the result stays false. Only the text "Y" counts as
            // enough.
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["enough"].ToString() == "Y")
                {
                    isLicense = true;
                }
            }

            return isLicense;
        }
        /// <summary>
        /// 取消授权
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="preassign"></param>
        /// <returns></returns>
        public Int32 CancellationOfauthorization(string serial, string preassign)
        {
            string sql = "";
            // Only N, No and 否 pick the license table. Any other flag, null included, deletes from
            // the preassign table.
            if (new string[] { "N", "No", "否" }.Contains(preassign))
            {
                // serial may hold several values joined by ','. QuoteInList makes each one a
                // quoted item of the IN list.
                sql = string.Format("DELETE virtual_software_license WHERE serial IN ('{0}')", QuoteInList(serial));
            }
            else
            {
                sql = string.Format("DELETE virtual_software_preassign WHERE serial IN ('{0}')", QuoteInList(serial));
            }

            return conn.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Splits on the three-character separator ',' and doubles the quotes inside each piece,
        /// then rejoins. For example, A','O'B becomes A','O''B, which inside the outer quotes reads
        /// IN ('A','O''B'). Null gives an empty string.
        /// </summary>
        private static string QuoteInList(string values)
        {
            return string.Join("','", (values ?? "").Split(new string[] { "','" }, StringSplitOptions.None).Select(v => v.Replace("'", "''")));
        }

        /// <summary>
        /// 批量取消授权
        /// </summary>
        /// <param name="RItems"></param>
        /// <returns></returns>
        public BelbeTraLibrary.Commons.Result CancellationOfauthorization(List<BelbeTra.Entity.RevokeItem> RItems)
        {
            StringBuilder PreSerials = new StringBuilder();
            StringBuilder Serials = new StringBuilder();
            StringBuilder sqlstr = new StringBuilder();


            foreach (BelbeTra.Entity.RevokeItem item in RItems)
            {
                // Uses the same flag rule as the single-serial overload: N, No or 否 goes to the
                // license list, and anything else goes to the preassign list.
                if (item.preassign == "N" || item.preassign == "No" || item.preassign == "否")
                {
                    // Each serial is written as an N-prefixed literal with a trailing comma, which
                    // TrimEnd removes below.
                    Serials.AppendFormat("N'{0}',", (item.serial ?? "").Replace("'", "''"));
                }
                else
                {
                    PreSerials.AppendFormat("N'{0}',", (item.serial ?? "").Replace("'", "''"));
                }
            }
            if (Serials.Length > 0)
            {
                // Up to two DELETE statements are joined in one string and sent in a single
                // ExcuteSQLWithResult call. A list with only one kind of item yields only that
                // statement.
                sqlstr.AppendFormat("delete virtual_software_license where serial in ({0});", Serials.ToString().TrimEnd(','));
            }
            if (PreSerials.Length > 0)
            {
                sqlstr.AppendFormat("delete virtual_software_preassign where serial in ({0});", PreSerials.ToString().TrimEnd(','));
            }

            return conn.ExcuteSQLWithResult(sqlstr.ToString());
        }
        /// <summary>
        /// 取得授权的详细
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="preassign"></param>
        /// <returns></returns>
        public DataTable getVirtualSoftLicense(string serial, string preassign)
        {
            BelbeTraSystem.Data.DataAccessLayer dal = SQL.getDAL();
            string sql = "";
            // This test is the reverse of the cancellation methods: only Y, Yes or 是 read the
            // preassign table. Any other flag, null included, reads the license table.
            if (preassign == "Y" || preassign == "Yes" || preassign == "是")
            {
                sql =string.Format("select * from virtual_software_preassign where serial='{0}'",(serial ?? "").Replace("'", "''"));
            }
            else
            {
                sql =string.Format( "select * from virtual_software_license where serial='{0}' ", (serial ?? "").Replace("'", "''"));
            }
            // Returns all columns of the matching rows. The serial is matched by equality, so a
            // list of serials is not accepted here.
            return dal.getTable(sql);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="dtvsl"></param>
        /// <param name="dtvsp"></param>
        public BelbeTraSystem.Struct.Result SaveVirtualSoftwareLicense(BelbeTra.BLL.DAO.DataSet1.virtual_software_licenseDataTable dtvsl, BelbeTra.BLL.DAO.DataSet1.virtual_software_preassignDataTable dtvsp)
        {
            // Follows the same flow as the other SaveVirtualSoftwareLicense overload, but for the
            // typed tables of BelbeTra.BLL.DAO.DataSet1 and with unbracketed table and column
            // names.
            string sqlstr = @"UPDATE virtual_software_license
   SET userfield1 = <userfield1, nvarchar(255),>
      ,userfield2 = <userfield2, nvarchar(255),>
      ,userfield3 = <userfield3, nvarchar(255),>
      ,userfield4 = <userfield4, nvarchar(255),>
      ,userfield5 = <userfield5, nvarchar(255),>
      ,userfield6 = <userfield6, nvarchar(255),>
      ,userfield7 = <userfield7, nvarchar(255),>
      ,userfield8 = <userfield8, nvarchar(255),>
      ,userfield9 = <userfield9, nvarchar(255),>
      ,userfield10 = <userfield10, nvarchar(255),>
where serial = <serial, varchar(255),>";

            List<List<Object>> rows = new List<List<Object>>();

            foreach (BelbeTra.BLL.DAO.DataSet1.virtual_software_licenseRow row in dtvsl)
            {
                List<Object> lret = new List<object>(new object[] { row.userfield1, row.userfield2, row.userfield3, row.userfield4, row.userfield5, row.userfield6, row.userfield7, row.userfield8, row.userfield9, row.userfield10, row.serial });
                rows.Add(lret);
            }
            List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> plist = new List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql>();
            BelbeTraSystem.Data.DataAccessLayer dal = SQL.getDAL();

            if (rows.Count > 0)
            {

                BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql pps = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                pps.sql = dal.getNewCMD(sqlstr);

                pps.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                pps.ParametersRows = rows;

                plist.Add(pps);
            }

            sqlstr = @"UPDATE virtual_software_preassign
   SET userfield1 = <userfield1, nvarchar(255),>
      ,userfield2 = <userfield2, nvarchar(255),>
      ,userfield3 = <userfield3, nvarchar(255),>
      ,userfield4 = <userfield4, nvarchar(255),>
      ,userfield5 = <userfield5, nvarchar(255),>
      ,userfield6 = <userfield6, nvarchar(255),>
      ,userfield7 = <userfield7, nvarchar(255),>
      ,userfield8 = <userfield8, nvarchar(255),>
      ,userfield9 = <userfield9, nvarchar(255),>
      ,userfield10 = <userfield10, nvarchar(255),> 
where serial = <serial, varchar(255),>";
            // A new list again, so the license batch keeps its own rows.
            rows = new List<List<Object>>();
            foreach (BelbeTra.BLL.DAO.DataSet1.virtual_software_preassignRow row in dtvsp)
            {
                List<Object> lret = new List<object>(new object[] { row.userfield1, row.userfield2, row.userfield3, row.userfield4, row.userfield5, row.userfield6, row.userfield7, row.userfield8, row.userfield9, row.userfield10, row.serial });
                rows.Add(lret);
            }
            if (rows.Count > 0)
            {

                BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql pps = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
                pps.sql = dal.getNewCMD(sqlstr);

                pps.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                pps.ParametersRows = rows;

                plist.Add(pps);
            }
            BelbeTraSystem.Struct.Result r = new BelbeTraSystem.Struct.Result();
            r.Error = false;
            if (plist.Count > 0)
            {
                // Runs both batches in one ExecuteNoneQuery call with the same flags as the other
                // overload.
                r = dal.ExecuteNoneQuery(plist, true, true);
            }
            return r;

        }
    }
}
