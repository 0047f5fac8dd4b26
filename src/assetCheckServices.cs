/*
 * Reads and writes asset check records in a SQL database: headers in asset_check_main, item rows
 * in asset_check_detail, and a candidate list built from assets joined with users, product_type
 * and belbetra. The read queries are built with string.Format, and quoted values pass through
 * EscapeSql first. Three of the read methods swallow any exception and return an empty DataTable.
 * Delete only sets isdelete=1, and both GetData overloads then filter those headers out. Reads and
 * Delete use the inherited conn, while insert_asset_check_detail goes through a data access layer
 * from SQL.getDAL with a placeholder template.
 */
using BelbeTra.Common;
using BelbeTraLibrary.Commons;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BelbeTra.BLL
{
    public class assetCheckServices : BaseService
    {
        /// <summary>
        /// Because the constructor is private, this factory is the only way code outside the class
        /// can get an instance.
        /// </summary>
        public static assetCheckServices create()
        {
            return new assetCheckServices();
        }

        private assetCheckServices()
            : base()
        {

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal in the SQL text,
        /// e.g. it's becomes it''s. Null stays null, which string.Format writes as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the detail rows of one check header, matched on asset_check_main_key.
        /// </summary>
        public virtual DataTable GetAssetCheckDetail(string asset_check_main_key)
        {
            DataTable dtResult = new DataTable();
            try
            {
                // The selected column is 'Y' when check_date is neither null nor empty, so it
                // marks rows that already have a check date. check_date is returned through
                // dbo.FormatDate, and check_date_ori keeps the raw value.
                dtResult = conn.GetDataTable(string.Format(
 @"select [asset_check_detail_key]
      ,[asset_check_main_key]
      ,case when isnull(check_date,'')<>'' then 'Y' else 'N' end selected
      ,[purchase_type]
      ,[item_key]
      ,[physical_type]
      ,[physical_key]
      ,[product_type_name]
      ,[product_name]
      ,[asset_type_name]
      ,[asset_number]
      ,[organization_name]
      ,[org_key]
      ,[org_full_name]
      ,[userid]
      ,[instock_date]
      ,[check_user]
      ,dbo.FormatDate([check_date]) as [check_date]
      ,check_date as check_date_ori
      ,[memo]
      ,[isaudit]
      ,[audit_user]
      ,[audit_date]
      ,[audit_user_key]
      ,[product_model]
      ,[product_serial]
      ,[product_status]
      ,[ip_address]
      ,[location]
      ,[user_field1]
      ,[user_field2]
      ,[user_field3]
      ,[user_field4]
      ,[user_field5]
      ,[user_field6]
      ,[user_field7]
      ,[user_field8]
      ,[user_field9]
      ,[user_field10] from 
asset_check_detail where asset_check_main_key='{0}';", EscapeSql(asset_check_main_key)));

                // Clearing ReadOnly lets callers change selected in the returned table, such as
                // ticking rows. The Contains check skips this when the result has no such column.
                if (dtResult.Columns.Contains("selected"))
                {
                    dtResult.Columns["selected"].ReadOnly = false;
                }
            }
            catch (Exception exc)
            {
            }

            // Any exception from the query is swallowed, so on failure the caller gets the empty
            // table created at the start.
            return dtResult;
        }

        /// <summary>
        /// Loads one header that is not soft-deleted, treating a null isdelete as 0.
        /// asset_check_differential is the stored total minus the stored checked quantity, e.g. 120
        /// and 95 give 25.
        /// </summary>
        public virtual DataTable GetData(string asset_check_main_key)
        {
            string strSql = string.Empty;
            strSql = string.Format(
@"SELECT [asset_check_main_key]
      ,[asset_check_name]
      ,dbo.FormatDate([asset_check_date]) as [asset_check_date]
      ,[asset_total_quantity]
      ,[asset_check_quantity]
      ,dbo.FormatDate([asset_finish_date]) as [asset_finish_date]
      ,[asset_checked]
      ,[isdelete], asset_total_quantity 
- asset_check_quantity AS asset_check_differential
FROM asset_check_main
where (isnull(isdelete,0) = 0) and asset_check_main_key='{0}' ;", EscapeSql(asset_check_main_key));

            DataTable dtResult = new DataTable();
            try
            {
                dtResult = conn.GetDataTable(strSql);
            }
            catch (Exception exc)
            {
            }

            // Query failures are swallowed here too, leaving the empty table.
            return dtResult;
        }


        /// <summary>
        /// Lists every header that is not soft-deleted. Unlike the keyed overload,
        /// asset_total_quantity counts all detail rows of the header and asset_check_quantity
        /// counts those with isaudit='Y'. asset_check_differential, however, subtracts the stored
        /// columns of asset_check_main, not these counts. asset_finish_date is returned without
        /// dbo.FormatDate.
        /// </summary>
        public virtual DataTable GetData()
        {
            DataTable dtResult = new DataTable();
            try
            {
                dtResult = conn.GetDataTable(
@"SELECT a.[asset_check_main_key]
      ,a.[asset_check_name]
      ,dbo.FormatDate(a.[asset_check_date]) as [asset_check_date]
      ,(select count(*) from asset_check_detail where asset_check_main_key=
a.asset_check_main_key ) as [asset_total_quantity]
      ,(select count(*) from asset_check_detail where asset_check_main_key=
a.asset_check_main_key and isaudit='Y') as [asset_check_quantity]
      ,a.[asset_finish_date]
      ,a.[asset_checked]
      ,a.[isdelete], a.asset_total_quantity 
- a.asset_check_quantity AS asset_check_differential

FROM asset_check_main a
where (isnull(a.isdelete,0) = 0);");
            }
            catch (Exception exc)
            {
            }

            return dtResult;
        }


        /// <summary>
        /// Soft-deletes headers by setting isdelete=1. Each key is escaped and the keys are joined
        /// into an IN list, e.g. keys a and b give in ('a','b'), and an empty list gives in ('').
        /// Detail rows are not touched, and the Result from ExcuteSQLWithResult is returned as is.
        /// </summary>
        public virtual Result Delete(List<string> keys)
        {
            string sql = string.Concat(
string.Format(@"update asset_check_main
set isdelete=1 where asset_check_main_key in ('{0}');", string.Join("','", keys.Select(EscapeSql))));
            return conn.ExcuteSQLWithResult(sql);
        }

        /// <summary>
        /// Builds the asset list a new check can be created from. orgAuth is appended unescaped
        /// after the last join, so it must be empty or a complete SQL tail such as a WHERE clause.
        /// </summary>
        public virtual DataTable GetAssetCheckCreateAssetData(string orgAuth)
        {
            AssetStatus statusCommon = new AssetStatus();
            var caseSql = new StringBuilder();
            // Each status item is used as a code and display text pair and becomes WHEN 'code'
            // THEN N'text'. A status_key not in the list maps to '' through the ELSE. These values
            // are not escaped.
            foreach (string[] item in statusCommon.AssetStatusItems)
            {
                caseSql.AppendFormat(" WHEN '{0}' THEN N'{1}' ", item[0], item[1]);
            }

            StringBuilder strSql = new StringBuilder();
            // The org columns prefer the asset's custodian_orgkey and fall back to the custodian
            // user's org_key when it is null or empty. selected starts as a bit 0 for every row so
            // callers can tick rows.
            strSql.AppendFormat(
@"
SELECT CAST(0 as bit) as selected,assets.equipment_name as product_name, product_type.product_type_name
,status_name = CASE status_key {0} ELSE '' END
,assets.asset_id as assetnumber, 
case when isnull( assets.custodian_orgkey,'')='' then (select fullname from vorg where 
org_key=users.org_key) else (select fullname from vorg where org_key= assets.custodian_orgkey) end as org_name
, users.disaplay_name as owner_name, 
case when isnull( assets.custodian_orgkey,'')='' then users.org_key else assets.custodian_orgkey end as organization_key
, belbetra.computername,assets.asset_id as assetnumber,assets.date_storage as instockdate,
assets.model_type as product_model,assets.ip_address,assets.location
,assets.asset_key as product_serial,assets.status_key as product_status
,assets.user_field1,assets.user_field2,assets.user_field3,assets.user_field4
,assets.user_field5,assets.user_field6,assets.user_field7,assets.user_field8
,assets.user_field9,assets.user_field10
FROM assets LEFT OUTER JOIN users ON assets.custodian_userkey = users.users_key
and (users.isdelete is null or users.isdelete=0)
LEFT OUTER JOIN
product_type ON assets.equipment_type_key = product_type.product_type_key
and(product_type.isdelete is null or product_type.isdelete=0)
LEFT OUTER JOIN
belbetra ON assets.belbetra_serial = belbetra.serial 
and (isnull(belbetra.isdelete,0)=0 and recorddisable='N') {1}", caseSql.ToString(), orgAuth);


            // There is no try/catch here, so unlike the other readers a failing query reaches the
            // caller.
            return conn.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// Normalises a slash-separated date by padding the first part to 4 digits and the others
        /// to 2, e.g. parts 7, 3 and 5 give 0007/03/05. Null, empty or anything not split into
        /// exactly three parts returns an empty string.
        /// </summary>
        private string FormatDate(string inDate)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(inDate))
            {
                string[] dateChunck = inDate.Split('/');
                if (dateChunck.Length == 3)
                {
                    dateChunck[0] = dateChunck[0].PadLeft(4, '0');
                    dateChunck[1] = dateChunck[1].PadLeft(2, '0');
                    dateChunck[2] = dateChunck[2].PadLeft(2, '0');

                    result = string.Join("/", dateChunck);

                }
            }

            return result;
        }

        /// <summary>
        /// Inserts all rows of the typed table in one batch through a prepared, parameterised
        /// statement.
        /// </summary>
        public BelbeTraSystem.Struct.Result insert_asset_check_detail(BelbeTra.BLL.DAO.DataSet1.asset_check_detailDataTable acd)
        {
            BelbeTraSystem.Struct.Result result = new BelbeTraSystem.Struct.Result();
            // Error starts false, so an empty table yields a success result without touching the
            // database.
            result.Error = false;
            List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPar = new List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql>();

            List<List<object>> lstParRows = new List<List<object>>();

            // Each row becomes a list of 37 values whose order must match the column list and
            // placeholders in the INSERT below. Reordering either side would put values into the
            // wrong columns.
            foreach (BelbeTra.BLL.DAO.DataSet1.asset_check_detailRow row in acd)
            {
                List<object> values = new List<object>(new object[] { 
	              row.asset_check_detail_key
                  ,row.asset_check_main_key
                  ,row.purchase_type
                  ,row.item_key
                  ,row.physical_type
                  ,row.physical_key
                  ,row.product_type_name
                  ,row.product_name
                  ,row.asset_type_name
                  ,row.asset_number
                  ,row.organization_name
                  ,row.org_key
                  ,row.org_full_name
                  ,row.userid
                  ,row.instock_date
                  ,row.check_user
                  ,row.check_date
                  ,row.memo
                  ,row.isaudit
                  ,row.audit_user
                  ,row.audit_date
                  ,row.audit_user_key
                  ,row.product_model
                  ,row.product_serial
                  ,row.product_status
                  ,row.ip_address
                  ,row.location
                  ,row.user_field1
                  ,row.user_field2
                  ,row.user_field3
                  ,row.user_field4
                  ,row.user_field5
                  ,row.user_field6
                  ,row.user_field7
                  ,row.user_field8
                  ,row.user_field9
                  ,row.user_field10});
                lstParRows.Add(values);
            }

            // The statement is prepared and run only when there is at least one row.
            if (lstParRows.Count > 0)
            {
                // The VALUES part holds <name, type,> placeholders instead of literals. Each one
                // carries a column name and SQL type with size, in the same order as the value
                // lists.
                string strSql = @"INSERT INTO asset_check_detail
           (asset_check_detail_key
           ,asset_check_main_key
           ,purchase_type
           ,item_key
           ,physical_type
           ,physical_key
           ,product_type_name
           ,product_name
           ,asset_type_name
           ,asset_number
           ,organization_name
           ,org_key
           ,org_full_name
           ,userid
           ,instock_date
           ,check_user
           ,check_date
           ,memo
           ,isaudit
           ,audit_user
           ,audit_date
           ,audit_user_key
           ,product_model
           ,product_serial
           ,product_status
           ,ip_address
           ,location
           ,user_field1
           ,user_field2
           ,user_field3
           ,user_field4
           ,user_field5
           ,user_field6
           ,user_field7
           ,user_field8
           ,user_field9
           ,user_field10)
     VALUES
           (<asset_check_detail_key, nvarchar(50),>
           ,<asset_check_main_key, nvarchar(50),>
           ,<purchase_type, int,>
           ,<item_key, nvarchar(50),>
           ,<physical_type, int,>
           ,<physical_key, nvarchar(50),>
           ,<product_type_name, nvarchar(255),>
           ,<product_name, nvarchar(255),>
           ,<asset_type_name, nvarchar(255),>
           ,<asset_number, nvarchar(255),>
           ,<organization_name, ntext,>
           ,<org_key, nvarchar(50),>
           ,<org_full_name, ntext,>
           ,<userid, nvarchar(255),>
           ,<instock_date, nvarchar(12),>
           ,<check_user, nvarchar(50),>
           ,<check_date, nvarchar(12),>
           ,<memo, ntext,>
           ,<isaudit, nvarchar(1),>
           ,<audit_user, nvarchar(50),>
           ,<audit_date, nvarchar(50),>
           ,<audit_user_key, nvarchar(50),>
           ,<product_model, nvarchar(255),>
           ,<product_serial, nvarchar(255),>
           ,<product_status, nvarchar(255),>
           ,<ip_address, nvarchar(255),>
           ,<location, nvarchar(255),>
           ,<user_field1, nvarchar(255),>
           ,<user_field2, nvarchar(255),>
           ,<user_field3, nvarchar(255),>
           ,<user_field4, nvarchar(255),>
           ,<user_field5, nvarchar(255),>
           ,<user_field6, nvarchar(255),>
           ,<user_field7, nvarchar(255),>
           ,<user_field8, nvarchar(255),>
           ,<user_field9, nvarchar(255),>
           ,<user_field10, nvarchar(255),>)";

                BelbeTraSystem.Data.DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
                BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql psql = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();

                psql.sql = dal.getNewCMD(strSql);
                // The same template text gives both the command and the parameter list, so
                // changing a placeholder changes the parameter definition too.
                psql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(strSql);
                psql.ParametersRows = lstParRows;
                lstPar.Add(psql);

                // The Result from ExecuteNoneQuery replaces the default success result.
                result = dal.ExecuteNoneQuery(lstPar, true, true);
            }
            return result;
        }
    }
}
