namespace BelbeTraSystem.Struct
{
    /// <summary>
    /// Outcome of a data call: Error tells whether it failed, Value holds the message or the value.
    /// </summary>
    public struct Result
    {
        public bool Error;
        public string Value;
    }
}
