// Stands in for SuperScrollView's LoopListView2: a list that makes its rows through a callback from prefabs named by the caller.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoopListView2 : MonoBehaviour
{
    public List<GameObject> prefabs = new List<GameObject>();

    readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();

    public int ShownItemCount { get { return shown.Count; } }

    // No scrolling here: every item is shown.
    public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
    {
        foreach (LoopListViewItem2 item in shown) if (item) Destroy(item.gameObject);
        shown.Clear();
        for (int i = 0; i < itemTotalCount; i++)
        {
            LoopListViewItem2 item = onGetItemByIndex(this, i);
            if (item == null) continue;
            shown.Add(item);
        }
    }

    public LoopListViewItem2 GetShownItemByIndex(int index)
    {
        return index >= 0 && index < shown.Count ? shown[index] : null;
    }

    public LoopListViewItem2 NewListViewItem(string itemPrefabName)
    {
        GameObject prefab = prefabs.Find(p => p && p.name == itemPrefabName);
        if (prefab == null) return null;
        GameObject go = Instantiate(prefab, transform);
        go.SetActive(true);
        LoopListViewItem2 item = go.GetComponent<LoopListViewItem2>();
        if (!item) item = go.AddComponent<LoopListViewItem2>();
        return item;
    }

    // Every item is shown, so there is nothing to snap to.
    public void SetSnapTargetItemIndex(int itemIndex) { }
}

public class LoopListViewItem2 : MonoBehaviour
{
}
