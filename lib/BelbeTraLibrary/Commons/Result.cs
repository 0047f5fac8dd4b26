namespace BelbeTraLibrary.Commons
{
    /// <summary>
    /// The library's name for BelbeTraSystem.Struct.Result; the two convert into each other.
    /// </summary>
    public struct Result
    {
        public bool Error;
        public string Value;
        /// <summary>
        /// A number the call computed, such as the count of rows changed.
        /// </summary>
        public int iValue;
        /// <summary>
        /// An object the call computed.
        /// </summary>
        public object obj;

        public static Result ResultCopy(BelbeTraSystem.Struct.Result source)
        {
            return new Result { Error = source.Error, Value = source.Value, iValue = source.iValue };
        }

        public static implicit operator Result(BelbeTraSystem.Struct.Result source)
        {
            return ResultCopy(source);
        }

        public static implicit operator BelbeTraSystem.Struct.Result(Result source)
        {
            return new BelbeTraSystem.Struct.Result { Error = source.Error, Value = source.Value };
        }
    }
}
