/*
 * A popup that credits currency and animates its display. Show(int) adds the amount to
 * controller.counter and saves it before the popup appears, so the reward is kept even if the
 * popup is never closed. CustomShow builds the entrance itself and returns true. CustomHide fades
 * every part, then destroys the popup and calls OnHide, which removes the close button. Subclasses
 * change the label through GetText and what closing does through OnClose.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Popups
{
    using Entities;

    // Shows an amount of currency and adds it to the counter.
    public class CurrencyPromotion : Popup
    {
        [Header("CurrencyPromotion references")]
        public Buttons buttons;
        public Texts texts;

        [Header("CurrencyPromotion references")]
        public Node background;
        public Node decoration;

        [Serializable]
        public struct Buttons
        {
            public Button close;
        }

        [Serializable]
        public struct Texts
        {
            public Text amount;
        }

        protected int amount;

        public override void OnHide()
        {
            base.OnHide();
            buttons.close.Destroy();
        }

        public virtual void Show(int amount)
        {
            this.amount = amount;
            controller.counter.OnCurrency(amount);
            controller.counter.Save();
            base.Show(null);
        }

        public override bool CustomShow()
        {
            Create();
            OnShow();

            texts.amount.Create();
            texts.amount.SetText(GetText());
            texts.amount.SetFade(0);
            texts.amount.SetScale(0);
            // Scale and fade run side by side, each after a 0.2 s delay; the decoration follows at
            // 0.3 s and the close button at 0.6 s.
            texts.amount.Spawn(texts.amount.Sequence(texts.amount.Delay(0.2), texts.amount.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), texts.amount.Sequence(texts.amount.Delay(0.2), texts.amount.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)));

            background.Create();
            background.Sequence(background.Fade(0.25, 0.8));

            decoration.Create();
            decoration.SetFade(0);
            decoration.SetScale(0);
            // The third sequence turns the decoration 10 degrees per second with incremental
            // loops, so it keeps spinning until CustomHide stops its tweens.
            decoration.Spawn(decoration.Sequence(decoration.Delay(0.3), decoration.Fade(0.6, 0.4).SetEase(Ease.OutElastic, 0, 0.6f)), decoration.Sequence(decoration.Delay(0.3), decoration.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), decoration.Sequence(decoration.RotateBy(1, 0, 0, 10), decoration.Loops(LoopType.Incremental)));

            buttons.close.Create();
            buttons.close.SetFade(0);
            // The button starts at (0, 300) and MoveBy then moves it by a further 200.
            buttons.close.SetPosition(0, 300);
            buttons.close.SetInteractions(true);
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(0.6), buttons.close.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), buttons.close.Sequence(buttons.close.Delay(0.6), buttons.close.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)));

            return true;
        }

        public override bool CustomHide()
        {
            background.Sequence(background.Delay(0.2), background.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            decoration.StopTweens(false);
            decoration.Sequence(decoration.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            texts.amount.StopTweens(false);
            texts.amount.Sequence(texts.amount.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            // Interactions go off first so the button cannot be pressed again while it fades.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens(false);
            buttons.close.Sequence(buttons.close.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            // After 0.25 s the popup is destroyed and OnHide runs.
            this.Sequence(this.Delay(0.25), this.Finish(() =>
            {
                this.Destroy();
                OnHide();
            }));

            return true;
        }

        protected virtual string GetText()
        {
            return "+" + amount;
        }

        public virtual void OnClose()
        {
            Hide();
        }
    }
}
