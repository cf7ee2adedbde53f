/*
 * Holds one store item and keeps its state and video count in Storage, under keys built from its
 * type and index. Reset loads whichever of the two values were saved. Save writes them.
 * ChangeState keeps at most one SELECTED item per type: it clears and saves every other selected
 * item of the same type before saving this one.
 */
using System;

namespace Telretor.Application
{
    [Serializable, Beebyte.Obfuscator.Skip]
    public class Item
    {
        public enum Type { ALL, BALL, PLATE, SONG }
        /// <summary>
        /// OWNED has the same value as SELECTED, so State.OWNED == State.SELECTED is true.
        /// </summary>
        public enum State { NORMAL, LOCKED, SELECTED, OWNED = SELECTED }
        public enum Category { NONE, SOCIAL, CURRENCY, FLAG, VIDEO, MISSION }
        public enum Action { UNLOCK, RANDOM, FACEBOOK, INSTAGRAM, TWITTER, YOUTUBE }

        public int index;
        public Type type;
        public State state;
        public Category category;
        public Action action;
        public int price;
        public int video;
        public int missions;
        public int update;
        public string name;

        protected string Key(string field)
        {
            // For a BALL (1) at index 3, Key("state") gives "store.element.1.3.state".
            return $"store.element.{(int)type}.{index}.{field}";
        }

        public void Reset()
        {
            if (Storage.HasKey(Key("state"))) state = (State)Storage.GetInt(Key("state"));
            if (Storage.HasKey(Key("video"))) video = Storage.GetInt(Key("video"));
        }

        public void Save(bool saveState = true)
        {
            if (saveState) Storage.SetInt(Key("state"), (int)state);
            Storage.SetInt(Key("video"), video);
            Storage.Save();
        }

        // Selecting an item deselects the other selected item of its type.
        public void ChangeState(Controller controller, State state)
        {
            if (state == State.SELECTED)
            {
                foreach (Item[][] types in controller.controllers.store.GetTypes())
                    foreach (Item[] items in types)
                        foreach (Item item in items)
                            if (item != this && item.type == type && item.state == State.SELECTED)
                            {
                                item.state = State.NORMAL;
                                item.Save();
                            }
            }
            this.state = state;
            Save();
        }
    }
}
