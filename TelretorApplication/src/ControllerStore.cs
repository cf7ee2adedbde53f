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
            int i = 0;

            // Create list of songs
            foreach(SongInfo song in songconfig.data)
            {
                Item t = new Item();
                t.index = i++;

                t.type = Item.Type.SONG;
                t.price = song.Value;
                t.category = Item.Category.NONE;
                t.name = song.Name;

                if (song.UnlockType == "CURRENCY")
                {
                    t.category = Item.Category.CURRENCY;
                }
                else if (song.UnlockType == "VIDEO")
                {
                    t.category = Item.Category.VIDEO;
                    t.video = song.Value;
                }

                if (t.category != Item.Category.NONE)
                {
                    t.state = Item.State.LOCKED;
                }
                if (i == 1)
                {
                    t.state = Item.State.SELECTED;
                }

                items.Add(t);
            }
            structure.songs.currency = items.ToArray();
            ResetData();

            TrackCounter.UpdateCounter(Platform.CountType.CATEGORY_SONGS, GetItemsCount(Item.Type.SONG, true));
        }

        public void ResetData()
        {
            foreach(Item[][] types in GetTypes())
            {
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
            if (structure != null)
            {
                return structure.GetTypes();
            } else
            {
                return null;
            }
        }
        public virtual Item GetItemByIndex (Item.Type t, int i)
        {
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == t && item.index == i)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }
        public virtual int GetCurrencyItemsCount (Item.Type t, bool currency = false)
        {
            int c = 0;
            if (GetTypes() == null) return 0;

            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (t == Item.Type.ALL || item.type == t)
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
                                                            c++;
                                                        }
                                                    } else
                                                    {
                                                        c++;
                                                    }
                                                    break;
                                                case Item.Category.MISSION:
                                                    if (item.missions <= controller.controllers.mission.GetCurrentMissionIndex() - 1)
                                                    {
                                                        if (currency)
                                                        {
                                                            if (controller.counter.values.currency >= item.price)
                                                            {
                                                                c++;
                                                            }
                                                        } else
                                                        {
                                                            c++;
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

            return c;
        }
        public virtual int GetItemsCount ()
        {
            int c = 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        c++;
                    }   
                }
            }
            return c;
        }
        public virtual int GetItemsCount (Item.Type t)
        {
            int c = 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == t)
                        {
                            c++;
                        }
                    }
                }
            }
            return c;
        }
        public virtual int GetItemsCount (Item.Type t, Item.Category c)
        {
            int count = 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == t && item.category == c)
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }
        public virtual int GetItemsCount(Item.Type t, bool state)
        {
            int c = 0;
            if (structure == null) return 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == t)
                        {
                            if (state)
                            {
                                switch(item.state)
                                {
                                    case Item.State.NORMAL:
                                    case Item.State.SELECTED:
                                        c++;
                                        break;
                                }
                            } else
                            {
                                switch(item.state)
                                {
                                    case Item.State.LOCKED:
                                        c++;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            return c;
        }
        public virtual int GetItemsCount(Item.Type t, Item.Category c, bool state)
        {
            int count = 0;
            if (structure == null) return 0;
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == t)
                        {
                            if (state)
                            {
                                if (item.category == c)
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
                                if (item.category == c)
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
        public virtual int GetCurrentIndex (Item.Type t)
        {
            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (item.type == t)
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

        public virtual int GetRandomIndex (Item.Type type, bool state = false, bool order = false)
        {
            List<int> i = new List<int>();
            List<int> ix = new List<int>();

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
                                    i.Add(item.index);
                                    break;
                                case Item.State.LOCKED:
                                    switch(item.action)
                                    {
                                        case Item.Action.UNLOCK:
                                            break;
                                        default:
                                            continue;
                                    }

                                    switch(item.category)
                                    {
                                        case Item.Category.CURRENCY:
                                        case Item.Category.FLAG:
                                            ix.Add(item.index);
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
                if (i.Count > 0)
                {
                    if (order == true)
                    {
                        i.Sort();
                        return i[0];
                    } else
                    {
                        return i.Random();
                    }
                }
            } else
            {
                if (ix.Count > 0)
                {
                    if (order == true)
                    {
                        ix.Sort();
                        return ix[0];
                    } else
                    {
                        return ix.Random();
                    }
                }
            }

            return 0;
        }
        public virtual int GetVideoItemsCount (Item.Type t, bool currency = false)
        {
            int c = 0;
            if (GetTypes() == null) return 0;

            foreach(Item[][] types in GetTypes())
            {
                foreach(Item[] items in types)
                {
                    foreach(Item item in items)
                    {
                        if (t == Item.Type.ALL || item.type == t)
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
                                                            c++;
                                                        }
                                                    } else
                                                    {
                                                        c++;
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

            return c;
        }
        public virtual int GetRandomIndex (Item.Type type, Item.Category categoryType, bool state = false, bool order = false)
        {
            List<int> i = new List<int>();
            List<int> ix = new List<int>();
          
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
                                    i.Add(item.index);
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
                                        ix.Add(item.index);
                                    } else
                                    {
                                        continue;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            if (state)
            {
                if (i.Count > 0)
                {
                    if (order == true)
                    {
                        i.Sort();
                        return i[0];
                    } else
                    {
                        return i.Random();
                    }
                }
            } else
            {
                if (ix.Count > 0)
                {
                    if (order == true)
                    {
                        ix.Sort();
                        return ix[0];
                    } else
                    {
                        return ix.Random();
                    }
                }
            }

            return 0;
        }
        public virtual int GetRandomIndex(Item.Category category, bool state)
        {
            List<int> i = new List<int>();
            List<int> ix = new List<int>();

            i.Add(0);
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
                                    i.Add(item.index);
                                    break;
                                case Item.State.LOCKED:
                                    ix.Add(item.index);
                                    break;
                            }
                        }
                    }
                }
            }

            if (state)
            {
                return i[Math.Random(0, i.Count-1)];
            } else
            {
                return ix.Count > 0 ? ix[Math.Random(0, ix.Count-1)] : 0;
            }
        }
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
