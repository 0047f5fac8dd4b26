namespace BelbeTraSystem.Struct
{
    /// <summary>
    /// Outcome of a data call: Error tells whether it failed, Value holds the message or the value.
    /// </summary>
    public struct Result
    {
        public bool Error;
        public string Value;

        /// <summary>
        /// The value as a number, such as the count of rows changed; it is kept in Value.
        /// </summary>
        public int iValue
        {
            get
            {
                int number;
                return int.TryParse(Value, out number) ? number : 0;
            }
            set
            {
                Value = value.ToString();
            }
        }
    }
}
