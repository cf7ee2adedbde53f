using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using Telretor.Application.Misc;
using Telretor.Platform;
using Telretor.Application.Screens;
using Telretor.Application.Widgets;

namespace Telretor.Application.Screens
{
    public class RowItem
    {
        public RowItemType type;
        public Item.Category catagory;

        public List<Item> items = new List<Item>();
    }

    public class DataItem
    {
        public List<RowItem> items = new List<RowItem>();
    }
}
