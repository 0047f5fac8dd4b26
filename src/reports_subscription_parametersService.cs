/*
 * Converts report subscription parameters between a name-to-value dictionary and entity lists, and
 * loads stored parameters from the reports_subscription_parameters table. TranParameters builds
 * entities in memory without touching the database. Load reads rows, optionally for one
 * subscription, and on MySQL reads and compares the key columns through BIN_TO_UUID and
 * UUID_TO_BIN.
 */
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Data.Common;

namespace BelbeTra.BLL
{


    public class reports_subscription_parametersService : BaseService
    {
        /// <summary>
        /// Returns a new instance on each call.
        /// </summary>
        public static reports_subscription_parametersService create()
        {
            return new reports_subscription_parametersService();
        }

        /// <summary>
        /// Makes one entity per dictionary entry: the name comes from the key, the value from
        /// ToString and the type from the runtime type name, so an int 5 gives value 5 and type
        /// System.Int32. A null value throws, because ToString is called on it. serial and
        /// subscription_key stay unset.
        /// </summary>
        public List<reports_subscription_parameters> TranParameters(Dictionary<string,object> p)
		{
            List<reports_subscription_parameters> lst = new List<reports_subscription_parameters>();
            foreach (KeyValuePair<string, object> item in p)
            {
                reports_subscription_parameters o = new reports_subscription_parameters();
                o.name = item.Key;
                o.value = item.Value.ToString();
                o.type = item.Value.GetType().ToString();
                lst.Add(o);
            }
            return lst;
        }
        public List<reports_subscription_parameters> Load(string serial) 
		{
			DataAccessLayer dal = this.GetDAL();
			List<reports_subscription_parameters> lst = new List<reports_subscription_parameters>();

			Guid subscriptionKey;
			// Text that is not a GUID is replaced by Guid.Empty, so only a formatted GUID is ever
			// spliced into the filter.
			string key = Guid.TryParse(serial, out subscriptionKey) ? subscriptionKey.ToString() : Guid.Empty.ToString();

			// A null or empty serial adds no condition, so every row of the table is returned;
			// otherwise the filter is on subscription_key, not on serial.
			string sql = string.Format(@"SELECT {0} 
      , {1} 
      , name 
      , value 
      , type 
  FROM  reports_subscription_parameters 
where 1=1 {2}", isMySQL ? "BIN_TO_UUID(serial) as serial" : "serial",
				  isMySQL ? "BIN_TO_UUID(subscription_key) as subscription_key" : "subscription_key"
				, (string.IsNullOrEmpty(serial) ? string.Empty : isMySQL ? $"AND subscription_key=UUID_TO_BIN('{key}')" : $"AND subscription_key='{key}'")
				);

            // MySQL delivers the keys as text, which Guid.Parse turns into Guids; other databases
            // deliver Guid values directly.
            lst = dal.getTable(sql).AsEnumerable().Select(i => new reports_subscription_parameters()
			{
				serial=isMySQL?Guid.Parse(i.Field<string>("serial")): i.Field<Guid>("serial"),
				subscription_key = isMySQL? Guid.Parse(i.Field<string>("subscription_key")): i.Field<Guid>("subscription_key"),
				name = i.Field<string>("name"),
				value = i.Field<string>("value"),
				type = i.Field<string>("type"),
			

			}).ToList();
            return lst;
            }




		}


    } // end of namespace
