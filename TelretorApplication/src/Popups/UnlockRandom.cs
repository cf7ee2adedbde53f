/*
 * Shows a reward popup that hands the player a randomly picked store item (a ball, plate or song)
 * and plays its reveal animation. ShowVideo grants the item after a rewarded ad succeeds, and Show
 * grants it directly, either charging the item's price or logging a tracker event. Both pick the
 * index, store it and the type in fields, mark the item selected, then call base.Show. CustomShow
 * reads those two fields, so one of the two entry points must run first. Closing passes the stored
 * callback to Hide, and CustomHide plays exit tweens before destroying the popup and calling
 * OnHide.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Popups
{
    using Misc;
    using Platform;
    using Entities;
    using Application;
    using Audio;

    public class UnlockRandom : Popup
    {
        [Header("UnlockRandom references")]
        public Buttons buttons;
        public Texts   texts;

        [Header("UnlockRandom references")]
        public Node background;
        public Node decoration;
        public Node element1;
        public Node element2;
        public Node element3;

        [Header("UnlockIndex audio references")]
        public Audio audio;

        [Serializable]
        public struct Buttons
        {
            public Button close;
        }

        [Serializable]
        public struct Texts
        {
            public Text title1;
            public Text title2;
            public Text title3;
        }

        [Serializable]
        public struct Audio
        {
            public AudioSource action;
        }

        /// <summary>
        /// Shared state: ShowVideo and Show write type and index before base.Show runs, and
        /// CustomShow reads them to choose the element, texture and title.
        /// </summary>
        protected Item.Type type;
        protected int index;
        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
            // The close button is destroyed on every hide; CustomShow creates it again on the next
            // show.
            buttons.close.Destroy();
            // Only the FINISH state has a case, which refreshes the finish screen's data; in any
            // other state nothing more happens.
            switch(controller.state)
            {
                case Controller.State.FINISH:                   controller.screens.finish.OnUpdateData(); break;
            }
        }

        /// <summary>
        /// The index and item are fixed before the ad plays, so the reward callback works on that
        /// same item. The first callback takes the ad result and the second takes a loading flag
        /// that shows or hides the process popup.
        /// </summary>
        public virtual void ShowVideo(Item.Type type, Action action, Action onAdFailed)
        {
            hideAction = action;
            index = controller.controllers.store.GetRandomIndex(type, Item.Category.VIDEO, false, true);
            this.type = type;
            var item = controller.controllers.store.GetItemByIndex(type, index);
            Ad.rewardType = RewardType.RANDOM;
            Ad.Show(Ad.Type.INCENTIVIZED, (bool state) =>
            {
                // On success the item is consumed, saved, tracked, selected and revealed. On
                // failure the popup is never shown, and onAdFailed runs only if it is not null.
                if(state)
                {
                    // Each watched ad lowers the item's video counter by one, and Save persists
                    // the new value.
                    item.video--;
                    item.Save();
                    // The type and index are turned into strings by concatenating them with
                    // string.Empty.
                    Tracker.ItemEvents.ItemBuy(ItemEvent.VIDEO, item.name, item.type + string.Empty, item.index + string.Empty, -1);
                    if(item.type == Item.Type.SONG)
                    {
                        // Songs also bump the SONG_WON counter on top of the buy event.
                        TrackCounter.OnCounter(CountType.SONG_WON);
                    }
                    item.ChangeState(controller, Item.State.SELECTED);
                    base.Show(null);
                    Sound.Play(audio.action);
                }
                else
                {
                    if(onAdFailed != null)
                    {
                        onAdFailed();
                    }
                }
            },
            (bool state) =>
            {
                if(state)
                {
                    controller.popups.process.Show(null);
                }
                else
                {
                    controller.popups.process.Hide(null);
                }
            });
        }

        /// <summary>
        /// Direct grant path. With currency true the item's price is negated and passed to
        /// OnCurrency, for example a price of 500 gives OnCurrency(-500), and then the counter is
        /// saved. With currency false no price is taken and a RANDOM buy event is tracked instead.
        /// </summary>
        public virtual void Show(Item.Type type, Action action, bool currency = true, bool order = false)
        {
            hideAction = action;
            index = controller.controllers.store.GetRandomIndex(type, false, order);
            this.type = type;
            // The item is selected before any currency change, and both branches look the item up
            // again by the same type and index.
            controller.controllers.store.GetItemByIndex(type, index).ChangeState(controller, Item.State.SELECTED);
            if(currency)
            {
                controller.counter.OnCurrency(-controller.controllers.store.GetItemByIndex(type, index).price);
                controller.counter.Save();
            }
            else
            {
                var item = controller.controllers.store.GetItemByIndex(type, index);
                Tracker.ItemEvents.ItemBuy(ItemEvent.RANDOM, item.name, type + string.Empty, index + string.Empty, -1);
            }
            base.Show(null);
            Sound.Play(audio.action);
        }

        /// <summary>
        /// Exactly one branch of the switch builds the item visual from the stored index. For
        /// example, BALL with index 3 loads "Balls/3". For SONG the title comes from
        /// songs.leves[index], so the index must be valid for that array. The background,
        /// decoration and close button are animated in every case.
        /// </summary>
        public override bool CustomShow()
        {
            Create();
            OnShow();

            switch(this.type)
            {
                case Item.Type.BALL:
                element1.Create();
                element1.SetTexture("Balls/" + this.index);
                element1.SetFade(0);
                element1.SetScale(0);
                // Three parallel sequences run here: a scale-in and a fade-in, both after 0.2 s,
                // and an endless incremental rotation.
                element1.Spawn(element1.Sequence(element1.Delay(0.2), element1.Scale(0.6, 300).SetEase(Ease.OutElastic, 0, 0.6f)), element1.Sequence(element1.Delay(0.2), element1.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f)), element1.Sequence(element1.RotateBy(3, 0, -90), element1.Loops(LoopType.Incremental)));
                texts.title1.Create();
                texts.title1.SetFade(0);
                texts.title1.SetPosition(0, -300);
                // Each title starts hidden at y -300 and moves by -200 while it fades in.
                texts.title1.Spawn(texts.title1.Sequence(texts.title1.MoveBy(0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)), texts.title1.Sequence(texts.title1.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f)));
                break;
                case Item.Type.PLATE:
                element2.Create();
                element2.SetTexture("Plates/" + this.index);
                element2.SetScale(0);
                element2.SetRotation(-45, -60, 0);
                // The plate swings between rotations of 60 and -60 on its second axis and restarts
                // the loop forever.
                element2.Spawn(element2.Sequence(element2.Delay(0.2), element2.Scale(0.6, 300, 0.01, 300).SetEase(Ease.OutElastic, 0, 0.6f)), element2.Sequence(element2.Sequence(element2.Rotate(3, -45, 60, 0), element2.Rotate(3, -45, -60, 0), element2.Loops(LoopType.Restart))));
                texts.title2.Create();
                texts.title2.SetFade(0);
                texts.title2.SetPosition(0, -300);
                texts.title2.Spawn(texts.title2.Sequence(texts.title2.MoveBy(0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)), texts.title2.Sequence(texts.title2.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f)));
                break;
                case Item.Type.SONG:
                element3.Create();
                var txt = element3.GetComponentInChildren<Text>();
                var level = controller.controllers.songs.leves[this.index];
                txt.SetData(level.title);
                // Unlike the other elements, element3 is not reset to zero fade or scale before
                // its tweens start.
                element3.Spawn(element3.Sequence(element3.Delay(0.2).SetEase(Ease.OutElastic, 0, 0.6f)), element3.Sequence(element3.Delay(0.2), element3.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f)));
                texts.title3.Create();
                texts.title3.SetFade(0);
                texts.title3.SetPosition(0, -300);
                texts.title3.Spawn(texts.title3.Sequence(texts.title3.MoveBy(0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)), texts.title3.Sequence(texts.title3.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f)));
                break;
            }

            background.Create();
            background.SetColor(1, 1, 1, 1);
            // The background starts fully white, then after 0.05 s tweens toward a dark 0.12 grey
            // at full alpha.
            background.Sequence(background.Delay(0.05), background.Color(0.3, 0.12, 0.12, 0.12, 1));

            decoration.Create();
            decoration.SetFade(0);
            decoration.SetScale(0);
            decoration.SetRotation(0);
            decoration.Spawn(decoration.Sequence(decoration.Delay(0.3), decoration.Fade(0.6, 0.4).SetEase(Ease.OutElastic, 0, 0.6f)), decoration.Sequence(decoration.Delay(0.3), decoration.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), decoration.Sequence(decoration.RotateBy(1, 0, 0, 10), decoration.Loops(LoopType.Incremental)));

            buttons.close.Create();
            buttons.close.SetFade(0);
            buttons.close.SetScale(1);
            buttons.close.SetPosition(0, 300);
            buttons.close.SetInteractions(true);
            // The close button appears after a 1 s delay, later than the item, rising by 200 from
            // its start at y 300 while it fades in.
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(1), buttons.close.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f)), buttons.close.Sequence(buttons.close.Delay(1), buttons.close.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)));

            return true;
        }

        /// <summary>
        /// All elements and titles run exit tweens whatever type was shown. Running tweens are
        /// stopped first so the exit tweens don't fight the looping entrance ones.
        /// </summary>
        public override bool CustomHide()
        {
            background.Sequence(background.Delay(0.3), background.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            decoration.StopTweens(false);
            decoration.Sequence(decoration.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            texts.title1.StopTweens(false);
            texts.title1.Spawn(texts.title1.Sequence(texts.title1.MoveBy(0.2, 0, 800).SetEase(Ease.InElastic, 0, 0.6f)), texts.title1.Sequence(texts.title1.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));
            texts.title2.StopTweens(false);
            texts.title2.Spawn(texts.title2.Sequence(texts.title2.MoveBy(0.2, 0, 800).SetEase(Ease.InElastic, 0, 0.6f)), texts.title2.Sequence(texts.title2.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));
            element1.StopTweens(false);
            element1.Spawn(element1.Sequence(element1.Delay(0.2), element1.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)), element1.Sequence(element1.Delay(0.2), element1.Scale(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));
            element2.StopTweens(false);
            element2.Spawn(element2.Sequence(element2.Delay(0.2), element2.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)), element2.Sequence(element2.Delay(0.2), element2.Scale(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));
            texts.title3.StopTweens(false);
            texts.title3.Spawn(texts.title3.Sequence(texts.title3.MoveBy(0.2, 0, 800).SetEase(Ease.InElastic, 0, 0.6f)), texts.title3.Sequence(texts.title3.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));

            // Interactions are turned off before the exit animation so the close button cannot
            // fire again while the popup is leaving.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens(false);
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(0), buttons.close.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)), buttons.close.Sequence(buttons.close.Delay(0), buttons.close.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));
            // After 0.25 s, once most exit tweens have run, the popup is destroyed and OnHide does
            // its cleanup.
            this.Sequence(this.Delay(0.25), this.Finish(() =>
            {
                this.Destroy();
                OnHide();
            }));

            return true;
        }

        public virtual void OnClose()
        {
            // Forwards the callback that ShowVideo or Show stored in hideAction.
            Hide(hideAction);
        }
    }
}
