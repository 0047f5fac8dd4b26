using System;

namespace BelbeTra.Entity
{
    public interface Icpu_performance
    {
        Guid serial { get; set; }
        string cpu_processor { get; set; }
        decimal? weighted { get; set; }
        int status { get; set; }
        string from_belbetra { get; set; }
    }

    /// <summary>
    /// The weight of one CPU model (cpu_performance table).
    /// </summary>
    public class cpu_performance : Icpu_performance
    {
        public Guid serial { get; set; }
        public string cpu_processor { get; set; }
        public decimal? weighted { get; set; }
        public int status { get; set; }
        public string from_belbetra { get; set; }
    }
}
