/*
 * Runs a store screen with three tabs, each a recycling list built from the store controller's
 * item groups. OnContent turns each tab's categories into rows, with a separator before every
 * category after the first; OnGetItemByIndex then turns those rows into list cells on demand. The
 * field tabIndex is shared by both and decides which tab's data the callback reads. CustomShow
 * restores the saved tab and plays the entry animations, CustomHide fades out, and OnClose
 * downloads a song only if the selected song changed while the screen was open.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Misc;
using Telretor.Platform;

namespace Telretor.Application.Screens
{
    public class Store : Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button close;
            public Button video;
            public Button inapp;
        }

        /// <summary>
        /// One tab's controls. Array position i must match dataItem[i] and the i-th group from the
        /// store controller, since OnContent and OnGetItemByIndex index all three with the same
        /// number.
        /// </summary>
        [System.Serializable]
        public struct Tab
        {
            public Button button;
            public Node section;
            public LoopListView2 listview;
        }

        [System.Serializable]
        public struct Texts
        {
            public Text title;
        }

        [Header("Store references")]
        public Buttons buttons;
        public Texts texts;

        [Header("Store references")]
        public Node decoration1;
        public Node decoration2;
        public Node background;
        public Node foreground;

        public Tab[] tabs;
        /// <summary>
        /// Current tab, read by OnGetItemByIndex to choose its data, so it must point at the right
        /// tab whenever the list view asks for cells.
        /// </summary>
        public int tabIndex;

        /// <summary>
        /// Song index captured in OnCreate; OnClose compares against it to decide whether a new
        /// song must be downloaded.
        /// </summary>
        private int songIndexOld;

        /// <summary>
        /// Items per row on tabs 0 and 1; tab 2 always puts one item per row.
        /// </summary>
        private const int mItemCountPerRow = 4;
        /// <summary>
        /// Row data per tab, fixed at three entries, so tabs must hold at least three elements for
        /// OnContent to index them.
        /// </summary>
        private DataItem[] dataItem = new DataItem[3];

        private bool firstLoad = true;

        protected override void OnCreate()
        {
            base.OnCreate();
            this.songIndexOld = this.controller.environment.index.song;
            this.OnContent();
            // Refreshes the visible cells of tabIndex, which OnContent leaves at 2, the last tab
            // it built.
            this.OnUpdateData(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnShow()
        {
            base.OnShow();
            Storage.SetBool("update.store.1.1", true);
        }

        public override void OnHide()
        {
            base.OnHide();
            // Saved so the next CustomShow reopens on the same tab.
            Storage.SetInt("tab.index", this.tabIndex);
        }

        public override bool CustomShow()
        {
            this.Create();
            // The stored value is used as a tabs index unchecked, so it must lie within the tabs
            // array.
            this.tabIndex = Storage.GetInt("tab.index");
            this.OnSelectTab(this.tabIndex);

            this.background.Create();
            this.background.SetFade(0);
            // OnShow runs only after the 0.2 second fade-in ends.
            this.background.Sequence(
                            this.background.Fade(0.2, 1),
                            this.background.Finish(() => this.OnShow())
                        );

            this.decoration1.Create();
            this.decoration1.SetPosition(0, 500);
            this.decoration1.Sequence(
                             this.decoration1.Move(0.6, 0f, 280f).SetEase(Ease.OutElastic, 0f, 0.6f)
                        );

            this.decoration2.Create();
            this.decoration2.SetPosition(0, -230);
            this.decoration2.Sequence(
                             this.decoration2.Move(0.6, 0, 0).SetEase(Ease.OutElastic, 0f, 0.6f)
                        );

            this.texts.title.Create();
            this.texts.title.SetPosition(0, 90);
            // Starts at y 90 and moves by -245, ending at y -155; the close button below follows
            // the same path from x 110.
            this.texts.title.Sequence(
                           this.texts.title.MoveBy(0.6, 0, -245).SetEase(Ease.OutElastic, 0f, 0.6f)
                        );

            this.buttons.close.Create();
            this.buttons.close.SetPosition(110, 90);
            // The close button becomes clickable only after its slide ends, so it can't be tapped
            // mid-animation.
            this.buttons.close.Sequence(
                           this.buttons.close.MoveBy(0.6, 0, -245).SetEase(Ease.OutElastic, 0f, 0.6f),
                           this.buttons.close.Finish(() => this.buttons.close.SetInteractions(true))
                        );

            this.buttons.video.Create();
            this.buttons.video.SetFade(0);
            this.buttons.video.SetScale(1.2f);
            this.buttons.video.SetRotation(0);
            this.buttons.video.SetPosition(-290, -330);
            this.buttons.video.SetInteractions(true);
            // Spawn runs both sequences together: after a 0.6 second delay the button drops 100
            // units from y -330 to -430 while fading in.
            this.buttons.video.Spawn(
                           this.buttons.video.Sequence(
                               this.buttons.video.Delay(0.6f),
                               this.buttons.video.MoveBy(0.6, 0, -100).SetEase(Ease.OutElastic, 0f, 0.6f)
                           ),
                           this.buttons.video.Sequence(
                               this.buttons.video.Delay(0.6f),
                               this.buttons.video.Fade(0.6).SetEase(Ease.OutElastic, 0f, 0.6f)
                           )
                        );

            this.buttons.inapp.Create();
            this.buttons.inapp.SetFade(0);
            this.buttons.inapp.SetScale(1.2f);
            this.buttons.inapp.SetRotation(0);
            this.buttons.inapp.SetPosition(290, -330);
            this.buttons.inapp.SetInteractions(true);
            this.buttons.inapp.Spawn(
                           this.buttons.inapp.Sequence(
                               this.buttons.inapp.Delay(0.6f),
                               this.buttons.inapp.MoveBy(0.6, 0, -100).SetEase(Ease.OutElastic, 0f, 0.6f)
                           ),
                           this.buttons.inapp.Sequence(
                               this.buttons.inapp.Delay(0.6f),
                               this.buttons.inapp.Fade(0.6).SetEase(Ease.OutElastic, 0f, 0.6f)
                           )
                        );
            return true;
        }

        public override bool CustomHide()
        {
            // Destroy and OnHide wait for the 0.1 second fade-out so the screen disappears
            // visually first.
            this.background.Sequence(
                            this.background.Fade(0.1, 0),
                            this.background.Finish(() =>
                            {
                                this.Destroy();
                                this.OnHide();
                            })
                        );
            return true;
        }

        /// <summary>
        /// Refreshes only the cells the current tab's list has on screen; a cell may carry a row or
        /// a separator component, and each one found is updated.
        /// </summary>
        public virtual void OnUpdateData(bool action = false)
        {
            int count = this.tabs[this.tabIndex].listview.ShownItemCount;
            for(int i = 0; i < count; ++i)
            {
                var shownItem = this.tabs[this.tabIndex].listview.GetShownItemByIndex(i);
                if (shownItem != null)
                {
                    var row = shownItem.GetComponent<DisplayStoreRow>();
                    if (row != null)
                    {
                        row.OnUpdateData();
                    }

                    var sep = shownItem.GetComponent<DisplayStoreSeparator>();
                    if (sep != null)
                    {
                        sep.OnUpdateData();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the row index of the current pick in tab tabId, where 0 is ball, 1 is plate and
        /// 2 is song, by scanning every item in each row. Falls back to row 0 when nothing matches.
        /// </summary>
        public int GetSelectIndex(int tabId)
        {
            int[] selectedIndexes = new int[3];
            selectedIndexes[0] = this.controller.environment.index.ball;
            selectedIndexes[1] = this.controller.environment.index.plate;
            selectedIndexes[2] = this.controller.environment.index.song;
            for (int i = 0; i < this.dataItem[tabId].items.Count; ++i)
            {
                var rowItem = this.dataItem[tabId].items[i];
                foreach(var item in rowItem.items)
                {
                    if (item.index == selectedIndexes[tabId])
                    {
                        return i;
                    }
                }
            }
            return 0;
        }
        
        /// <summary>
        /// Builds the rows of all three tabs. On tabs 0 and 1 the position counter restarts for
        /// each category, so every category begins a new row. Example: categories of 9 and 5 items
        /// give row(4), row(4), row(1), separator, row(4), row(1), six entries in all.
        /// </summary>
        public virtual void OnContent()
        {
            for (int i = 0; i < 3; ++i)
            {
                this.dataItem[i] = new DataItem();

                Item[][] itemInfoArray = this.controller.controllers.store.GetTypes()[i];
                int currentCategory = 1;
                foreach (Item[] itemArray in itemInfoArray)
                {
                    RowItem rowItem = null;
                    // The first category gets no separator; later ones get one labelled with the
                    // category number, counting from 1.
                    if (currentCategory > 1)
                    {
                        rowItem = new RowItem();
                        rowItem.type = RowItemType.SEPARATOR;
                        rowItem.category = (Item.Category)currentCategory;
                        this.dataItem[i].items.Add(rowItem);
                    }

                    int index = 0;

                    foreach(var item in itemArray)
                    {
                        if (i != 2)
                        { 
                            // A new row is opened on positions 0, 4, 8 and so on. Since position 0
                            // always opens a row, items are never added to the separator just
                            // made.
                            if (index % mItemCountPerRow == 0)
                            {
                                rowItem = new RowItem();
                                this.dataItem[i].items.Add(rowItem);
                            }
                            rowItem.items.Add(item);
                            ++index;
                        }
                        else
                        {
                            // The song tab puts each item in its own row.
                            rowItem = new RowItem();
                            rowItem.items.Add(item);
                            this.dataItem[i].items.Add(rowItem);
                        }
                    }

                    ++currentCategory;
                }
                // Set before InitListView so that any cells the list requests during setup are
                // read from this tab's data.
                this.tabIndex = i;
                this.tabs[i].listview.InitListView(this.dataItem[i].items.Count, OnGetItemByIndex);
            }
        }

        /// <summary>
        /// Cell factory for the list views. Its data comes from tabIndex, not from which listView
        /// is asking.
        /// </summary>
        LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
        {
            // Out-of-range indexes yield no cell.
            if (index < 0 || index >= this.dataItem[this.tabIndex].items.Count)
            {
                return null;
            }
            RowItem item = this.dataItem[this.tabIndex].items[index];
            LoopListViewItem2 listViewItem = null;

            if (item.type == RowItemType.ROW)
            {
                listViewItem = listView.NewListViewItem("reference.store.row");
                var row = listViewItem.GetComponent<DisplayStoreRow>();
                row.Create();
                row.Clear();
                // Fills one display element per item in the row, so the row prefab's mItem must
                // have at least as many elements as items per row: 4 on tabs 0 and 1, 1 on tab 2.
                for (int i = 0; i < item.items.Count; ++i)
                {
                    DisplayStoreElement element = row.mItem[i];

                    element.Create();
                    element.SetItem(item.items[i]);
                }
            }
            else
            {
                listViewItem = listView.NewListViewItem("reference.store.separator");
                var sep = listViewItem.GetComponent<DisplayStoreSeparator>();
                sep.Create();
                sep.SetCategory(item.category);
                // The cast binds before the addition, so this is the enum value of tabIndex plus
                // one; tab 0 gives type value 1.
                sep.SetType((Item.Type)this.tabIndex+1);
            }
            return listViewItem;
        }

        /// <summary>
        /// Selected tabs get the pink RGB (227, 81, 145) scaled to 0–1; the others get grey 124.
        /// </summary>
        private void SetButtonColor(Node node, bool select)
        {
            if (select)
            {
                node.SetColor(227f / 255f, 81f / 255f, 145f / 255f, 1f);
            }

            else
            {
                node.SetColor(124f / 255f, 124f / 255f, 124f / 255f, 1f);
            }
        }

        /// <summary>
        /// Shows only the chosen section. Its button is made non-interactive and pink, while the
        /// others stay clickable and grey.
        /// </summary>
        public void OnSelectTab(int index)
        {
            this.tabIndex = index;

            for (int i = 0; i < this.tabs.Length; ++i)
            {
                if (i != index)
                {
                    this.tabs[i].button.SetInteractions(true);
                    SetButtonColor(this.tabs[i].button, false);
                    this.tabs[i].section.gameObject.SetActive(false);
                }
                else
                {
                    this.tabs[i].button.SetInteractions(false);
                    SetButtonColor(this.tabs[i].button, true);
                    this.tabs[i].section.gameObject.SetActive(true);
                }
            }

            // Scrolls the new tab so the row holding the current pick is snapped into view.
            this.tabs[this.tabIndex].listview.SetSnapTargetItemIndex(this.GetSelectIndex(this.tabIndex));

            this.OnUpdateData(true);
        }

        /// <summary>
        /// Once hidden, refreshes the selected indexes and compares the song with the one captured
        /// at OnCreate. A changed song is downloaded before returning to the NONE state, and the
        /// process popup is closed in that path.
        /// </summary>
        public virtual void OnClose()
        {
            this.Hide(() =>
            {
                this.controller.environment.UpdateIndexes();
                if (this.songIndexOld != this.controller.environment.index.song)
                {
                    this.controller.controllers.songs.DownloadSong(() =>
                    {
                        this.controller.ChangeState(Controller.State.NONE);
                        this.controller.popups.process.Hide();
                    },
                    null);
                }
                else
                {
                    this.controller.ChangeState(Controller.State.NONE);
                }
            });
        }

        /// <summary>
        /// Plays a rewarded ad for coins. The second callback shows or hides the process popup as
        /// the ad's loading state changes.
        /// </summary>
        public virtual void OnVideo()
        {
            Ad.rewardType = RewardType.COINS;
            Ad.Show(Ad.Type.INCENTIVIZED, (state) =>
            {
                if (state)
                {
                    // On success, 50 coins are recorded as ad income and the same amount is shown
                    // in the promotion popup.
                    Tracker.CurrencyIncome.Send(CurrencyIncomeType.AD, 50);
                    this.controller.popups.currency.promotion.Show(50);
                }
                else
                {
                    // On failure, the button shakes by +10, -20, +20 and -10 on x over 0.4
                    // seconds, so it ends where it started.
                    this.buttons.video.Sequence(this.buttons.video.MoveBy(0.1f, 10, 0).SetEase(Ease.InSine),
                                                this.buttons.video.MoveBy(0.1f, -20, 0).SetEase(Ease.InSine),
                                                this.buttons.video.MoveBy(0.1f, 20, 0).SetEase(Ease.InSine),
                                                this.buttons.video.MoveBy(0.1f, -10, 0).SetEase(Ease.InSine));
                }                
            },
            (state) => 
            {
                if (state)
                {
                    this.controller.popups.process.Show();
                }
                else
                {
                    this.controller.popups.process.Hide();
                }
            });
        }

        /// <summary>
        /// Opens the shop popup on top of the store.
        /// </summary>
        public virtual void OnInApp()
        {
            this.controller.popups.shop.Show();
        }
    }
}
