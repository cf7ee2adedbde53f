/*
 * Overlay that, when created for an item, fills its text with one number chosen by category: the
 * price for CURRENCY, the remaining views for VIDEO, and for MISSION either the missions still
 * needed or, once enough are done, the price.
 */
using Telretor.Audio;
using Telretor.Entities;
using Telretor.Application.Entities;
using Text = Telretor.Entities.Text;

namespace Telretor.Application
{
    namespace Misc
    {
        public class DisplayStoreElementState : Entity
        {
            [UnityEngine.HeaderAttribute("DisplayStoreElementState references")]
            public Text text;

            protected override void OnCreate ()
            {
			    base.OnCreate();
            }

            protected override void OnDestroy ()
            {
			    base.OnDestroy();
            }
            
            public virtual void Create(Item item)
            {
                // The entity is created before the text is set; other categories create the
                // overlay without touching its text.
                Create(true);
                switch (item.category)
                {
                    case Item.Category.CURRENCY:
                        text.SetData(new int[]{item.price});
                    break;
                    
                    case Item.Category.VIDEO:
                        text.SetData(new int[]{item.video});
                    break;
                    
                    case Item.Category.MISSION:
                    {
                        if(item.missions > controller.controllers.mission.GetCompleteMissions())
                        {
                            // For example, 5 required with 3 complete shows 2.
                            text.SetData(new int[]{item.missions - controller.controllers.mission.GetCompleteMissions()});
                        }
                        else
                        {
                            text.SetData(new int[]{item.price});
                        }
                    }
                    break;
                }
            }
        }
    }
}
