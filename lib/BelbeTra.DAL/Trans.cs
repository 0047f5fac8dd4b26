using System;
using System.Data.Common;

namespace BelbeTra.DAL
{
    /// <summary>
    /// A transaction on its own open connection; ConnectionManager's execute methods run inside it.
    /// </summary>
    public class Trans : IDisposable
    {
        public DbConnection DbConnection { get; private set; }
        public DbTransaction DbTrans { get; private set; }

        public Trans()
        {
            DbConnection = ConnectionManager.CreateConnection();
            DbConnection.Open();
            DbTrans = DbConnection.BeginTransaction();
        }

        public void Commit()
        {
            DbTrans.Commit();
        }

        public void RollBack()
        {
            DbTrans.Rollback();
        }

        public void Dispose()
        {
            DbTrans.Dispose();
            DbConnection.Close();
        }
    }
}
