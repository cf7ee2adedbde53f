/*
 * Reuses the currency popup to present an unlocked item. GetText returns the item's name from the
 * store, and CustomShow scales in a picture of the item before running the base entrance. Show
 * stores index and type first because both methods read them. base.Show(null) cannot bind to
 * Show(int), since null is not an int, so it reaches the Popup overload and credits no currency.
 * hideAction is set afterwards so that OnClose passes it to Hide.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Popups
{
    // Shows the item just unlocked, by its name, in the frame of the currency popup; the action runs when it is closed.
    public class UnlockIndex : CurrencyPromotion
    {
        [Header("UnlockIndex references")]
        public Node element;

        protected Item.Type type;
        protected int index;

        public override void OnHide()
        {
            base.OnHide();
            element.Destroy();
        }

        public virtual void Show(int index, Item.Type type, Action onUnlocked)
        {
            this.index = index;
            this.type = type;
            base.Show(null);
            hideAction = onUnlocked;
        }

        protected override string GetText()
        {
            return controller.controllers.store.GetItemByIndex(type, index).name;
        }

        public override bool CustomShow()
        {
            switch (type)
            {
                case Item.Type.BALL:
                    element.Create();
                    // Ball 3 loads "Balls/3" and plate 3 loads "Platform/3/0"; other types create
                    // no element.
                    element.SetTexture("Balls/" + index);
                    break;
                case Item.Type.PLATE:
                    element.Create();
                    element.SetTexture("Platform/" + index + "/0");
                    break;
            }
            element.SetScale(0);
            element.Sequence(element.Delay(0.2), element.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f));
            return base.CustomShow();
        }

        public override bool CustomHide()
        {
            element.StopTweens(false);
            element.Sequence(element.Scale(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            return base.CustomHide();
        }

        public override void OnClose()
        {
            Hide(hideAction);
        }
    }
}
