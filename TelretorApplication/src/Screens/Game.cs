/*
 * The in-game HUD: a score text read from controller.counter.values.score.current and a pause
 * button whose clicks go to controller.Pause.
 */
using System;
using UnityEngine;

namespace Telretor.Application.Screens
{
    public class Game : Screen
    {
        [Header("Game references")]
        public Buttons buttons;
        public Texts texts;

        [Serializable]
        public struct Buttons
        {
            public Telretor.Entities.Button pause;
        }

        [Serializable]
        public struct Texts
        {
            public Telretor.Entities.Text score;
        }

        public override void OnShow()
        {
            base.OnShow();

            texts.score.Create();
            buttons.pause.Create();
            buttons.pause.SetInteractions(true);

            // Writes the current score as soon as the screen appears; OnTimeStart writes it again.
            UpdateData();
        }

        public override void OnHide()
        {
            base.OnHide();

            // Only the pause button is destroyed on hide; the score text stays as created.
            buttons.pause.Destroy();
        }

        /*
         * =============================
         *  U T I L I T I E S 
         * =============================
         */

        public virtual void UpdateData()
        {
            texts.score.SetData(controller.counter.values.score.current);
        }

        public virtual void OnTimeStart()
        {
            UpdateData();
        }

        public virtual void OnLose()
        {
            // After a loss the pause button stays off until OnResume or the next OnShow turns it
            // on.
            buttons.pause.SetInteractions(false);
        }

        /// <summary>
        /// Environment.OnPause calls it in GAME: the pause button waits and the pause popup opens.
        /// </summary>
        public virtual void OnPause(bool state)
        {
            // The button takes the given state, and the pause popup opens whatever that state is;
            // OnResume later turns the button back on.
            buttons.pause.SetInteractions(state);
            controller.popups.pause.Show();
        }

        public virtual void OnResume()
        {
            buttons.pause.SetInteractions(true);
        }

        /*
         * =============================
         *  B U T T O N S 
         * =============================
         */

        public virtual void OnPauseButton()
        {
            controller.Pause();
        }
    }
}
