namespace BelbeTraLibrary.Commons
{
    /// <summary>
    /// The library's name for BelbeTraSystem.Struct.Result; the two convert into each other.
    /// </summary>
    public struct Result
    {
        public bool Error;
        public string Value;

        public static Result ResultCopy(BelbeTraSystem.Struct.Result source)
        {
            return new Result { Error = source.Error, Value = source.Value };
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
