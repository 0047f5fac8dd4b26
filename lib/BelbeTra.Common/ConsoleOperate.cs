using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BelbeTra.Common
{
    /// <summary>
    /// The keys that the console log (manage_change) writes as change types: the key constants of
    /// manage_changeService. Their names are language strings.
    /// </summary>
    public class ConsoleOperateType
    {
        public class ItemClass
        {
            public string ItemKey { get; set; }
        }

        public List<ItemClass> ConsoleOperateTypeItems
        {
            get { return ConsoleOperate.Keys().Select(k => new ItemClass { ItemKey = k }).ToList(); }
        }
    }

    /// <summary>
    /// The keys that the console log (manage_change) writes as operations, from the same set.
    /// </summary>
    public class ConsoleOperate
    {
        public class ItemClass
        {
            public string ItemKey { get; set; }
        }

        public List<ItemClass> ConsoleOperateItems
        {
            get { return Keys().Select(k => new ItemClass { ItemKey = k }).ToList(); }
        }

        internal static IEnumerable<string> Keys()
        {
            return typeof(BelbeTra.BLL.manage_changeService).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string))
                .Select(p => (string)p.GetValue(null, null))
                .Distinct();
        }
    }
}
