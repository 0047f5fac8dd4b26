namespace BelbeTra.BLL
{
    using BelbeTra.DAL;
    using BelbeTra.Entity;
    using BelbeTraLibrary;
    using BelbeTraLibrary.Commons;
    using BelbeTraLibrary.Enums;
    using BelbeTraLibrary.ExtensionMethods;
    using BelbeTraLibrary.Security;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    public class file_encrypt_pwdService : BaseService
    {
        public file_encrypt_pwdService()
        {
        }

        public List<file_encrypt_pwd> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            var mTableName = "file_encrypt_pwd";
            var mColumnNames = new string[]
            {
                "loginid", "deny_rule_type",
                "main_key", "encrypt_type", "pwd", "create_date",
                "create_time", "writer_key"
            };

            var mDateTimeField = string.Empty;
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
            {
                // SQL Server joins the two text columns with "+". The result is compared as text
                // against yyyyMMddHHmmss strings. A date part of 8 characters followed by a time
                // part of 6 gives 14 characters that sort in time order.
                mDateTimeField = string.Format("({0} + {1})", "create_date", "create_time");
            }
            else if (DBProvider.MariaDB.Equals(ConnectionManager.ProviderName))
            {
                // MariaDB needs CONCAT because "+" there is numeric addition. Only these two
                // providers set the field.
                mDateTimeField = string.Format("(CONCAT({0}, {1}))", "create_date", "create_time");
            }

            // Limits the rows to the organizations bound to mUserKey. The condition is added
            // straight after the WHERE clause below.
            var mBindOrgSqlCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, mTableName, "org_key", sgo);

            // 先找出所有符合條件的資料
            var sBld = string.Empty;            
            sBld += "SELECT";
            sBld += string.Format(" {0}_key, computer_name, org_key, custodian,", mTableName);
            sBld += " CASE";
            sBld += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sBld += " ELSE organization_name";
            sBld += " END AS organization_name,";
            sBld += " CASE";
            sBld += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sBld += " ELSE custodian_org";
            sBld += " END AS custodian_org,";
            sBld += string.Format(" {0}", string.Join(",", mColumnNames));
            sBld += " FROM (";
            sBld += " SELECT";
            sBld += string.Format(" {0}_key, computer_name, org_key, organization_name, custodian, custodian_org,", mTableName);
            sBld += string.Format(" {0}", string.Join(",", mColumnNames));
            sBld += string.Format(" FROM {0}", mTableName);
            // Both bounds use the invariant culture, so the digits stay the same whatever the
            // thread culture is. Rows with encrypt_type '2' are left out here, while the obsolete
            // query keeps them.
            sBld += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}' AND encrypt_type <> '2'", mDateTimeField, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sBld += mBindOrgSqlCondition;
            sBld += ") AS mDT1";
            
            List<file_encrypt_pwd> mLS;
            using (DbCommand mCommand = conn.GetSqlStringCommond(sBld))
            {
                // Paging is done in code, not in SQL. Rows are numbered from 1 in the order the
                // reader returns them, and the query has no ORDER BY.
                DbDataReader mDR = conn.ExecuteReader(mCommand);
                try
                {
                    long mRowNum = 1; //記錄資料行數
                    mLS = new List<file_encrypt_pwd>();
                    Dictionary<string, int> mDict = null;
                    mDict = new Dictionary<string, int>();

                    var mProperties = typeof(file_encrypt_pwd).GetProperties();
                    // Maps each property to its column ordinal once. GetOrdinal throws for a
                    // property with no matching column, and that property is then skipped on every
                    // row.
                    Array.ForEach(mProperties, p =>
                    {
                        try
                        {
                            int mOrdinal = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, mOrdinal);
                        }
                        catch (Exception) { }
                    });
                    while (mDR.Read())
                    {
                        // Rows before starRowNum are read but not kept. For example, start 11 and
                        // end 20 keep rows 11 to 20, which is 10 rows.
                        if (starRowNum <= mRowNum++)
                        {
                            var mData = new file_encrypt_pwd();
                            Array.ForEach(mProperties, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    var mValue = mDR.GetValue(mDict[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, mValue);
                                }
                            });
                            mLS.Add(mData);

                            // mRowNum has already been incremented, so the loop stops right after
                            // the row numbered endRowNum is added.
                            if (mRowNum > endRowNum)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // The command is cancelled before the reader is closed. On an early break,
                    // closing alone would still read through the remaining rows.
                    mCommand.Cancel();
                    mDR.Close();
                }
            }

            Cryptography mCryptography = new Cryptography();

            // 解密
            foreach (var data in mLS)
            {
                // 沒有主機名稱預設登入帳號
                if (string.IsNullOrEmpty(data.computer_name))
                {
                    data.computer_name = data.loginid;
                }
                // 反之
                if (string.IsNullOrEmpty(data.loginid))
                {
                    data.loginid = data.computer_name;
                }
                // Only the rows on the page are decrypted. FilterData later matches keywords
                // against this decrypted text.
                data.pwd = mCryptography.VCtomDecrypt(data.pwd, "YOUR_DECRYPTION_KEY");
            }
            return mLS;
        }

        /// <summary>
        /// With error set to true, any call to this method fails at compile time. ROW_NUMBER does
        /// the paging in SQL here, and the bounds are inclusive.
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<file_encrypt_pwd> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            var mTableName = "file_encrypt_pwd";
            var mColumnNames = new string[]
            {
                "loginid", "deny_rule_type",
                "main_key", "encrypt_type", "pwd", "create_date",
                "create_time", "writer_key"
            };

            var mDateTimeField = string.Empty;
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
            {
                mDateTimeField = string.Format("({0} + {1})", "create_date", "create_time");
            }
            else if (DBProvider.MariaDB.Equals(ConnectionManager.ProviderName))
            {
                mDateTimeField = string.Format("(CONCAT({0}, {1}))", "create_date", "create_time");
            }

            var mBindOrgSqlCondition = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, mTableName, "org_key", sgo);

            // 先找出所有符合條件的資料
            var sBld = string.Empty;
            sBld = "SELECT";
            sBld += string.Format(" {0}_key, computer_name, org_key, custodian,", mTableName);
            sBld += " CASE";
            sBld += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sBld += " ELSE organization_name";
            sBld += " END AS organization_name,";
            sBld += " CASE";
            sBld += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            sBld += " ELSE custodian_org";
            sBld += " END AS custodian_org,";
            sBld += string.Format(" {0}", string.Join(",", mColumnNames));
            sBld += " FROM (";
            sBld += " SELECT";
            sBld += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", mDateTimeField);
            sBld += string.Format(" {0}_key, computer_name, org_key, organization_name, custodian, custodian_org,", mTableName);
            sBld += string.Format(" {0}", string.Join(",", mColumnNames));
            sBld += string.Format(" FROM {0}", mTableName);
            sBld += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mDateTimeField, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            sBld += mBindOrgSqlCondition;
            sBld += ") AS mDT1";
            sBld += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            var vRes = conn.GetDataReader<file_encrypt_pwd>(sBld);

            Cryptography mCryptography = new Cryptography();

            // 解密
            foreach (var data in vRes)
            {
                data.pwd = mCryptography.VCtomDecrypt(data.pwd, "YOUR_DECRYPTION_KEY");
            }
            return vRes;
        }

        public List<file_encrypt_pwd> FilterData(string mKeyWord, List<file_encrypt_pwd> source, List<file_encrypt_pwd> destination)
        {
            // When the keyword is empty, the method returns the source list itself, not a copy.
            List<file_encrypt_pwd> vFilterData = source;

            // Matching ignores case under the invariant culture across name, password,
            // organization, custodian and login fields.
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock(source)
                {
                    vFilterData = source.Where(pv =>
                        pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.pwd.Contains(mKeyWord,StringComparison.InvariantCultureIgnoreCase) ||
                        pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                        pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }
            // The destination's contents are replaced, not appended to. A null destination is left
            // alone.
            if (destination != null)
            {
                lock(destination)
                {
                    destination.Clear();
                    destination.AddRange(vFilterData);
                }
            }

            return vFilterData;
        }
    }
}
