namespace BelbeTra.BLL
{
    /// <summary>
    /// BelbeTraSystem.Data.SQL under the name some services give it (BelbeTra.BLL.SQL).
    /// </summary>
    public static class SQL
    {
        public static BelbeTraSystem.Data.DataAccessLayer getDAL()
        {
            return BelbeTraSystem.Data.SQL.getDAL();
        }
    }
}
