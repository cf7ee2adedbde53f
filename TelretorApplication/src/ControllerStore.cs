/*
 * Builds the store catalog and answers queries over it. LoadData deserializes the local
 * "structure.store" entry, then replaces its song items with ones built from the song
 * configuration. That configuration comes from the remote parameter or, when the parameter is null
 * or empty, from "structure.songs". It then resets every item and reports how many songs are
 * unlocked. The other methods walk the three-level array from GetTypes (group, then category
 * array, then item) to find items, count them or pick an index by type, category, state and
 * action. GetTypes returns null until LoadData has run, and only some counters check for that, so
 * LoadData must come first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Telretor.Platform;

namespace Telretor.Application
{
    [Beebyte.Obfuscator.Skip]
    public class ControllerStore : Entity
    {
        /// <summary>
        /// Holds every purchasable item, grouped as balls, plates and songs. It is assigned only by
        /// LoadData.
        /// </summary>
        protected Structure structure;
        public bool unlockAll = true;


        protected override void OnStart ()
        {
            base.OnStart();
        }
        public void LoadData()
        {
            structure = Json.Get<Structure>("structure.store");

            string songconfigremote = Firebase.Parameters.GetString(Settings.GetSongConfig());
            SongList songconfig = null;
            if (songconfigremote != null && songconfigremote.Length > 0)
            {
                songconfig = controller.controllers.songs.LoadSongFromText(songconfigremote);
            }
            else
            {
                songconfig = Json.Get<SongList>("structure.songs");
            }

            int index_remote = Firebase.Parameters.GetInt("swap_song_index", 0);
            List<Item> items = new List<Item>();
            // The position counter: the first song gets index 0, matching its position in
            // ControllerSongs.leves before any swap.
            int i = 0;

            // Create list of songs
            foreach(SongInfo song in songconfig.data)
            {
                Item item = new Item();
                // With post-increment, the first song receives index 0 and i becomes 1, which is
                // what the check below relies on.
                item.index = i++;

                item.type = Item.Type.SONG;
                // Every song uses Value as its price. For "VIDEO" songs the same number is also
                // stored as the video count.
                item.price = song.Value;
                item.category = Item.Category.NONE;
                item.name = song.Name;

                // Any other UnlockType, such as "DEFAULT", keeps category NONE, so the song is not
                // marked LOCKED.
                if (song.UnlockType == "CURRENCY")
                {
                    item.category = Item.Category.CURRENCY;
                }
                else if (song.UnlockType == "VIDEO")
                {
                    item.category = Item.Category.VIDEO;
                    item.video = song.Value;
                }

                // Items left with category NONE keep whatever state a new Item has.
                if (item.category != Item.Category.NONE)
                {
                    item.state = Item.State.LOCKED;
                }
                // Here i is 1 only for the first song. That song is SELECTED even if its unlock
                // type had just made it LOCKED.
                if (i == 1)
                {
                    item.state = Item.State.SELECTED;
                }

                items.Add(item);
            }
            // Replaces the song items from the store JSON, so every song sits in the songs
            // currency array whatever its category field says.
            structure.songs.currency = items.ToArray();
            // Runs after the replacement so that the newly built song items are reset as well.
            ResetData();

            // Passing true counts song items whose state is NORMAL or SELECTED, meaning the songs
            // already available.
            TrackCounter.UpdateCounter(Platform.CountType.CATEGORY_SONGS, GetItemsCount(Item.Type.SONG, true));
        }

        public void ResetData()
        {
            foreach(Item[][] types in GetTypes())
            {
                // Null category arrays are skipped here, unlike in the other walks, which iterate
                // each array directly.
                foreach(Item[] items in types)
                {
                    if (items != null)
                    {
                        foreach(Item item in items)
                        {
                            item.Reset();
                        }
                    }
                }
            }

        }
        public virtual Item[][][] GetTypes ()
        {
            // Returns null before LoadData, and the foreach loops below would then throw, except
            // where a method checks first.
            if (structure != null)
            {
                return structure.GetTypes();
            } else
            {
                return null;
            }
        }
        /// <summary>
        /// Searches balls, then plates, then songs, and returns the first item with a matching type
        /// and index, or null if none matches.
        /// </summary>
        public virtual Item GetItemByIndex (Item.Type type, int index)
        {
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == type && item.index == index)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Counts items that are locked with an UNLOCK action, can be bought now and are CURRENCY
        /// or MISSION items. Type ALL matches every item. With currency set, an item counts only if
        /// the balance covers its price. For example, a balance of 50 counts a price of 50 but not
        /// 60. Other categories are never counted.
        /// </summary>
        public virtual int GetCurrencyItemsCount (Item.Type type, bool currency = false)
        {
            int count = 0;
            if (GetTypes() == null) return 0;

            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (type == Item.Type.ALL || item.type == type)
                        {
                            switch(item.action)
                            {
                                case Item.Action.UNLOCK:
                                    switch(item.state)
                                    {
                                        case Item.State.LOCKED:
                                            switch(item.category)
                                            {
                                                case Item.Category.CURRENCY:
                                                    if (currency)
                                                    {
                                                        if (controller.counter.values.currency >= item.price)
                                                        {
                                                            count++;
                                                        }
                                                    } else
                                                    {
                                                        count++;
                                                    }
                                                    break;
                                                case Item.Category.MISSION:
                                                    // A mission item qualifies only once its mission
                                                    // number is at most the current mission index minus
                                                    // 1. With a current index of 3, items needing
                                                    // missions 0 to 2 qualify.
                                                    if (item.missions <= controller.controllers.mission.GetCurrentMissionIndex() - 1)
                                                    {
                                                        if (currency)
                                                        {
                                                            if (controller.counter.values.currency >= item.price)
                                                            {
                                                                count++;
                                                            }
                                                        } else
                                                        {
                                                            count++;
                                                        }
                                                    }
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            return count;
        }
        /// <summary>
        /// Counts every item in every category with no filter.
        /// </summary>
        public virtual int GetItemsCount ()
        {
            int count = 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        count++;
                    }   
                }
            }
            return count;
        }
        public virtual int GetItemsCount (Item.Type type)
        {
            int count = 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == type)
                        {
                            count++;
                        }
                    }
                }
            }
            return count;
        }
        public virtual int GetItemsCount (Item.Type type, Item.Category category)
        {
            int count = 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == type && item.category == category)
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }
        /// <summary>
        /// With state true, the count covers NORMAL and SELECTED items. With false, it covers
        /// LOCKED items only. Items in any other state are counted by neither.
        /// </summary>
        public virtual int GetItemsCount(Item.Type type, bool state)
        {
            int count = 0;
            if (structure == null) return 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == type)
                        {
                            if (state)
                            {
                                switch(item.state)
                                {
                                    case Item.State.NORMAL:
                                    case Item.State.SELECTED:
                                        count++;
                                        break;
                                }
                            } else
                            {
                                switch(item.state)
                                {
                                    case Item.State.LOCKED:
                                        count++;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// Same as the type-and-state count, with the category also required to match.
        /// </summary>
        public virtual int GetItemsCount(Item.Type type, Item.Category category, bool state)
        {
            int count = 0;
            if (structure == null) return 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == type)
                        {
                            if (state)
                            {
                                if (item.category == category)
                                {
                                    switch(item.state)
                                    {
                                        case Item.State.NORMAL:
                                        case Item.State.SELECTED:
                                            count++;
                                            break;
                                    }
                                }

                            } else
                            {
                                if (item.category == category)
                                {
                                    switch(item.state)
                                    {
                                        case Item.State.LOCKED:
                                            count++;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// Returns the index of the first SELECTED item of the type. If none is selected the result
        /// is also 0, the same as a selected item at index 0.
        /// </summary>
        public virtual int GetCurrentIndex (Item.Type type)
        {
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == type)
                        {
                            switch(item.state)
                            {
                                case Item.State.SELECTED:
                                    return item.index;
                            }
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds two pools for the type. The unlocked pool holds NORMAL or SELECTED items whatever
        /// their action. The locked pool holds LOCKED items that have an UNLOCK action and a
        /// CURRENCY or FLAG category. state chooses the pool. order returns its smallest index,
        /// otherwise a random member. An empty pool returns 0.
        /// </summary>
        public virtual int GetRandomIndex (Item.Type type, bool state = false, bool order = false)
        {
            List<int> unlocked = new List<int>();
            List<int> locked = new List<int>();

            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == type)
                        {
                            switch(item.action)
                            {
                                case Item.Action.RANDOM:
                                    // A continue inside a C# switch continues the enclosing
                                    // foreach, so items with a RANDOM action are skipped entirely.
                                    continue;
                            }

                            switch(item.state)
                            {
                                case Item.State.NORMAL:
                                case Item.State.SELECTED:
                                    unlocked.Add(item.index);
                                    break;
                                case Item.State.LOCKED:
                                    switch(item.action)
                                    {
                                        case Item.Action.UNLOCK:
                                            break;
                                        default:
                                            // Skips locked items whose action is anything other
                                            // than UNLOCK, so they never enter the locked pool.
                                            continue;
                                    }

                                    switch(item.category)
                                    {
                                        case Item.Category.CURRENCY:
                                        case Item.Category.FLAG:
                                            locked.Add(item.index);
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            if (state)
            {
                if (unlocked.Count > 0)
                {
                    if (order)
                    {
                        // Sorting puts the lowest index first. The list is local, so the store
                        // order is unchanged.
                        unlocked.Sort();
                        return unlocked[0];
                    } else
                    {
                        return unlocked.Random();
                    }
                }
            } else
            {
                if (locked.Count > 0)
                {
                    if (order)
                    {
                        locked.Sort();
                        return locked[0];
                    } else
                    {
                        return locked.Random();
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Counts locked VIDEO items that have an UNLOCK action. Type ALL matches every item. With
        /// currency set, only items whose video count is above 0 are counted.
        /// </summary>
        public virtual int GetVideoItemsCount (Item.Type type, bool currency = false)
        {
            int count = 0;
            if (GetTypes() == null) return 0;

            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (type == Item.Type.ALL || item.type == type)
                        {
                            switch(item.action)
                            {
                                case Item.Action.UNLOCK:
                                    switch(item.state)
                                    {
                                        case Item.State.LOCKED:
                                            switch(item.category)
                                            {
                                                case Item.Category.VIDEO:
                                                    if (currency)
                                                    {
                                                        if (item.video > 0)
                                                        {
                                                            count++;
                                                        }
                                                    } else
                                                    {
                                                        count++;
                                                    }
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            return count;
        }
        /// <summary>
        /// Works like the type-only GetRandomIndex, except that the locked pool takes LOCKED UNLOCK
        /// items of the given category instead of CURRENCY or FLAG. The unlocked pool ignores the
        /// category.
        /// </summary>
        public virtual int GetRandomIndex (Item.Type type, Item.Category categoryType, bool state = false, bool order = false)
        {
            List<int> unlocked = new List<int>();
            List<int> locked = new List<int>();
          
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == type)
                        {
                            switch(item.action)
                            {
                                case Item.Action.RANDOM:
                                    continue;
                            }

                            switch(item.state)
                            {
                                case Item.State.NORMAL:
                                case Item.State.SELECTED:
                                    unlocked.Add(item.index);
                                    break;
                                case Item.State.LOCKED:
                                    switch(item.action)
                                    {
                                        case Item.Action.UNLOCK:
                                            break;
                                        default:
                                            continue;
                                    }

                                    if (item.category == categoryType)
                                    {
                                        locked.Add(item.index);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            if (state)
            {
                if (unlocked.Count > 0)
                {
                    if (order)
                    {
                        unlocked.Sort();
                        return unlocked[0];
                    } else
                    {
                        return unlocked.Random();
                    }
                }
            } else
            {
                if (locked.Count > 0)
                {
                    if (order)
                    {
                        locked.Sort();
                        return locked[0];
                    } else
                    {
                        return locked.Random();
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Filters by category only and ignores type and action. SELECTED items join neither pool.
        /// </summary>
        public virtual int GetRandomIndex(Item.Category category, bool state)
        {
            List<int> unlocked = new List<int>();
            List<int> locked = new List<int>();

            // Seeding 0 means the unlocked pool is never empty, and index 0 can be picked even
            // when no matching item has it.
            unlocked.Add(0);
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.category == category)
                        {
                            switch(item.state)
                            {
                                case Item.State.NORMAL:
                                    unlocked.Add(item.index);
                                    break;
                                case Item.State.LOCKED:
                                    locked.Add(item.index);
                                    break;
                            }
                        }
                    }
                }
            }

            if (state)
            {
                // Draws a position using bounds 0 and Count-1 with the project's Math.Random.
                return unlocked[Math.Random(0, unlocked.Count-1)];
            } else
            {
                // With no locked items of the category, the result is 0.
                return locked.Count > 0 ? locked[Math.Random(0, locked.Count-1)] : 0;
            }
        }
        /// <summary>
        /// Deserialized from "structure.store". GetTypes builds a new outer array on each call,
        /// always ordered balls, plates, songs. Each group returns its category arrays in a fixed
        /// order.
        /// </summary>
        [Serializable, Beebyte.Obfuscator.Skip]
        public class Structure
        {
            public Balls balls;
            public Plates plates;
            public Songs songs;

            public virtual Item[][][] GetTypes ()
            {
                return new Item[][][]
                {
                    balls.GetCategories(), plates.GetCategories(), songs.GetCategories()
                };
            }
            /// <summary>
            /// Five category arrays, returned in a fixed order: social, currency, flag, video,
            /// mission.
            /// </summary>
            [Serializable, Beebyte.Obfuscator.Skip]
            public class Balls
            {
                public Item[] social;
                public Item[] currency;
                public Item[] flag;
                public Item[] video;
                public Item[] mission;

                public virtual Item[][] GetCategories ()
                {
                    return new Item[][]
                    {
                        social, currency, flag, video, mission
                    };
                }
            }
            /// <summary>
            /// A single category array, which LoadData overwrites with one item per configured
            /// song.
            /// </summary>
            [Beebyte.Obfuscator.Skip]
            [Serializable] 
            public class Songs
            {
                public Item[] currency;
                public virtual Item[][] GetCategories ()
                {
                    return new Item[][]
                    {
                        currency
                    };
                }
            }

            /// <summary>
            /// Two category arrays, returned as social then currency.
            /// </summary>
            [Serializable, Beebyte.Obfuscator.Skip]
            public class Plates
            {
                public Item[] social;
                public Item[] currency;

                public virtual Item[][] GetCategories ()
                {
                    return new Item[][]
                    {
                        social, currency
                    };
                }
            }
        }
    }
}
