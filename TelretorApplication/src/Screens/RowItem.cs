/*
 * Plain data: a DataItem holds ordered RowItems, each tagged ROW or SEPARATOR with a category and
 * its own item list; all lists start empty, not null.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using Telretor.Application.Misc;
using Telretor.Platform;
using Telretor.Application.Screens;

namespace Telretor.Application.Screens
{
    public enum RowItemType { ROW, SEPARATOR }

    public class RowItem
    {
        public RowItemType type;
        public Item.Category category;

        public List<Item> items = new List<Item>();
    }

    public class DataItem
    {
        public List<RowItem> items = new List<RowItem>();
    }
}
