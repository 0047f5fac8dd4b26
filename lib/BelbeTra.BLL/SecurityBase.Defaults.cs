namespace BelbeTra.BLL
{
    public partial class SecurityBase
    {
        /// <summary>
        /// The organization condition on belbetra.organization_key, the computers' organization.
        /// </summary>
        public static string getBindOrganizationSQLCondition1(string mUserKey, bool mStartWithWhereAnd)
        {
            return getBindOrganizationSQLCondition1(mUserKey, mStartWithWhereAnd, "belbetra");
        }

        /// <summary>
        /// The organization condition on the organization_key column of the table (or alias).
        /// </summary>
        public static string getBindOrganizationSQLCondition1(string mUserKey, bool mStartWithWhereAnd, string mPrefixOrg)
        {
            return getBindOrganizationSQLCondition1(mUserKey, mStartWithWhereAnd, mPrefixOrg, "organization_key");
        }
    }
}
