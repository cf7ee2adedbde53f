/*
 * Section header above a group of store tiles. It centers itself horizontally, builds its title
 * from category and type, and shows two item counts from the store controller. Setting the type or
 * the category each triggers a refresh, so setting both refreshes twice, and the first refresh
 * uses the old value of the other field.
 */
using Telretor.Application.Entities;
using Telretor.Entities;
using Text = Telretor.Entities.Text;
using UnityEngine;

namespace Telretor.Application
{
    namespace Misc
    {
        public class DisplayStoreSeparator : Entity
        {
            [Header("DisplayStoreSeparator references")]
            public Texts texts;
            protected Item.Category category;
            protected Item.Type type;

            protected override void OnCreate()
            {
                base.OnCreate();
                // Half the design width places the header at the horizontal center.
                SetPositionX(Settings.GetDesignResolutionWidth() / 2f);
            }

            protected override void OnDestroy()
            {
                base.OnDestroy();
            }

            public virtual void OnUpdateData()
            {
                switch (category)
                {
                    case Item.Category.SOCIAL:
                        // The title adds "S" to the type name, e.g. MISSION with BALL reads
                        // "CHALLENGE  BALLS"; a category outside these five leaves the title
                        // unchanged.
                        texts.name.SetText("SOCIAL  " + type.ToString() + "S");
                        break;
                    case Item.Category.CURRENCY:
                        texts.name.SetText("CURRENCY  " + type.ToString() + "S");
                        break;
                    case Item.Category.VIDEO:
                        texts.name.SetText("VIDEO  " + type.ToString() + "S");
                        break;
                    case Item.Category.FLAG:
                        texts.name.SetText("FLAG  " + type.ToString() + "S");
                        break;
                    case Item.Category.MISSION:
                        texts.name.SetText("CHALLENGE  " + type.ToString() + "S");
                        break;
                }
                // Two numbers go to the text: first the count requested with the extra true
                // argument, then the count without it, for the same type and category.
                texts.count.SetData(new int[] { controller.controllers.store.GetItemsCount(type, category, true), controller.controllers.store.GetItemsCount(type, category) });
            }

            public virtual void SetType(Item.Type type)
            {
                this.type = type;
                OnUpdateData();
            }

            public virtual void SetCategory(Item.Category category)
            {
                this.category = category;
                OnUpdateData();
            }

            [System.Serializable]
            public struct Texts
            {
                public Text name;
                public Text count;
            }
        }
    }
}
