using System;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Popups
{
    using Entities;

    // Shows the item just unlocked; the action runs when it is closed.
    public class UnlockIndex : Popup
    {
        [Header("UnlockIndex references")]
        public Buttons buttons;
        public Texts texts;

        [Header("UnlockIndex references")]
        public Node background;
        public Node decoration;
        public Node element;

        [Serializable]
        public struct Buttons
        {
            public Button close;
        }

        [Serializable]
        public struct Texts
        {
            public Text title;
            public Text name;
        }

        protected Item.Type type;
        protected int index;

        public override void OnHide()
        {
            base.OnHide();
            buttons.close.Destroy();
            element.Destroy();
        }

        public virtual void Show(int index, Item.Type type, Action onUnlocked)
        {
            hideAction = onUnlocked;
            this.index = index;
            this.type = type;
            base.Show(null);
        }

        public override bool CustomShow()
        {
            Create();
            OnShow();

            switch (type)
            {
                case Item.Type.BALL:
                    element.Create();
                    element.SetTexture("Balls/" + index);
                    break;
                case Item.Type.PLATE:
                    element.Create();
                    element.SetTexture("Platform/" + index + "/0");
                    break;
            }
            element.SetScale(0);
            element.Sequence(element.Delay(0.2), element.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f));

            texts.title.Create();
            texts.title.SetText("UNLOCKED");
            texts.name.Create();
            texts.name.SetText(controller.controllers.store.GetItemByIndex(type, index).name);
            texts.name.SetFade(0);
            texts.name.Sequence(texts.name.Delay(0.2), texts.name.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f));

            background.Create();
            background.Sequence(background.Fade(0.25, 0.8));

            decoration.Create();
            decoration.SetFade(0);
            decoration.SetScale(0);
            decoration.Spawn(decoration.Sequence(decoration.Delay(0.3), decoration.Fade(0.6, 0.4).SetEase(Ease.OutElastic, 0, 0.6f)), decoration.Sequence(decoration.Delay(0.3), decoration.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), decoration.Sequence(decoration.RotateBy(1, 0, 0, 10), decoration.Loops(LoopType.Incremental)));

            buttons.close.Create();
            buttons.close.SetFade(0);
            buttons.close.SetPosition(0, 300);
            buttons.close.SetInteractions(true);
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(1), buttons.close.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), buttons.close.Sequence(buttons.close.Delay(1), buttons.close.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)));

            return true;
        }

        public override bool CustomHide()
        {
            background.Sequence(background.Delay(0.2), background.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            decoration.StopTweens(false);
            decoration.Sequence(decoration.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            element.StopTweens(false);
            element.Sequence(element.Scale(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            texts.name.StopTweens(false);
            texts.name.Sequence(texts.name.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens(false);
            buttons.close.Sequence(buttons.close.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            this.Sequence(this.Delay(0.25), this.Finish(() =>
            {
                this.Destroy();
                OnHide();
            }));

            return true;
        }

        public virtual void OnClose()
        {
            Hide(hideAction);
        }
    }
}
