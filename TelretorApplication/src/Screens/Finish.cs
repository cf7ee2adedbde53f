/*
 * The screen shown after a game, with the score, the current mission's description and the best
 * display. OnContinue disables the action button and hides the screen; once hidden, it resets the
 * counter and environment before entering PREPARE. OnSkip skips the current mission and rewrites
 * the texts. OnUpdateData refreshes the texts and, unless the environment uses a colour skin, the
 * counter's skin.
 */
using System;
using UnityEngine;

using Telretor.Application.Misc;

namespace Telretor.Application.Screens
{
    public class Finish : Screen
    {
        [Header("Finish references")]
        public Buttons buttons;
        public Texts texts;

        public DisplayScore best;

        [Serializable]
        public struct Buttons
        {
            public Telretor.Entities.Button action;
            public Telretor.Entities.Button skip;
        }

        [Serializable]
        public struct Texts
        {
            public Telretor.Entities.Text score;
            public Telretor.Entities.Text mission;
        }

        public override void OnShow()
        {
            base.OnShow();

            best.Create();
            texts.score.Create();
            texts.mission.Create();
            buttons.action.Create();
            buttons.action.SetInteractions(true);
            buttons.skip.Create();
            buttons.skip.SetInteractions(true);

            UpdateTexts();
        }

        public override void OnHide()
        {
            base.OnHide();

            best.Destroy();
            buttons.skip.Destroy();
            // Hiding also hides the counter's skin, which OnUpdateData may have refreshed.
            controller.counter.skin.Hide();
        }

        /*
         * =============================
         *  U T I L I T I E S 
         * =============================
         */

        protected virtual void UpdateTexts()
        {
            texts.score.SetData(controller.counter.values.score.current);
            texts.mission.SetData(controller.controllers.mission.GetCurrentMissionDescription());
        }

        public virtual void OnUpdateData()
        {
            UpdateTexts();

            if (!controller.environment.IsColorSkin())
            {
                controller.counter.skin.OnUpdateData();
            }
        }

        /*
         * =============================
         *  B U T T O N S 
         * =============================
         */

        /// <summary>
        /// Goes on to the next game: the board of the current level is laid out again and PREPARE
        /// waits for the first touch.
        /// </summary>
        public virtual void OnContinue()
        {
            // Turning the button off first stops a second tap from queueing another hide and
            // reset.
            buttons.action.SetInteractions(false);

            Hide(() =>
            {
                controller.counter.Reset();
                controller.environment.Reset();
                controller.ChangeState(Controller.State.PREPARE);
            });
        }

        public virtual void OnSkip()
        {
            controller.controllers.mission.SkipMission();

            // The skip button is removed after one use, and only OnShow creates it again, so a
            // mission can be skipped once per showing.
            buttons.skip.Destroy();
            UpdateTexts();
        }
    }
}
