using System;
using System.Collections.Generic;
using BelbeTra.BLL;
using BelbeTra.Entity;

namespace BelbeTra.Example
{
    /// <summary>
    /// Plays the host console: creates the services on the database of App.config, writes a few
    /// rows through them and prints what they read back.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            IssidService ssids = ssidService.create();
            ssids.Insert(new ssid { Serial = Guid.NewGuid(), SSID = "office-wifi", MAC = "00:1a:2b:3c:4d:5e", desc = "Head office" });
            Console.WriteLine("SSIDs:");
            foreach (ssid item in ssids.GetAllList())
            {
                Console.WriteLine("  {0}  {1}  {2}  {3}", item.Serial, item.SSID, item.MAC, item.desc);
            }

            IgatewayService gateways = gatewayService.create();
            gateways.Insert(new List<Igateway> { new gateway { serial = Guid.NewGuid().ToString(), mac = "00:aa:bb:cc:dd:ee", desc = "Main router" } });
            Console.WriteLine("Gateways:");
            foreach (gateway item in gateways.GetAllList())
            {
                Console.WriteLine("  {0}  {1}  {2}", item.serial, item.mac, item.desc);
            }

            Icpu_performanceService cpus = cpu_performanceService.create();
            cpus.Insert(new List<Icpu_performance> { new cpu_performance { serial = Guid.NewGuid(), cpu_processor = "Intel Core i7 8700", weighted = 1.25m } });
            Console.WriteLine("CPU weights:");
            foreach (Icpu_performance item in cpus.GetAllList())
            {
                Console.WriteLine("  {0}  {1}", item.cpu_processor, item.weighted);
            }
        }
    }
}
