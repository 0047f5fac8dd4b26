/*
 * Reads and writes security_controls rows, the per-group add, delete, edit, view and execute
 * settings for each program key. Insert builds one batch of INSERT text from a DataTable and runs
 * it in a single call. Insert_security_controls instead runs one parameterized insert per entity
 * inside the caller's Trans. Both skip any key that isSecurityProgramGroup flags. Delete clears a
 * group's rows while keeping a fixed key set chosen by deny_rule_type and flag.
 */
using System;
using System.Data;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTra.Common;
using BelbeTra.DAL;
using System.Collections.Generic;
using System.Data.SqlClient;
namespace BelbeTra.BLL
{
    public class security_controlsService : BaseService
    {
        public security_controlsService()
        {

        }

        public DataTable GetFunctionsInSecurityGroup(string security_group_key)
        {
            // Returns every column of the group's rows; the key is bound as a parameter.
            SqlCommand cmd = new SqlCommand("select security_controls.* from security_controls where security_group_key=@security_group_key   ");
            cmd.AddParameter("@security_group_key", security_group_key);
            return conn.GetDataTable(cmd);
        }

        public int Insert(DataTable dtFunction, string security_group_key)
        {
            string sql = "";
            // Statements for all rows are appended into one string and executed together. If the
            // table is empty or every row is skipped, the empty string is passed to
            // ExecuteNonQuery.
            foreach (DataRow dr in dtFunction.Rows)
            {
                if (isSecurityProgramGroup(dr["security_program_key"].ToString()) == false)
                {
                    sql += string.Format(@"insert into security_controls 
                                        (security_group_key,security_program_key
                                        ,security_add,security_del,security_edit
                                        ,security_view,security_execute) 
                                        values(N'{0}',N'{1}',N'{2}',N'{3}',N'{4}',N'{5}',N'{6}') ",
                        EscapeSqlValue(security_group_key), dr["security_program_key"].ToString().Replace("'", "''"),
                        EscapeSqlValue(dr["security_add"].ToString()), EscapeSqlValue(dr["security_del"].ToString()),
                        EscapeSqlValue(dr["security_edit"].ToString()), EscapeSqlValue(dr["security_view"].ToString()),
                        EscapeSqlValue(dr["security_execute"].ToString()));

                }
            }


            return conn.ExecuteNonQuery(sql);
        }

        public int Insert_security_controls(List<security_controls> dtFunction, Trans transact)
        {
            string sql = "";
            int rows = 0;
            sql = @"insert into security_controls (security_group_key,security_program_key, security_add,security_del,security_edit,security_view,security_execute) values(@security_group_key,@security_program_key,@security_add,@security_del, @security_edit,@security_view,@security_execute ) ";

            SqlCommand command = null;
            foreach (security_controls row in dtFunction)
            {
                // Keys flagged as program groups get no control row. The affected counts of the
                // individual inserts are summed into rows.
                if (isSecurityProgramGroup(row.SecurityProgramKey) == false)
                {
                    command = new SqlCommand(sql);
                    command.AddParameter("@security_group_key", row.SecurityGroupKey);
                    command.AddParameter("@security_program_key", row.SecurityProgramKey.Replace("'", "''"));
                    command.AddParameter("@security_add", row.SecurityAdd);
                    command.AddParameter("@security_del", row.SecurityDel);
                    command.AddParameter("@security_edit", row.SecurityEdit);
                    command.AddParameter("@security_view", row.SecurityView);
                    command.AddParameter("@security_execute", row.SecurityExecute);
                    rows += conn.ExecuteNonQuery(command, transact);
                }
            }

            return rows;
        }

        public int Delete(string security_group_key, string flag, int deny_rule_type)
        {
            string sql = "";
            string narcissism = "";

            // deny_rule_type 1 keeps one fixed set of keys and any other value keeps a different
            // set. flag "N" also keeps '401'. All other rows of the group are deleted.
            if (deny_rule_type == 1)
            {
                narcissism += " '900','901', '902', '903', '904', '905','906','907','908','909','911', '918'";
            }
            else
            {
                narcissism += " '912','913', '914', '915', '916', '917'";
            }

            if (flag == "N")
            {
                narcissism += " ,'401'";
            }

            sql += string.Format("delete from security_controls where security_group_key=N'{0}' and security_program_key not in (" + narcissism + ") ", EscapeSqlValue(security_group_key));
            return conn.ExecuteNonQuery(sql);
        }

        public bool isSecurityProgramGroup(string program_key)
        {
            bool result = false;
            int program_id = 0;
            try
            {
                // A key that does not parse leaves program_id at 0, which is never flagged.
                program_id = int.Parse(program_key);
            }
            catch { }

            // A key counts as a group when it is above 999 and its digits end in "999": 1999 and
            // 2999 qualify, 999 and 1998 do not.
            if (program_id > 999 && program_id.ToString().EndsWith("999"))
            {
                result = true;
            }
            return result;
        }

        private static string EscapeSqlValue(string value)
        {
            // Null becomes empty and single quotes are doubled so the value fits inside N'...' or
            // '...' literals.
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}
