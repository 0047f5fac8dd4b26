namespace BelbeTraSystem.Utility
{
    public static class Functions
    {
        /// <summary>
        /// The text made safe to stand inside a quoted SQL literal, as the gateways' Utility makes it.
        /// </summary>
        public static string ReplaceInputedString(string inputedString)
        {
            return new BelbeTra.BLL.DAO.Utility().ReplaceInputedString(inputedString);
        }
    }
}
