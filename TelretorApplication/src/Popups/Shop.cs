/*
 * Shop popup: CustomShow creates the popup and its five element nodes, dims the shared background
 * and fades in a close button, then records an in-app purchase impression. CustomHide animates the
 * close button and the popup's own background out and, after 0.25 s, calls Destroy and OnHide,
 * which destroys the close button and the elements. OnClose just calls Hide.
 */
using System;
using DG.Tweening;
using Telretor;
using Telretor.Entities;
using Telretor.Platform;
using UnityEngine;
using Telretor.Application.Misc;
namespace Telretor.Application.Popups
{
    public class Shop : Popup
    {
        #region SECTIONS
        [Header("Shop references")]
        public Node background;
        [Header("Shop references")]
        public Buttons buttons;
        [Serializable]
        public struct Buttons
        {
            public Button close;
        }
        public Node element1;
        public Node element2;
        public Node element3;
        public Node element4;
        public Node element5;
        [Serializable]
        public struct Audio
        {
            public AudioSource action;
        }
        #endregion
        #region ENGINE
        protected override void OnCreate()
        {
            base.OnCreate();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        public override void OnShow()
        {
            base.OnShow();
            // The five element nodes are created on show and destroyed in OnHide, so they exist
            // only while the popup is up.
            element1.Create();
            element2.Create();
            element3.Create();
            element4.Create();
            element5.Create();
        }
        public override void OnHide()
        {
            base.OnHide();
            buttons.close.Destroy();
            element1.Destroy();
            element2.Destroy();
            element3.Destroy();
            element4.Destroy();
            element5.Destroy();
        }
        #endregion
        #region CUSTOMS
        public override bool CustomShow()
        {
            Create();
            OnShow();
            controller.environment.background.Sequence(controller.environment.background.Fade(0.5f,0.8f));
            buttons.close.Create();
            buttons.close.SetFade(0f);
            buttons.close.SetScale(1f);
            buttons.close.SetPosition(0f,340f);
            // Input stays off through the 0.25 s delay and 0.6 s fade-in; the Finish callback
            // enables it, so the button cannot be tapped while still invisible.
            buttons.close.SetInteractions(false);
            buttons.close.Spawn(buttons.close.Sequence(
                buttons.close.Delay(0.25f),
                buttons.close.Fade(0.6f,1f).SetEase(Ease.OutElastic,0f,0.6f),
                buttons.close.Finish(delegate
                {
                    buttons.close.SetInteractions(true);
                })
            ));
            Tracker.IapEvents.IapImpression();
            return true;
        }
        public override bool CustomHide()
        {
            #pragma warning disable 4014
            background.Sequence(background.Delay(0.3f),background.Fade(0.2f,0f).SetEase(Ease.InElastic,0f,0.6f));
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            // Move and fade run as two sequences, so the button moves by -100 while fading to 0
            // over the same 0.2 s.
            buttons.close.Spawn(
                buttons.close.Sequence(buttons.close.MoveBy(0.2f,0f,-100f).SetEase(Ease.InElastic,0f,0.6f)),
                buttons.close.Sequence(buttons.close.Fade(0.2f,0f).SetEase(Ease.InElastic,0f,0.6f))
            );
            // The 0.25 s delay covers the close button's 0.2 s exit before Destroy and OnHide run.
            Sequence(Delay(0.25f),Finish(delegate
            {
                Destroy();
                OnHide();
            }));
            return true;
        }
        public virtual void OnClose()
        {
            Hide();
        }
        #endregion
    }
}
