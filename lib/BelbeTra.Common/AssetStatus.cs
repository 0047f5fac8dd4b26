using System.Collections.Generic;
using BelbeTraLibrary;

namespace BelbeTra.Common
{
    /// <summary>
    /// The built-in statuses of an asset (assets.status_key), each a pair of the key and its name
    /// in the console's language; statuses the users add stand in product_status.
    /// </summary>
    public class AssetStatus
    {
        private static readonly string[] Keys = { "ASSET_STATUS_INUSE", "ASSET_STATUS_IDLE", "ASSET_STATUS_REPAIR", "ASSET_STATUS_SCRAPPED" };

        private readonly Languages lng;

        public AssetStatus()
            : this(Languages.mLng)
        {
        }

        public AssetStatus(Languages mLng)
        {
            lng = mLng ?? Languages.mLng;
        }

        /// <summary>
        /// { status key, name } for each built-in status.
        /// </summary>
        public List<string[]> AssetStatusItems
        {
            get
            {
                List<string[]> items = new List<string[]>();
                foreach (string key in Keys)
                {
                    items.Add(new[] { key, lng.getString(key) });
                }
                return items;
            }
        }
    }
}
