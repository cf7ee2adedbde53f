/*
 * A promotion screen that shows seven element nodes over a sliding background and keeps a rotating
 * index from 1 to 7 in storage. OnShow advances the index once 24 hours have passed since
 * "promotion.time". CustomShow slides the background in from the right, and OnComplete brings up
 * the close button after a delay. OnClose hides the screen and picks the next controller state
 * from controller.p.
 */
using System;
using DG.Tweening;
using UnityEngine;

using Telretor.Application.Misc;
using Telretor.Platform;
using Telretor.Application.Screens;

namespace Telretor.Application.Screens
{
    public partial class Promotion : Screen
    {
        [Header("Promotion references")]
        public Buttons buttons;
        public Texts texts;

        public Node background;

        public Node element1;
        public Node element2;
        public Node element3;
        public Node element4;
        public Node element5;
        public Node element6;
        public Node element7;

        /// <summary>
        /// Stays 0 until OnShow sets it; GetIndex returns it.
        /// </summary>
        protected int index = 0;

        [Serializable]
        public struct Buttons
        {
            public Entities.Button close;
        }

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

            // Under 24 hours the stored index is reused; from 24 hours it moves up by one, and
            // from 48 hours it restarts at 1. Both branches reset "promotion.time", so the next
            // step needs another full 24 hours.
            if(Times.HoursElapsedSince("promotion.time", 24))
            {
                if(Times.HoursElapsedSince("promotion.time", 48))
                {
                    Storage.SetInt("promotion.time", Times.Now());
                    index = 1;
                } else {
                    Storage.SetInt("promotion.time", Times.Now());
                    index = Storage.GetInt("promotion.index") + 1;
                }

                // Stepping past 7 wraps: a stored 7 shown a day later becomes 8, then 1.
                if(index >= 8)
                {
                    index = 1;
                }
                Storage.SetInt("promotion.index", index);
                Storage.Save();
            }
            else
            {
                index = Storage.GetInt("promotion.index");
            }

            element1.Create();
            element2.Create();
            element3.Create();
            element4.Create();
            element5.Create();
            element6.Create();
            element7.Create();
        }

        public override void OnHide()
        {
            base.OnHide();

            element1.Destroy();
            element2.Destroy();
            element3.Destroy();
            element4.Destroy();
            element5.Destroy();
            element6.Destroy();
            element7.Destroy();
        }

        /*
         * =============================
         *  M A N A G E M E N T 
         * =============================
         */

        public override bool CustomShow()
        {
            controller.environment.background.Sequence(controller.environment.background.Fade(0.5d, 1d));

            Create();
            OnShow();

            background.Create();

            background.SetFade(1d);
            // The background starts one screen width to the right and settles at (0, 0) over 1 s.
            background.SetPosition(controller.GetWidth(), 0d);

            background.Sequence(background.Move(1d, 0d, 0d, 0d).SetEase(Ease.OutElastic, 0f, 0.6f));

            return true;
        }

        public override bool CustomHide()
        {
            // Fade and move run in parallel; Destroy and OnHide wait for the 1 s move, not the 0.5
            // s fade.
            background.Spawn(background.Sequence(background.Fade(0.5d, 0d)), background.Sequence(
                background.Move(1d, 0d, controller.GetHeight() + 400f, 0d).SetEase(Ease.OutElastic, 0f, 0.6f),
                background.Finish(() =>
                {
                    Destroy();
                    OnHide();
                })
            ));

            // The close button is disabled first, then moved down by 100 and faded out over 0.2 s.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.MoveBy(0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)), buttons.close.Sequence(buttons.close.Fade(0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f)));

            return true;
        }

        public virtual void OnComplete()
        {
            // After 3 s the background moves to (0, 100). The close button starts at (0, 100), and
            // 0.25 s after the background starts it moves up by 200 and fades in.
            background.Sequence(
                background.Delay(3d),
                background.Move(1d, 0d, 100d, 0d).SetEase(Ease.OutElastic, 0f, 0.6f)
            );

            buttons.close.Create();
            
            buttons.close.SetFade(0d);
            buttons.close.SetPosition(0d, 100d);

            buttons.close.SetInteractions(true);
            buttons.close.Spawn(
                buttons.close.Sequence(buttons.close.Delay(3.25d), buttons.close.MoveBy(0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                buttons.close.Sequence(buttons.close.Delay(3.25d), buttons.close.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );
        }

        public virtual void OnClose()
        {
            Hide(() =>
            {
                // NONE leads to MENU; GAME, REVIVE and COMPLETE lead to FINISH; any other value
                // leads to NONE.
                switch(controller.p)
                {
                    case Controller.State.NONE:
                        controller.ChangeState(Controller.State.MENU);
                        break;

                    case Controller.State.GAME:
                    case Controller.State.REVIVE:
                    case Controller.State.COMPLETE:
                        controller.ChangeState(Controller.State.FINISH);
                        break;

                    default:
                        controller.ChangeState(Controller.State.NONE);
                        break;
                }
            });
        }

        public virtual int GetIndex()
        {
            return index;
        }

        public virtual bool State()
        {
            // Uses the same 24 hour test as OnShow but writes nothing, so calling it does not move
            // the index.
            return Times.HoursElapsedSince("promotion.time", 24);
        }
    }
}
