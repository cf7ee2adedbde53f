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
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.25d, 0.8d));

            Create();
            OnShow();

            Sound.Play(audio.revive);

            float revive_progress = Telretor.Platform.Firebase.Parameters.GetFloat("revive_progress", 10.0f);
            float revive_close_btn = Telretor.Platform.Firebase.Parameters.GetFloat("revive_btn_close_delay", 3.0f);

            texts.score.Create();

            texts.score.SetData(new int[]{ controller.counter.values.score.current });

            Node_Color.SetFade(texts.score, 1d);
            Node_Position.SetPosition(texts.score, 0d, -300d);

            texts.score.Spawn(
                texts.score.Sequence(Tweener_Delay.Delay(texts.score, 0d), Tweener_Move.MoveBy(texts.score, 0.6d, 0d, -200d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            texts.decoration.Create();

            Node_Color.SetFade(texts.decoration, 1d);
            Node_Scale.SetScale(texts.decoration, 0d);

            texts.decoration.Spawn(
                texts.decoration.Sequence(Tweener_Delay.Delay(texts.decoration, 0.7d), Tweener_Scale.Scale(texts.decoration, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            texts.complete.Create();

            Node_Color.SetFade(texts.complete, 1d);
            Node_Scale.SetScale(texts.complete, 0d);

            texts.complete.Spawn(
                texts.complete.Sequence(Tweener_Delay.Delay(texts.complete, 1d), Tweener_Scale.Scale(texts.complete, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            texts.complete.SetData(new int[]{ (int)(controller.counter.GetLevelProgress() * 100f) });

            score.Create();

            Node_Color.SetFade(score, 0d);
            Node_Position.SetPosition(score, 0d, -700d);

            score.Spawn(
                score.Sequence(Tweener_Delay.Delay(score, 0.5d), Tweener_Move.MoveBy(score, 0.6d, 0d, 50d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                score.Sequence(Tweener_Delay.Delay(score, 0.5d), Tweener_Color.Fade(score, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            buttons.action.Create();

            Node_Color.SetFade(buttons.action, 0d);
            Node_Position.SetPosition(buttons.action, 0d, 350d);

            buttons.action.SetInteractions(true);
            buttons.action.Spawn(
                buttons.action.Sequence(Tweener_Delay.Delay(buttons.action, 1d), Tweener_Move.MoveBy(buttons.action, 0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                buttons.action.Sequence(Tweener_Delay.Delay(buttons.action, 1d), Tweener_Color.Fade(buttons.action, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f))
            );

            buttons.close.Create();

            Node_Color.SetFade(buttons.close, 0d);
            Node_Position.SetPosition(buttons.close, 0d, 400d);

            buttons.close.SetInteractions(false);
            buttons.close.Spawn(buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, revive_close_btn), Tweener_Color.Fade(buttons.close, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f), Tweener_Misc.Finish(buttons.close, () => {buttons.close.SetInteractions(true);})));
            
            decoration1.Create();

            Node_Color.SetFade(decoration1, 0d);
            Node_Rotation.SetRotation(decoration1, 0d);

            decoration1.Spawn(
                decoration1.Sequence(Tweener_Delay.Delay(decoration1, 0.5), Tweener_Color.Fade(decoration1, 0.6d, 0.3d).SetEase(Ease.OutElastic, 0f, 0.6f)),
                decoration1.Sequence(Tweener_Rotate.RotateBy(decoration1, 1d, 0d, 0d, 10d), Tweener_Misc.Loops(decoration1, LoopType.Incremental))
            );

            decoration2.Create();

            Node_Color.SetFade(decoration2, 0d);
            Node_Progress.SetProgress(decoration2, 1d);

            decoration2.Spawn(
                decoration2.Sequence(Tweener_Color.Fade(decoration2, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f), Tweener_Progress.Progress(decoration2, revive_progress, 0d), Tweener_Misc.Finish(decoration2, () =>
                {
                    OnClose();
                }))
            );

            return true;
        }

        public override bool CustomHide()
        {
            texts.decoration.StopTweens();
            texts.decoration.Sequence(Tweener_Color.Fade(texts.decoration, 0.2d, 0d));

            texts.complete.StopTweens();
            texts.complete.Sequence(Tweener_Color.Fade(texts.complete, 0.2d, 0d));

            decoration1.StopTweens();
            decoration1.Sequence(Tweener_Color.Fade(decoration1, 0.2d, 0d));

            decoration2.StopTweens();
            decoration2.Sequence(Tweener_Color.Fade(decoration2, 0.2d, 0d));

            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            buttons.close.Spawn(buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 0d), Tweener_Move.MoveBy(buttons.close, 0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)), buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 0d), Tweener_Color.Fade(buttons.close, 0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f)));

            buttons.action.SetInteractions(false);
            buttons.action.StopTweens();
            buttons.action.Spawn(buttons.action.Sequence(Tweener_Delay.Delay(buttons.action, 0.1d), Tweener_Move.MoveBy(buttons.action, 0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)), buttons.action.Sequence(Tweener_Delay.Delay(buttons.action, 0.1d), Tweener_Color.Fade(buttons.action, 0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f)));

            Sound.Stop(audio.revive);

            this.Sequence(Tweener_Delay.Delay(this, 0.3d), Tweener_Misc.Finish(this, () =>
            {
                Destroy();
                OnHide();
            }));

            return true;
        }

        public virtual void OnAction()
        {
            decoration2.StopTweens();

            Ad.rewardType = RewardType.Revive;

            Ad.Show(Ad.Type.INCENTIVIZED, (state) =>
            {
                if(state)
                {
                    controller.environment.foreground.Create();
                    controller.environment.foreground.StopTweens();

                    controller.environment.foreground.Sequence(Tweener_Color.Fade(controller.environment.foreground, 0.2d, 1d), Tweener_Misc.Finish(controller.environment.foreground, () =>
                    {
                        Hide(() =>
                        {
                            controller.environment.foreground.Sequence(Tweener_Color.Fade(controller.environment.foreground, 0.2d, 0d), Tweener_Misc.Finish(controller.environment.foreground, () =>
                            {
                                controller.environment.foreground.Destroy();
                            }));

                            controller.character.ResetCurrentPlate();
                            controller.ChangeState(Controller.State.PREPARE);
                            controller.Pause();

                            controller.environment.background.StopTweens();
                            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.2d, 0.8d));
                        });
                    }));
                } else {
                    buttons.action.Sequence(
                        Tweener_Move.MoveBy(buttons.action, 0.1d, 10d, 0d).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(buttons.action, 0.1d, -20d, 0d).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(buttons.action, 0.1d, 20d, 0d).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(buttons.action, 0.1d, -10d, 0d).SetEase(Ease.InSine),

                        Tweener_Misc.Finish(buttons.action, () =>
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
