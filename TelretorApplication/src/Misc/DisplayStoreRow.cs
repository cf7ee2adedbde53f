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
                if(mItem.Count > 1)
                {
                    float size = Settings.GetDesignResolutionWidth();
                    float step = size / 4f;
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
                foreach(var i in mItem)
                {
                    i.Destroy(true);
                }
            }

            public void OnUpdateData()
            {
                foreach(var i in mItem)
                {
                    i.OnUpdateData();
                }
            }
        }
    }
}
