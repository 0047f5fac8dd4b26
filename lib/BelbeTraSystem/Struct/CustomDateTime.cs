namespace BelbeTraSystem.Struct
{
    /// <summary>
    /// A moment as the database keeps it: Date as yyyyMMdd, Time as HHmmss.
    /// </summary>
    public struct CustomDateTime
    {
        public string Date;
        public string Time;
    }
}
