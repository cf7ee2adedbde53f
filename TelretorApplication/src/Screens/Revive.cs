/*
 * Shows a revive offer with a countdown and lets the player watch an incentivized ad to continue.
 * CustomShow dims the background and staggers in the score, the texts, the buttons and the
 * decorations, then runs a countdown on decoration2 whose finish calls OnClose. OnAction stops
 * that countdown and shows the ad. On success it hides the screen behind the foreground and
 * returns the controller to PREPARE, paused; on failure it shakes the action button and closes.
 * CustomHide fades the elements out and, 0.3 s later, destroys the screen and calls OnHide.
 */
using System;
using DG.Tweening;
using UnityEngine;

using Telretor.Application.Misc;
using Telretor.Audio;
using Telretor.Platform;
using Telretor.Application.Screens;

namespace Telretor.Application.Screens
{
    public class Revive : Screen
    {
        [Header("Revive references")]
        public Buttons buttons;
        public Texts texts;

        public Node score;

        public Node decoration1;
        public Node decoration2;

        [Header("Revive audio references")]
        public Audio audio;

        [Serializable]
        public struct Buttons
        {
            public Entities.Button action;
            public Entities.Button close;
        }

        [Serializable]
        public struct Texts
        {
            public Entities.Text score;
            public Entities.Text decoration;
            public Entities.Text complete;
        }

        [Serializable]
        public struct Audio
        {
            public AudioSource revive;
        }
        
        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
            
            // Only the score node and the two buttons are destroyed here; the texts and
            // decorations are just faded in CustomHide.
            score.Destroy();

            buttons.action.Destroy();
            buttons.close.Destroy();
        }

        /*
         * =============================
         *  M A N A G E M E N T 
         * =============================
         */

