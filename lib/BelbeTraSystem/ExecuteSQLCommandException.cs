namespace BelbeTraSystem
{
    /// <summary>
    /// A failed SQL command of a table gateway.
    /// </summary>
    public class ExecuteSQLCommandException : BaseException
    {
        public ExecuteSQLCommandException(string message) : base(message)
        {
        }
    }
}
