/*
 * Drives a timed reward button that alternates between a waiting state, which shows a countdown,
 * and an active state, which pulses until it is clicked. The deadline is the sum of two stored
 * values, a start time and a delay, so it persists across restarts. OnCreate compares that
 * deadline with Times.Now to pick the first state. ChangeState runs OnNormal or OnActive once per
 * transition, and Update then polls the deadline each frame while waiting. Clicking the active
 * button advances a stepped delay schedule in ChangeTime, returns to waiting, hides the banner ad
 * and opens the currency present popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Telretor.Audio;
using Telretor.Entities;
using Telretor.Platform;

using Text = Telretor.Entities.Text;
using Button = Telretor.Entities.Button;

namespace Telretor.Application.Misc.Buttons
{
    public class Present : Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("Button references")]
        public Text text1;
        public Text text2;

        /// <summary>
        /// Starts as NONE, which OnCreate resolves into NORMAL or ACTIVE; NONE itself has no
        /// animation, click handling or per-frame work.
        /// </summary>
        protected State state;

        public enum State
        {
            NONE,
            NORMAL,
            ACTIVE
        }

        [Header("Present audio references")]
        public Audio audio;

        /// <summary>
        /// Holds the sounds for the three chimes of the active pulse and for tapping the button
        /// while it is still waiting.
        /// </summary>
        [System.Serializable]
        public struct Audio
        {
            public AudioSource active1;
            public AudioSource active2;
            public AudioSource active3;

            public AudioSource normal;
        }

        /// <summary>
        /// ChangeState ignores a transition to the current state, so a button that already has a
        /// state when re-created replays that state's animations directly here.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            switch (state)
            {
                case State.NONE:
                    // The deadline has passed; a sum of zero or less is treated as no schedule
                    // yet, so the first delay is scheduled instead of making the present available
                    // at once.
                    if (GetTime() < Times.Now())
                    {
                        if (GetTime() <= 0)
                        {
                            ChangeTime();
                            ChangeState(State.NORMAL);
                        }
                        else
                        {
                            ChangeState(State.ACTIVE);
                        }
                    }
                    else
                    {
                        ChangeState(State.NORMAL);
                    }

                    break;
                case State.ACTIVE:
                    OnActive();

                    break;
                case State.NORMAL:
                    OnNormal();

                    break;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Switches the visuals to waiting: it stops the looping pulse started by OnActive, brings
        /// the button back to full scale, white and full opacity over 0.2, and swaps text2 out for
        /// text1.
        /// </summary>
        protected virtual void OnNormal()
        {
            StopTweens();

            Spawn
            (
                Sequence
                (
                    Scale(this, 0.2, 1)
                ),

                Sequence
                (
                    Tweener_Color.Color(this, 0.2, 1, 1, 1, 1)
                ),

                Sequence
                (
                    Fade(this, 0.2, 1)
                )
            );

            // text1 starts invisible and grows in only after a 0.2 delay, which is when text2 has
            // finished shrinking out.
            text1.Create();
            text1.SetScale(0);
            text1.SetFade(0);
            text1.Spawn
            (
                text1.Sequence
                (
                    text1.Delay(0.2),
                    text1.Scale(0.2, 1).SetEase(Ease.InOutSine)
                ),

                text1.Sequence
                (
                    text1.Delay(0.2),
                    text1.Fade(0.2, 1).SetEase(Ease.InOutSine)
                )
            );

            // text2 is destroyed only after its fade ends, so it stays visible during the swap.
            text2.Spawn
            (
                text2.Sequence
                (
                    text2.Scale(0.2, 0).SetEase(Ease.InOutSine)
                ),

                text2.Sequence
                (
                    text2.Fade(0.2, 0).SetEase(Ease.InOutSine), 
                    text2.Finish(() => 
                    {
                        text2.Destroy();
                    })
                )
            );
        }

        /// <summary>
        /// Switches to the active look: the button snaps to full scale and white, then pulses,
        /// while text1 is replaced by text2.
        /// </summary>
        protected virtual void OnActive()
        {
            SetScale(1);
            SetColor(1, 1, 1, 1);

            // Both loops last 2.6: six 0.1 steps plus a 2 second pause, so the three fade dips
            // stay in step with the three scale pulses. Chimes play only while the controller is
            // in its FINISH state; in any other state the pulse runs silently.
            Spawn
            (
                Sequence
                (
                    Scale(this, 0.1, 1.3),
                    Finish(() => { if (controller.state == Controller.State.FINISH) Sound.Play(audio.active1); }),

                    Scale(this, 0.1, 1),
                    Scale(this, 0.1, 1.3),
                    Finish(() => { if (controller.state == Controller.State.FINISH) Sound.Play(audio.active2); }),

                    Scale(this, 0.1, 1),
                    Scale(this, 0.1, 1.3),
                    Finish(() => { if (controller.state == Controller.State.FINISH) Sound.Play(audio.active3); }),
                    Scale(this, 0.1, 1),
                    Delay(2),

                    Loops()
                ),

                Sequence
                (
                    Fade(this, 0.1, 0.5),
                    Fade(this, 0.1, 1),
                    Fade(this, 0.1, 0.5),
                    Fade(this, 0.1, 1),
                    Fade(this, 0.1, 0.5),
                    Fade(this, 0.1, 1),
                    Delay(2),

                    Loops()
                )
            );

            // text2 enters from scale 0 and full transparency after the same 0.2 delay that text1
            // uses when it leaves in OnNormal.
            text2.Create();
            text2.SetScale(0);
            text2.SetFade(0);
            text2.Spawn
            (
                text2.Sequence
                (
                    text2.Delay(0.2),
                    text2.Scale(0.2, 0.95).SetEase(Ease.InOutSine),
                    text2.Finish(() =>
                    {
                        // This loop is started from the Finish callback, so the breathing between
                        // 0.95 and 1.05, taking 0.5 each way, begins only after the entry scale
                        // completes.
                        text2.Sequence
                        (
                            text2.Scale(0.5, 1.05).SetEase(Ease.InOutSine),
                            text2.Scale(0.5, 0.95).SetEase(Ease.InOutSine),
                            text2.Loops()
                        );
                    })
                ),

                text2.Sequence
                (
                    text2.Delay(0.2),
                    text2.Fade(0.2, 1).SetEase(Ease.InOutSine)
                )
            );

            // text1 is destroyed once its fade-out ends.
            text1.Spawn
            (
                text1.Sequence
                (
                    text1.Scale(0.2, 0).SetEase(Ease.InOutSine)
                ),

                text1.Sequence
                (
                    text1.Fade(0.2, 0).SetEase(Ease.InOutSine),
                    text1.Finish(() => 
                    {
                        text1.Destroy();
                    })
                )
            );
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            switch (state)
            {
                case State.ACTIVE:
                    // ChangeTime must run before ChangeState, so that the next UpdateNormal sees
                    // the new deadline; with the expired one it would switch straight back to
                    // ACTIVE.
                    ChangeTime();
                    ChangeState(State.NORMAL);

                    Ad.Hide(Ad.Type.BANNER);

                    controller.popups.currency.present.Show(Popups.CurrencyPresent.Type.FIRST);

                    break;
                case State.NORMAL:
                    // Shakes the button while it is waiting: the offsets +10, -20, +20 and -10 sum
                    // to zero, so after 0.4 the button ends where it started.
                    Sequence
                    (
                        MoveBy(this, 0.1, 10, 0).SetEase(Ease.InSine),
                        MoveBy(this, 0.1, -20, 0).SetEase(Ease.InSine),
                        MoveBy(this, 0.1, 20, 0).SetEase(Ease.InSine),
                        MoveBy(this, 0.1, -10, 0).SetEase(Ease.InSine)
                    );
        
                    break;
            }
        }

        /// <summary>
        /// Only ACTIVE uses the base click sound; NORMAL plays its own sound and NONE is silent.
        /// </summary>
        protected override void OnPointerClickAudio()
        {
            switch (state)
            {
                case State.ACTIVE:
                    base.OnPointerClickAudio();

                    break;
                case State.NORMAL:
                    Sound.Play(audio.normal);

                    break;
            }
        }

        /// <summary>
        /// Returns the deadline as stored start time plus stored delay, in the same units as
        /// Times.Now; a start S with a delay D gives a deadline of S + D.
        /// </summary>
        protected virtual int GetTime()
        {
            return Storage.GetInt("present.time.current") + Storage.GetInt("present.time.elapsed");
        }

        /// <summary>
        /// Advances a stored schedule index and restarts the countdown from now. Indices 0 through
        /// 5 step forward, with delays of 5, 15, 30, 60, 15 and 45 minutes. Index 6 waits 60
        /// minutes and wraps to 1, so the 5 minute first delay is used only once. An index outside
        /// 0 to 6 keeps its value and gets a zero delay, which makes the deadline the current time.
        /// </summary>
        protected virtual void ChangeTime()
        {
            int index = Storage.GetInt("present.index");
            int delay = 0;

            switch (index)
            {
                case 0:
                    index++;
                    delay = Times.Minutes(5);

                    break;
                case 1:
                    index++;
                    delay = Times.Minutes(15);

                    break;
                case 2:
                    index++;
                    delay = Times.Minutes(30);

                    break;
                case 3:
                    index++;
                    delay = Times.Minutes(60);

                    break;
                case 4:
                    index++;
                    delay = Times.Minutes(15);

                    break;
                case 5:
                    index++;
                    delay = Times.Minutes(45);

                    break;
                case 6:
                    index = 1;
                    delay = Times.Minutes(60);

                    break;
            }

            // The new start time, delay and index are all written before Save, so the deadline is
            // persisted as one consistent step.
            Storage.SetInt("present.time.current", Times.Now());
            Storage.SetInt("present.time.elapsed", delay);
            Storage.SetInt("present.index", index);
            Storage.Save();
        }

        /// <summary>
        /// Runs the entry animation only on an actual change; switching to NONE only stores the
        /// value.
        /// </summary>
        protected virtual void ChangeState(State state)
        {
            if (this.state != state)
            {
                this.state = state;

                switch (this.state)
                {
                    case State.NORMAL:
                        OnNormal();

                        break;
                    case State.ACTIVE:
                        OnActive();

                        break;
                }
            }
        }

        protected virtual void UpdateNormal()
        {
            // Goes active once the deadline is past; otherwise it refreshes the countdown text,
            // passing the minutes and the seconds left as two separate values.
            if(Times.SecondsLeft(GetTime()) < 0)
            {
                ChangeState(State.ACTIVE);
            }
            else
            {
                text1.SetData(Times.Decorate(Times.MinutesLeft(GetTime())), Times.Decorate(Times.SecondsLeft(GetTime())));
            }
        }

        protected virtual void UpdateActive()
        {

        }

        /// <summary>
        /// While NORMAL, each frame checks the deadline and updates the countdown.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            switch (state)
            {
                case State.NORMAL:
                    UpdateNormal();

                    break;
                case State.ACTIVE:
                    UpdateActive();

                    break;
            }
        }
    }
}