        public override bool CustomShow()
        {
            // The background fades to 0.8 over 0.25 s; OnAction later sets it back to 0.8 after a
            // revive.
            controller.environment.background.Sequence(controller.environment.background.Fade(0.25d, 0.8d));

            Create();
            OnShow();

            Sound.Play(audio.revive);

            // Both timings are remote parameters; the second argument is used when no remote value
            // is set, so by default the countdown lasts 10 s and the close button waits 3 s.
            float progressTime = Telretor.Platform.Firebase.Parameters.GetFloat("revive_progress", 10.0f);
            float closeButtonDelay = Telretor.Platform.Firebase.Parameters.GetFloat("revive_btn_close_delay", 3.0f);

            texts.score.Create();

            texts.score.SetData(controller.counter.values.score.current);

            texts.score.SetFade(1d);
            // The score text starts at y -300 and moves by -200, ending at -500 after a 0.6 s
            // elastic move.
            texts.score.SetPosition(0d, -300d);

            texts.score.Spawn(
                texts.score.Sequence(texts.score.Delay(0d), texts.score.MoveBy(0.6d, 0d, -200d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            texts.decoration.Create();

            texts.decoration.SetFade(1d);
            // The decoration and complete texts scale from 0 to 1 one after another, at 0.7 s and
            // 1 s.
            texts.decoration.SetScale(0d);

            texts.decoration.Spawn(
                texts.decoration.Sequence(texts.decoration.Delay(0.7d), texts.decoration.Scale(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            texts.complete.Create();

            texts.complete.SetFade(1d);
            texts.complete.SetScale(0d);

            texts.complete.Spawn(
                texts.complete.Sequence(texts.complete.Delay(1d), texts.complete.Scale(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            // Level progress is scaled to a percentage and truncated, so 0.456 is shown as 45.
            texts.complete.SetData((int)(controller.counter.GetLevelProgress() * 100f));

            score.Create();

            score.SetFade(0d);
            // The node starts hidden at y -700 and, after 0.5 s, fades in while moving up to -650.
            score.SetPosition(0d, -700d);

            score.Spawn(
                score.Sequence(score.Delay(0.5d), score.MoveBy(0.6d, 0d, 50d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                score.Sequence(score.Delay(0.5d), score.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            buttons.action.Create();

            buttons.action.SetFade(0d);
            buttons.action.SetPosition(0d, 350d);

            // The action button takes input at once, although it stays invisible until its fade-in
            // begins at 1 s; it ends at y 550.
            buttons.action.SetInteractions(true);
            buttons.action.Spawn(
                buttons.action.Sequence(buttons.action.Delay(1d), buttons.action.MoveBy(0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                buttons.action.Sequence(buttons.action.Delay(1d), buttons.action.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            buttons.close.Create();

            buttons.close.SetFade(0d);
            buttons.close.SetPosition(0d, 400d);

            // The close button can't be pressed until the delay and its 0.6 s fade-in have both
            // finished, which is about 3.6 s with the default delay.
            buttons.close.SetInteractions(false);
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(closeButtonDelay), buttons.close.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f), buttons.close.Finish(() => {buttons.close.SetInteractions(true);})));
            
            decoration1.Create();

            decoration1.SetFade(0d);
            decoration1.SetRotation(0d);

            // decoration1 fades in to 0.3 and, with incremental loops, keeps turning another 10
            // degrees each second.
            decoration1.Spawn(
                decoration1.Sequence(decoration1.Delay(0.5), decoration1.Fade(0.6d, 0.3d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                decoration1.Sequence(decoration1.RotateBy(1d, 0d, 0d, 10d), decoration1.Loops(LoopType.Incremental))
            );

            decoration2.Create();

            decoration2.SetFade(0d);
            decoration2.SetProgress(1d);

            // After its fade-in, decoration2's progress runs from 1 to 0 over progressTime and
            // then calls OnClose, so the offer closes if the player does nothing; OnAction stops
            // this tween so it can't close the screen during the ad.
            decoration2.Spawn(
                decoration2.Sequence(decoration2.Fade(0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f), decoration2.Progress(progressTime, 0d), decoration2.Finish(() =>
                {
                    OnClose();
                }))
            );

            return true;
        }

        public override bool CustomHide()
        {
            texts.decoration.StopTweens();
            texts.decoration.Sequence(texts.decoration.Fade(0.2d, 0d));

            texts.complete.StopTweens();
            texts.complete.Sequence(texts.complete.Fade(0.2d, 0d));

            decoration1.StopTweens();
            decoration1.Sequence(decoration1.Fade(0.2d, 0d));

            decoration2.StopTweens();
            decoration2.Sequence(decoration2.Fade(0.2d, 0d));

            // Input is turned off before the exit tweens start so a button can't be pressed again
            // while it animates out.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(0d), buttons.close.MoveBy(0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)), buttons.close.Sequence(buttons.close.Delay(0d), buttons.close.Fade(0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f)));

            buttons.action.SetInteractions(false);
            buttons.action.StopTweens();
            buttons.action.Spawn(buttons.action.Sequence(buttons.action.Delay(0.1d), buttons.action.MoveBy(0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)), buttons.action.Sequence(buttons.action.Delay(0.1d), buttons.action.Fade(0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f)));

            Sound.Stop(audio.revive);

            // The 0.3 s wait covers the action button's 0.1 s delay plus its 0.2 s fade before the
            // screen's elements are destroyed.
            this.Sequence(this.Delay(0.3d), this.Finish(() =>
            {
                Destroy();
                OnHide();
            }));

            return true;
        }

        public virtual void OnAction()
        {
            decoration2.StopTweens();

            // The reward type is set before the ad is shown.
            Ad.rewardType = RewardType.Revive;

            // The first callback gets whether the ad succeeded; the second gets whether the
            // processing popup should be shown.
            Ad.Show(Ad.Type.INCENTIVIZED, (state) =>
            {
                if(state)
                {
                    controller.environment.foreground.Create();
                    controller.environment.foreground.StopTweens();

                    // The foreground fades fully in before Hide runs, so the reset happens behind
                    // a covered screen; it is faded out and destroyed inside Hide's callback.
                    controller.environment.foreground.Sequence(controller.environment.foreground.Fade(0.2d, 1d), controller.environment.foreground.Finish(() =>
                    {
                        Hide(() =>
                        {
                            controller.environment.foreground.Sequence(controller.environment.foreground.Fade(0.2d, 0d), controller.environment.foreground.Finish(() =>
                            {
                                controller.environment.foreground.Destroy();
                            }));

                            controller.character.ResetCurrentPlate();
                            controller.ChangeState(Controller.State.PREPARE);
                            controller.Pause();

                            controller.environment.background.StopTweens();
                            controller.environment.background.Sequence(controller.environment.background.Fade(0.2d, 0.8d));
                        });
                    }));
                } else {
                    // The shake moves by +10, -20, +20 and -10, which adds up to zero, so the
                    // button returns to where it started before OnClose runs.
                    buttons.action.Sequence(
                        buttons.action.MoveBy(0.1d, 10d, 0d).SetEase(Ease.InSine),
                        buttons.action.MoveBy(0.1d, -20d, 0d).SetEase(Ease.InSine),
                        buttons.action.MoveBy(0.1d, 20d, 0d).SetEase(Ease.InSine),
                        buttons.action.MoveBy(0.1d, -10d, 0d).SetEase(Ease.InSine),

                        buttons.action.Finish(() =>
                        {
                            OnClose();
                        })
                    );
                }
            }, (status) =>
            {
                if(status)
                {
                    controller.popups.process.Show();
                } else {
                    // When processing ends, the popup is removed and both buttons stop taking
                    // input, so neither can start another ad or close the screen a second time.
                    controller.popups.process.Destroy();
                    buttons.action.SetInteractions(false);
                    buttons.close.SetInteractions(false);
                }
            });
        }

        public virtual void OnClose()
        {
            Hide(() =>
            {
                // Only the NORMAL and COMPLETE mission states are handled; for any other state the
                // screen just hides.
                switch(controller.controllers.mission.GetCurrentMission().state)
                {
                    case Mission.State.NORMAL:
                        controller.ChangeState(Controller.State.FINISH);
                        break;

                    case Mission.State.COMPLETE:
                        controller.popups.currency.mission.Show();
                        break;
                }
            });
        }
    }
}
