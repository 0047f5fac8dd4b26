/*
 * Reads, inserts, updates and deletes firewall_rules rows by building SQL text with string.Format.
 * The serial is handled in a MySQL form (UUID_TO_BIN / BIN_TO_UUID) or a plain quoted text form.
 * Every text field and every key passed to Delete goes through Escape before being spliced into a
 * quoted literal. The single-entity Insert wraps its argument in a list and hands it to the list
 * Insert, which sends all rows in one ExecuteNoneQuery call. Each public method gets its own
 * DataAccessLayer from SQL.getDAL and returns the Result of that call, or a preset non-error
 * Result when there is nothing to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelbeTra.DAL;
using System.Data;
using BelbeTra.Entity;
using BelbeTraSystem.Struct;
using BelbeTraLibrary.Commons;
using BelbeTraSystem.Data;
using Result = BelbeTraSystem.Struct.Result;

namespace BelbeTra.BLL
{
    public class firewall_rulesService:BaseService,Ifirewall_rulesService
    {
        public const string inst_sql = @"INSERT INTO firewall_rules
           (serial
           ,name
           ,[grouping]
           ,protocol
           ,local_ports
           ,remote_ports
           ,local_addresses
           ,remote_addresses
           ,direction
           ,action
           ,profile_domain
           ,profile_private
           ,profile_public
           ,interface_types
           ,is_template) values('{0}',N'{1}',N'{2}',N'{3}',N'{4}',N'{5}',N'{6}',N'{7}',N'{8}',N'{9}',N'{10}',N'{11}',N'{12}',N'{13}',N'{14}');";

        public static firewall_rulesService create()
        {
            return new firewall_rulesService();
        }

        /// <summary>
        /// 转义SQL字串值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string Escape(string value)
        {
            // A null input stays null, and string.Format renders a null argument as empty text, so
            // a null field is written as N'' rather than as SQL NULL.
            if (value == null) return null;
            // Doubling single quotes keeps the value inside its quoted literal, e.g. O'Brien
            // becomes O''Brien.
            string escaped = value.Replace("'", "''");
            // On MySQL backslashes are also doubled, since its string literals treat backslash as
            // an escape character, e.g. a\b becomes a\\b; other providers get only the quote
            // doubling.
            return isMySQL ? escaped.Replace("\\", "\\\\") : escaped;
        }

        /// <summary>
        /// 取得阻挡设定档
        /// </summary>
        /// <returns></returns>
        public List<Ifirewall_rules> GetAllList()
        {
            DataAccessLayer dal = SQL.getDAL();
            List<Ifirewall_rules> result = new List<Ifirewall_rules>();
            // The MySQL test here is made on dal.ProviderName itself; on MySQL the binary serial
            // is turned into UUID text and aliased back to serial, so Guid.Parse below reads the
            // same column name on every provider.
            string sql = string.Format( @"SELECT {0}
      ,name
      ,[grouping]
      ,protocol
      ,local_ports
      ,remote_ports
      ,local_addresses
      ,remote_addresses
      ,direction
      ,action
      ,profile_domain
      ,profile_private
      ,profile_public
      ,interface_types
      ,is_template
  FROM firewall_rules", dal.ProviderName.Equals("MySql.Data.MySqlClient")?"BIN_TO_UUID(serial) AS serial":"serial");
            // Null columns map to defaults instead of null: text columns become empty, direction
            // becomes In, action becomes Allow, the profile flags and is_template become N, and
            // interface_types becomes ALL. The profile value joins the names of flags equal to Y
            // with single spaces, so domain=Y, private=N, public=Y yields "domain  public", with
            // two spaces where the empty private slot sits.
            return dal.getTable(sql).AsEnumerable().Select(i => new firewall_rules{
                 serial = Guid.Parse(i["serial"].ToString()),
                 name = i.IsNull("name") ? string.Empty : i.Field<string>("name")
                 ,grouping = i.IsNull("grouping") ? string.Empty : i.Field<string>("grouping")
                 ,protocol = i.IsNull("protocol") ? string.Empty : i.Field<string>("protocol")
                 ,local_ports = i.IsNull("local_ports") ? string.Empty : i.Field<string>("local_ports")
                 ,remote_ports = i.IsNull("remote_ports") ? string.Empty : i.Field<string>("remote_ports")
                 ,local_addresses = i.IsNull("local_addresses") ? string.Empty : i.Field<string>("local_addresses")
                 ,remote_addresses = i.IsNull("remote_addresses") ? string.Empty : i.Field<string>("remote_addresses")
                 ,direction = i.IsNull("direction") ? "In" : i.Field<string>("direction")
                 ,action = i.IsNull("action") ? "Allow" : i.Field<string>("action")
                 ,profile_domain = i.IsNull("profile_domain") ? "N" : i.Field<string>("profile_domain")
                 ,profile_private = i.IsNull("profile_private") ? "N" : i.Field<string>("profile_private")
                 ,profile_public = i.IsNull("profile_public") ? "N" : i.Field<string>("profile_public")
                ,profile = string.Format("{0} {1} {2}", "Y".Equals(i.Field<string>("profile_domain"))?"domain":string.Empty, "Y".Equals(i.Field<string>("profile_private")) ? "private" : string.Empty, "Y".Equals(i.Field<string>("profile_public")) ? "public" : string.Empty)
                 ,interface_types = i.IsNull("interface_types") ? "ALL" : i.Field<string>("interface_types")
                 ,is_template = i.IsNull("is_template") ? "N" : i.Field<string>("is_template")}).ToList<Ifirewall_rules>();
        }

        /// <summary>
        /// 新增资料
        /// </summary>
        /// <param name="ent"></param>
        /// <returns></returns>
        public Result Insert(Ifirewall_rules ent)
        {
            DataAccessLayer dal = SQL.getDAL();
            BelbeTraLibrary.Commons.Result result = new BelbeTraLibrary.Commons.Result();
            result.Error = false;
            result.Value = string.Empty;
            // The entity is wrapped in a one-element list so both overloads share the same SQL
            // building and escaping, and the list overload's Result is returned.
            List<Ifirewall_rules> lst = new List<Ifirewall_rules>();
            lst.Add(ent);
            return Insert(lst);
        }

        public Result Insert(List<Ifirewall_rules> lst)
        {
            DataAccessLayer dal = SQL.getDAL();
            // The serial slot {0} is unquoted so the caller supplies the literal:
            // UUID_TO_BIN('guid') on MySQL and N'guid' elsewhere. The other fourteen slots are
            // N-prefixed Unicode literals in column order.
            string inst_sql = @"INSERT INTO firewall_rules
           (serial
           ,name
           ,[grouping]
           , protocol 
           , local_ports 
           , remote_ports 
           , local_addresses 
           , remote_addresses 
           , direction 
           , action 
           , profile_domain 
           , profile_private 
           , profile_public 
           , interface_types 
           , is_template )
     VALUES
           ({0}
           ,N'{1}'
           ,N'{2}'
           ,N'{3}'
           ,N'{4}'
           ,N'{5}'
           ,N'{6}'
           ,N'{7}'
           ,N'{8}'
           ,N'{9}'
           ,N'{10}'
           ,N'{11}'
           ,N'{12}'
           ,N'{13}'
           ,N'{14}')";
            Result retVal = new Result();
            retVal.Error = false;
            retVal.Value = string.Empty;
            StringBuilder sbSQL = new StringBuilder();
            // Every row is appended to one SQL string, so a two-item list sends two INSERT
            // statements in a single database call.
            foreach (var item in lst)
            {
                // The argument order must match the column list: serial, name, grouping, protocol,
                // ports, addresses, direction, action, the three profile flags, interface_types
                // and is_template.
                sbSQL.AppendFormat(inst_sql,isMySQL?string.Format("UUID_TO_BIN('{0}')", item.serial):string.Format("N'{0}'",item.serial.ToString()), Escape(item.name), Escape(item.grouping), Escape(item.protocol), Escape(item.local_ports), Escape(item.remote_ports), Escape(item.local_addresses), Escape(item.remote_addresses), Escape(item.direction), Escape(item.action), Escape(item.profile_domain), Escape(item.profile_private), Escape(item.profile_public), Escape(item.interface_types), Escape(item.is_template));
            }
            // An empty list builds no SQL, so no database call is made and the preset Result with
            // Error false is returned.
            if (sbSQL.Length > 0)
            {
                retVal = dal.ExecuteNoneQuery(sbSQL.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// 更新资料
        /// </summary>
        /// <param name="ent"></param>
        /// <returns></returns>
        public Result Update(Ifirewall_rules ent)
        {
            DataAccessLayer dal = SQL.getDAL();
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            // Serial fills slot 0 but is used only in the WHERE clause, with the same literal rule
            // as Insert. The fourteen other fields overwrite every column, so the caller must pass
            // the full entity and not just the changed fields.
            string sql = string.Format(@"UPDATE firewall_rules
   SET  name  = N'{1}'
      , [grouping]  = N'{2}'
      , protocol  = N'{3}'
      , local_ports  = N'{4}'
      , remote_ports  = N'{5}'
      , local_addresses  = N'{6}'
      , remote_addresses  = N'{7}'
      , direction  = N'{8}'
      , action  = N'{9}'
      , profile_domain  = N'{10}'
      , profile_private  = N'{11}'
      , profile_public  = N'{12}'
      , interface_types  = N'{13}'
      , is_template  = N'{14}'
 WHERE serial={0}",isMySQL?string.Format("UUID_TO_BIN('{0}')",ent.serial):string.Format("N'{0}'",ent.serial.ToString()), Escape(ent.name), Escape(ent.grouping), Escape(ent.protocol), Escape(ent.local_ports), Escape(ent.remote_ports), Escape(ent.local_addresses), Escape(ent.remote_addresses), Escape(ent.direction), Escape(ent.action), Escape(ent.profile_domain), Escape(ent.profile_private), Escape(ent.profile_public), Escape(ent.interface_types), Escape(ent.is_template));
           
            result = dal.ExecuteNoneQuery(sql);
            return result;
        }

        /// <summary>
        /// 刪除阻挡设定档
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        
        public Result Delete(List<string> serial)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            // An empty list returns success before any database access, so no empty IN () list is
            // ever built.
            if (serial.Count == 0) return result;
            DataAccessLayer dal = SQL.getDAL();
            string sql = string.Empty;
            if (isMySQL)
            {
                // The separator wraps every key after the first, and the outer format adds the
                // first opening and the last closing parts, so [a, b] becomes
                // UUID_TO_BIN('a'),UUID_TO_BIN('b').
                sql = string.Format("delete from firewall_rules where serial in (UUID_TO_BIN('{0}'));", string.Join("'),UUID_TO_BIN('", serial.Select(s => Escape(s))));
            }
            else
            {
                // Other providers compare the keys as quoted text, so [a, b] becomes 'a','b'.
                sql = string.Format("delete from firewall_rules where serial in ('{0}');", string.Join("','", serial.Select(s => Escape(s))));
            }

            result = dal.ExecuteNoneQuery( sql);
            return result;
        
        }
    }

     
    
}
