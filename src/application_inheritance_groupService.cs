/*
 * Keeps application inheritance groups in the application_inheritance_group table and their
 * application links in application_inheritance_detail, working on both MySQL and SQL Server. Reads
 * map each row into an application_inheritance_group1. Where a query compares keys as text, MySQL
 * wraps the binary column in BIN_TO_UUID or the literal in UUID_TO_BIN. Insert and Update fill a
 * list of prepared statements, one per table, each carrying one parameter row per record, and pass
 * the whole list to a single ExecuteNoneQuery call. Detail rows point at their group through
 * group_key, so both Delete overloads remove a group row together with its detail rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BelbeTraSystem.Data;
using BelbeTra.Entity.PolicyEntities;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;

using System.Linq;
using System.Text;

namespace BelbeTra.BLL
{
    public class application_inheritance_groupService : BaseService
    {
        #region Sql
        /// <summary>
        /// Insert passes this text to getNewCMD and getParameterInfoFromSQLCmd, and its parameter
        /// row lists values in the same order as these placeholders: serial, name, description,
        /// parent_key.
        /// </summary>
        private const string insert_group_sql = @"INSERT INTO application_inheritance_group
           (serial
           ,name
           ,description
           ,parent_key)
     VALUES
           (<serial, uniqueidentifier,>
           ,<name, nvarchar(255),>
           ,<description, ntext,>
           ,<parent_key, uniqueidentifier,>);";
        /// <summary>
        /// Shared by Insert and Update; each parameter row holds a new detail serial, the owning
        /// group's serial and one application key, in placeholder order.
        /// </summary>
        private const string insert_detail_sql = @"INSERT INTO application_inheritance_detail
           (serial
           ,group_key
           ,app_key)
     VALUES
           (<serial, uniqueidentifier,>
           ,<group_key, uniqueidentifier,>
           ,<app_key, uniqueidentifier,>)";
        /// <summary>
        /// serial is the last placeholder, so Update's parameter row puts dp.serial after name,
        /// description and parent_key.
        /// </summary>
        private const string update_sql = @"UPDATE application_inheritance_group
   SET name = <name, nvarchar(255),>
      ,description = <description, ntext,>
      ,parent_key = <parent_key, uniqueidentifier,>
 WHERE serial = <serial, uniqueidentifier,>";

        #endregion

        public static application_inheritance_groupService create()
        {
            return new application_inheritance_groupService();
        }

        public List<application_inheritance_group1> GetAllList()
        {
            DataAccessLayer da = SQL.getDAL();
            string sql = string.Format(@"SELECT serial
      ,name
      ,description
      ,parent_key
  FROM application_inheritance_group
;");
            // The keys come back as Guid on both servers. A null parent_key becomes Guid.Empty,
            // and a null name or description becomes an empty string.
            return da.getTable(sql).AsEnumerable().Select(i => { var tmp = new application_inheritance_group1(); tmp.serial = da.isMySQL ? i.Field<Guid>(@"serial") : (Guid)i.Field<Guid>(@"serial"); tmp.name = !(i.IsNull(@"name")) ? (string)i.Field<string>(@"name") : string.Empty; tmp.description = !(i.IsNull(@"description")) ? (string)i.Field<string>(@"description") : string.Empty; tmp.parent_key = !(i.IsNull(@"parent_key")) ? (da.isMySQL ? i.Field<Guid>(@"parent_key") : (Guid)i.Field<Guid>(@"parent_key")) : Guid.Empty; return tmp; }).ToList();
        }

        public List<application_inheritance_group1> GetAllList(List<string> lstGrpKeys)
        {
            DataAccessLayer da = SQL.getDAL();
            // serial goes through BIN_TO_UUID on MySQL so the IN comparison is against UUID text;
            // SQL Server compares serial directly with the text literals.
            string strCol = da.isMySQL ? @"BIN_TO_UUID(serial)" : @"serial";
            // Each key has its single quotes doubled, a null key becomes an empty string, and the
            // keys are joined with ',' inside one pair of quotes, so keys a and b give in
            // ('a','b'). lstGrpKeys itself must not be null.
            string sql = string.Format(@"SELECT serial
      ,name
      ,description
      ,parent_key
  FROM application_inheritance_group
WHERE {0} in ('{1}')
;",strCol, string.Join(@"','", lstGrpKeys.Select(k => (k ?? string.Empty).Replace("'", "''"))));
            return da.getTable(sql).AsEnumerable().Select(i => { var tmp = new application_inheritance_group1(); tmp.serial = da.isMySQL ? i.Field<Guid>(@"serial") : (Guid)i.Field<Guid>(@"serial"); tmp.name = !(i.IsNull(@"name")) ? (string)i.Field<string>(@"name") : string.Empty; tmp.description = !(i.IsNull(@"description")) ? (string)i.Field<string>(@"description") : string.Empty; tmp.parent_key = !(i.IsNull(@"parent_key")) ? (da.isMySQL ? i.Field<Guid>(@"parent_key") : (Guid)i.Field<Guid>(@"parent_key")) : Guid.Empty; return tmp; }).ToList();
        }

        /// <summary>
        /// dp.serial is the key of the new group and the group_key of every detail row, so it must
        /// be set before the call; dp.lstApp must not be null.
        /// </summary>
        public BelbeTraSystem.Struct.Result Insert(application_inheritance_group1 dp)
        {
            BelbeTraSystem.Struct.Result ret = new BelbeTraSystem.Struct.Result();
            ret.Error = false;
            ret.Value = string.Empty;
            DataAccessLayer da = SQL.getDAL();
            #region Insert Table group
            DataAccessLayer.ParameterPrepareSql mParama1 = new DataAccessLayer.ParameterPrepareSql();
            mParama1.sql = da.getNewCMD(insert_group_sql);
            mParama1.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(insert_group_sql, true);
            mParama1.ParametersRows = new List<System.Collections.Generic.List<object>>();
            mParama1.ParametersRows.Add(new List<object>()
            {
                
                 dp.serial
                 ,dp.name
                 ,dp.description
                 ,dp.parent_key
            });
            #endregion

            List<DataAccessLayer.ParameterPrepareSql> lstParams = new List<DataAccessLayer.ParameterPrepareSql>();
            lstParams.Add(mParama1);

            #region Insert Table detail
            DataAccessLayer.ParameterPrepareSql mParama2 = new DataAccessLayer.ParameterPrepareSql();
            mParama2.sql = da.getNewCMD(insert_detail_sql);
            mParama2.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(insert_detail_sql, true);
            mParama2.ParametersRows = new List<System.Collections.Generic.List<object>>();
            // Each application_key must be a GUID string, since Guid.Parse throws otherwise; every
            // detail row gets its own serial from Guid.NewGuid.
            foreach (application1 app in dp.lstApp)
            {
                mParama2.ParametersRows.Add(new List<object>()
                {
                    
                     System.Guid.NewGuid()
                     ,dp.serial
                     ,Guid.Parse(app.application_key)
                });
            }

            // An empty lstApp leaves this statement without rows, so it is skipped and only the
            // group row is inserted.
            if (mParama2.ParametersRows.Count > 0)
            {
                lstParams.Add(mParama2);
            }
            #endregion

            ret = da.ExecuteNoneQuery(lstParams, spaceLine: true);

            return ret;
        }

        public BelbeTraSystem.Struct.Result Update(application_inheritance_group1 dp)
        {
            BelbeTraSystem.Struct.Result ret = new BelbeTraSystem.Struct.Result();
            ret.Error = false;
            ret.Value = string.Empty;
            DataAccessLayer da = SQL.getDAL();

            #region Update Table group
            DataAccessLayer.ParameterPrepareSql mParama1 = new DataAccessLayer.ParameterPrepareSql();
            mParama1.sql = da.getNewCMD(update_sql);
            mParama1.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(update_sql, true);
            mParama1.ParametersRows = new List<System.Collections.Generic.List<object>>();
            // Update sets this flag to false, while Insert leaves it at its default, so
            // dp.parent_key reaches the data layer under different settings in the two methods.
            mParama1.bEmptyGuidParameter2DBNull = false;
            mParama1.ParametersRows.Add(new List<object>()
            {
                dp.name
                 ,dp.description
                 ,dp.parent_key
                 ,dp.serial
            });
            #endregion

            List<DataAccessLayer.ParameterPrepareSql> lstParams = new List<DataAccessLayer.ParameterPrepareSql>();
            lstParams.Add(mParama1);

            #region Update Table detail
            // Detail rows are replaced only when lstApp has entries: every row for dp.serial is
            // deleted, then rewritten from lstApp, with the delete queued before the insert. A
            // null or empty lstApp keeps the existing detail rows.
            if (dp.lstApp != null && dp.lstApp.Count > 0)
            {
                DataAccessLayer.ParameterPrepareSql mParama2 = new DataAccessLayer.ParameterPrepareSql();
                mParama2.sql = "delete from application_inheritance_detail where group_key=@group_key;";
                mParama2.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>(1)
                {
                    new List<System.Data.Common.DbParameter>(1)
                    {
                        // This statement uses a hand-written @group_key, so it takes one
                        // ready-made parameter set through ParametersWithAll instead of a
                        // placeholder template.
                        da.CreateParameter("group_key", System.Data.DbType.Guid, 16, dp.serial, true)
                    }
                };
                lstParams.Add(mParama2);

                DataAccessLayer.ParameterPrepareSql mParama3 = new DataAccessLayer.ParameterPrepareSql();
                mParama3.sql = da.getNewCMD(insert_detail_sql);
                mParama3.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(insert_detail_sql, true);
                mParama3.ParametersRows = new List<System.Collections.Generic.List<object>>();
                foreach (application1 app in dp.lstApp)
                {
                    mParama3.ParametersRows.Add(new List<object>()
                    {
                         System.Guid.NewGuid()
                         ,dp.serial
                         ,Guid.Parse(app.application_key)
                    });
                }
                lstParams.Add(mParama3);
            }
            #endregion

            ret = da.ExecuteNoneQuery(lstParams, spaceLine: true);

            return ret;
        }

        /// <summary>
        /// An empty list sends no SQL and returns ret with Error false and an empty Value.
        /// </summary>
        public BelbeTraSystem.Struct.Result Delete(List<Guid> LstSerials)
        {
            BelbeTraSystem.Struct.Result ret = new BelbeTraSystem.Struct.Result();
            ret.Error = false;
            ret.Value = string.Empty;
            DataAccessLayer da = SQL.getDAL();

            List<string> strGuids = LstSerials.Select(i => { var val = i; return val.ToString(); }).ToList();
            if (strGuids.Count > 0)
            {
                StringBuilder strInSql = new StringBuilder();
                // For GUIDs a and b, the IN list is 'a','b' on SQL Server and
                // UUID_TO_BIN('a'),UUID_TO_BIN('b') on MySQL, and the same list serves both DELETE
                // statements.
                string serialIn = string.Format(@"'{0}'", string.Join(@"','", strGuids));
                if (da.isMySQL)
                {
                    serialIn = string.Format(@"UUID_TO_BIN('{0}')", string.Join(@"'),UUID_TO_BIN('", strGuids));
                }
                // Groups whose parent_key names a deleted group are not touched here.
                strInSql.AppendFormat(@"DELETE FROM application_inheritance_group WHERE serial IN ({0});",serialIn);
                strInSql.AppendFormat(@"DELETE FROM application_inheritance_detail WHERE group_key IN ({0});", serialIn);

                ret = da.ExecuteNoneQuery(strInSql.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Moves every group in LstChild under NewGid, then removes OldGid and its detail rows.
        /// LstChild must not be null; when it is empty, only the delete is queued.
        /// </summary>
        public BelbeTraSystem.Struct.Result Delete(Guid OldGid, Guid NewGid, List<Guid> LstChild)
        {
            BelbeTraSystem.Struct.Result ret = new BelbeTraSystem.Struct.Result();
            ret.Error = false;
            ret.Value = string.Empty;
            DataAccessLayer da = SQL.getDAL();

            string strChildUpdateSql = string.Format(@"UPDATE application_inheritance_group SET parent_key=@parent_key WHERE serial=@serial;");
            List<DataAccessLayer.ParameterPrepareSql> lstSql = new List<DataAccessLayer.ParameterPrepareSql>();

            if (LstChild.Count > 0)
            {
                DataAccessLayer.ParameterPrepareSql mParam1 = new DataAccessLayer.ParameterPrepareSql();
                mParam1.sql = strChildUpdateSql;
                // These parameters are created without values; each parameter row supplies
                // parent_key, then serial.
                mParam1.ParametersWithTypeAndSize = new List<System.Data.Common.DbParameter>(2) {
                    da.CreateParameter("parent_key", System.Data.DbType.Guid, 16, null, true)
                    , da.CreateParameter("serial", System.Data.DbType.Guid, 16, null, true)
                };
                mParam1.ParametersRows = new List<List<object>>();
                // Two children c1 and c2 give the rows (NewGid, c1) and (NewGid, c2), one UPDATE
                // each.
                foreach (Guid guid in LstChild)
                {
                    mParam1.ParametersRows.Add(new List<object>() { NewGid, guid });
                }

                lstSql.Add(mParam1);
            }

            DataAccessLayer.ParameterPrepareSql mParam2 = new DataAccessLayer.ParameterPrepareSql();
            // Both statements use @OldSerial, so one parameter with one row covers them.
            mParam2.sql = @"DELETE FROM application_inheritance_group WHERE serial =@OldSerial;
DELETE FROM application_inheritance_detail WHERE group_key =@OldSerial;";
            mParam2.ParametersWithTypeAndSize = new List<System.Data.Common.DbParameter>(1) {
                    da.CreateParameter("OldSerial", System.Data.DbType.Guid, 16, null, true)
                };
            mParam2.ParametersRows = new List<List<object>>();
            mParam2.ParametersRows.Add(new List<object>()
            {
                OldGid
            });
            lstSql.Add(mParam2);

            ret = da.ExecuteNoneQuery(lstSql, true);

            return ret;
        }
    }
}
