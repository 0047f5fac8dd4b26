using log4net;
using BelbeTra.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class key_wordService : BaseService
    {
        public key_wordService() : base() { }
        public DataTable GetKeyWord(string keywordGuids)
        {
            SqlCommand command = new SqlCommand();
            var parameterNames = new List<string>();
            var guids = (keywordGuids ?? string.Empty).Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < guids.Length; i++)
            {
                var parameterName = "@autono" + i;
                parameterNames.Add(parameterName);
                command.AddParameter(parameterName, guids[i]);
            }
            command.CommandText = String.Format("select case when autono in ({0})\r\n" +
                "then 'Y' else 'N' end as selected, autono,key_word from key_word " +
                " order by key_word", string.Join(",", parameterNames.ToArray()));
            return conn.GetDataTable(command);
        }

        public DataTable GetKeyWord()
        {
            string sql = "select autono,key_word from key_word order by key_word";
            return conn.GetDataTable(sql);
        }
        public bool IsKeyWordExist(string keyword)
        {
            string sql = "select autono,key_word from key_word where key_word=@key_word";
            SqlCommand command = null;
            command = new SqlCommand(sql);
            command.AddParameter("@key_word", keyword);

            if (conn.GetDataTable(command).Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        public bool IsKeyWordExist(string keyword, string key)
        {
            string sql = "select autono,key_word from key_word where key_word=@key_word and autono!=@autono";
            SqlCommand command = null;
            command = new SqlCommand(sql);
            command.AddParameter("@key_word", keyword);
            command.AddParameter("@autono", key);
            if (conn.GetDataTable(command).Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        public int InsertKey(string keyword)
        {
            string sql = "insert into key_word(autono,key_word) values (@autono,@key_word);";
            SqlCommand command = null;
            command = new SqlCommand(sql);
            command.AddParameter("@key_word", keyword);
            command.AddParameter("@autono", Guid.NewGuid().ToString());
            return conn.ExcuteSQL(command);
        }

        public int Update(string keyword, string key)
        {
            string sql = "update key_word set key_word=@key_word where autono=@autono;";
            SqlCommand command = null;
            command = new SqlCommand(sql);
            command.AddParameter("@key_word", keyword);

            command.AddParameter("@autono", key);
            return conn.ExcuteSQL(command);
        }

        public int delete(List<string> keys)
        {
            SqlCommand command = new SqlCommand();
            var parameterNames = new List<string>();
            for (int i = 0; i < keys.Count; i++)
            {
                var parameterName = "@autono" + i;
                parameterNames.Add(parameterName);
                command.AddParameter(parameterName, keys[i] ?? string.Empty);
            }
            if (parameterNames.Count == 0)
            {
                parameterNames.Add("@autono0");
                command.AddParameter("@autono0", string.Empty);
            }
            command.CommandText = string.Format("delete from key_word where autono in ({0});", string.Join(",", parameterNames.ToArray()));
            return conn.ExcuteSQL(command);
        }
    }

}
