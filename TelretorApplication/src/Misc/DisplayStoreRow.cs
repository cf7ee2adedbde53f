/*
 * Holds one row of store tiles, spreads them across the design width when created, and forwards
 * clear and refresh calls to every tile in the list.
 */
using UnityEngine;
using Telretor;
using System.Collections.Generic;
using Telretor.Entities;

namespace Telretor.Application
{
    namespace Misc
    {
        public class DisplayStoreRow : Node
        {
            public List<DisplayStoreElement> mItem;

            protected override void OnCreate ()
            {
                // A row with a single tile keeps that tile's position.
                if(mItem.Count > 1)
                {
                    // Each tile is centered in a quarter of the width: for a width of 1080 the
                    // step is 270, giving x values of 135, 405, 675 and 945.
                    float step = Settings.GetDesignResolutionWidth() / 4f;
                    var i = 0;
                    foreach (var item in mItem)
                    {
                        item.SetPositionX(step * i + step / 2f);
                        ++i;
                    }
                }
            }
            
            public void Clear()
            {
                foreach(var element in mItem)
                {
                    element.Destroy(true);
                }
            }

            public void OnUpdateData()
            {
                foreach(var element in mItem)
                {
                    element.OnUpdateData();
                }
            }
        }
    }
}
