/*
 * Pause overlay over the game screen: CustomShow dims the shared background, parents the popup
 * under the game screen and animates four buttons and a title in; CustomHide plays the reverse
 * and, after 0.5 s, calls OnHide and Destroy. Each action method goes through Hide first and does
 * its controller work in Hide's callback, so play resumes, restarts, or leaves for the menu or
 * extra screen only after the overlay is torn down. OnRestart and OnMenu also cover the switch
 * with a foreground fade.
 */
using System;
using DG.Tweening;
using Telretor;
using UnityEngine;
namespace Telretor.Application.Popups
{
    public class Pause : Popup
    {
        #region SECTIONS
        [Header("Pause references")]
        public Buttons buttons;
        [Serializable]
        public struct Buttons
        {
            public Entities.Button resume;
            public Entities.Button restart;
            public Entities.Button menu;
            public Entities.Button more;
        }
        public Texts texts;
        [Serializable]
        public struct Texts
        {
            public Entities.Text title;
        }
        #endregion
        #region ENGINE
        public override void OnShow()
        {
            base.OnShow();
        }
        public override void OnHide()
        {
            base.OnHide();
            // OnHide runs from the delayed finish in CustomHide, so the buttons are destroyed only
            // after their exit tweens have ended.
            buttons.resume.Destroy();
            buttons.restart.Destroy();
            buttons.menu.Destroy();
            buttons.more.Destroy();
            controller.popups.pause.SetParent(null);
        }
        #endregion
        #region CUSTOMS
        public override bool CustomShow()
        {
            // Dims the shared environment background to 0.8 over 0.5 s; CustomHide fades the same
            // background back to 0.
            controller.environment.background.Sequence(controller.environment.background.Fade(0.5f,0.8f));
            Create();
            OnShow();
            SetParent(controller.screens.game);
            // Every element gets the same steps: create, set fade 0 so it starts invisible, set
            // its start position, enable input, then Spawn a move sequence and a fade-to-1
            // sequence with the same delay and OutElastic ease so both line up.
            buttons.resume.Create();
            buttons.resume.SetFade(0f);
            buttons.resume.SetPosition(0f,-120f);
            buttons.resume.SetInteractions(true);
            buttons.resume.Spawn(buttons.resume.Sequence(buttons.resume.Delay(0f),buttons.resume.MoveBy(0.6f,0f,200f).SetEase(Ease.OutElastic,0f,0.6f)),buttons.resume.Sequence(buttons.resume.Delay(0f),buttons.resume.Fade(0.6f,1f).SetEase(Ease.OutElastic,0f,0.6f)));
            buttons.restart.Create();
            buttons.restart.SetFade(0f);
            buttons.restart.SetPosition(0f,-300f);
            buttons.restart.SetInteractions(true);
            // The stacked buttons are staggered by 0.1 s (resume 0, restart 0.1, menu 0.2), so
            // they arrive from the top one down.
            buttons.restart.Spawn(buttons.restart.Sequence(buttons.restart.Delay(0.1f),buttons.restart.MoveBy(0.6f,0f,200f).SetEase(Ease.OutElastic,0f,0.6f)),buttons.restart.Sequence(buttons.restart.Delay(0.1f),buttons.restart.Fade(0.6f,1f).SetEase(Ease.OutElastic,0f,0.6f)));
            buttons.menu.Create();
            buttons.menu.SetFade(0f);
            buttons.menu.SetPosition(0f,-480f);
            buttons.menu.SetInteractions(true);
            buttons.menu.Spawn(buttons.menu.Sequence(buttons.menu.Delay(0.2f),buttons.menu.MoveBy(0.6f,0f,200f).SetEase(Ease.OutElastic,0f,0.6f)),buttons.menu.Sequence(buttons.menu.Delay(0.2f),buttons.menu.Fade(0.6f,1f).SetEase(Ease.OutElastic,0f,0.6f)));
            buttons.more.Create();
            buttons.more.SetFade(0f);
            buttons.more.SetPosition(100f,50f);
            buttons.more.SetInteractions(true);
            // This button and the title move by -200, the opposite way to the stacked buttons'
            // +200.
            buttons.more.Spawn(buttons.more.Sequence(buttons.more.Delay(0f),buttons.more.MoveBy(0.6f,0f,-200f).SetEase(Ease.OutElastic,0f,0.6f)),buttons.more.Sequence(buttons.more.Delay(0f),buttons.more.Fade(0.6f,1f).SetEase(Ease.OutElastic,0f,0.6f)));
            texts.title.Create();
            texts.title.SetFade(0f);
            texts.title.SetPosition(0f,-300f);
            texts.title.Spawn(texts.title.Sequence(texts.title.Delay(0.1f),texts.title.MoveBy(0.6f,0f,-200f).SetEase(Ease.OutElastic,0f,0.6f)),texts.title.Sequence(texts.title.Delay(0.1f),texts.title.Fade(0.6f,1f).SetEase(Ease.OutElastic,0f,0.6f)));
            return true;
        }
        public override bool CustomHide()
        {
            // Input is disabled first so the buttons ignore taps while they leave.
            buttons.resume.SetInteractions(false);
            // Stops any unfinished entry tweens so they do not fight the exit sequences.
            buttons.resume.StopTweens();
            // Exit order reverses entry: menu at 0, restart at 0.1, resume at 0.2; each moves by
            // -100 and fades to 0 over 0.2 s with InElastic.
            buttons.resume.Spawn(buttons.resume.Sequence(buttons.resume.Delay(0.2f),buttons.resume.MoveBy(0.2f,0f,-100f).SetEase(Ease.InElastic,0f,0.6f)),buttons.resume.Sequence(buttons.resume.Delay(0.2f),buttons.resume.Fade(0.2f,0f).SetEase(Ease.InElastic,0f,0.6f)));
            buttons.restart.SetInteractions(false);
            buttons.restart.StopTweens();
            buttons.restart.Spawn(buttons.restart.Sequence(buttons.restart.Delay(0.1f),buttons.restart.MoveBy(0.2f,0f,-100f).SetEase(Ease.InElastic,0f,0.6f)),buttons.restart.Sequence(buttons.restart.Delay(0.1f),buttons.restart.Fade(0.2f,0f).SetEase(Ease.InElastic,0f,0.6f)));
            buttons.menu.SetInteractions(false);
            buttons.menu.StopTweens();
            buttons.menu.Spawn(buttons.menu.Sequence(buttons.menu.Delay(0f),buttons.menu.MoveBy(0.2f,0f,-100f).SetEase(Ease.InElastic,0f,0.6f)),buttons.menu.Sequence(buttons.menu.Delay(0f),buttons.menu.Fade(0.2f,0f).SetEase(Ease.InElastic,0f,0.6f)));
            buttons.more.SetInteractions(false);
            buttons.more.StopTweens();
            buttons.more.Spawn(buttons.more.Sequence(buttons.more.Delay(0.2f),buttons.more.MoveBy(0.2f,0f,100f).SetEase(Ease.InElastic,0f,0.6f)),buttons.more.Sequence(buttons.more.Delay(0.2f),buttons.more.Fade(0.2f,0f).SetEase(Ease.InElastic,0f,0.6f)));
            texts.title.StopTweens();
            texts.title.Spawn(texts.title.Sequence(texts.title.Delay(0.1f),texts.title.MoveBy(0.2f,0f,100f).SetEase(Ease.InElastic,0f,0.6f)),texts.title.Sequence(texts.title.Delay(0.1f),texts.title.Fade(0.2f,0f).SetEase(Ease.InElastic,0f,0.6f)));
            controller.environment.background.Sequence(controller.environment.background.Fade(0.5f,0f));
            // The 0.5 s delay outlasts every exit tween: the latest starts at 0.2 s and runs 0.2
            // s, ending at 0.4 s, before OnHide and Destroy run.
            Sequence(Delay(0.5f),Finish(delegate
            {
                OnHide();
                Destroy();
            }));
            return true;
        }
        /// <summary>
        /// controller.Resume is passed as Hide's callback rather than called directly, so it runs
        /// once the overlay has hidden.
        /// </summary>
        public virtual void OnClose()
        {
            Hide(delegate
            {
                controller.Resume();
            });
        }
        public virtual void OnRestart()
        {
            controller.environment.foreground.Create();
            controller.environment.foreground.StopTweens();
            // The foreground is faded to 1 over 0.2 s first, and only in its Finish is the popup
            // hidden, so the resets below happen under the cover.
            controller.environment.foreground.Sequence(controller.environment.foreground.Fade(0.2f,1f),controller.environment.foreground.Finish(delegate
            {
                Hide(delegate
                {
                    // The fade-out starts before the resets, and the foreground is destroyed only
                    // when that 0.2 s fade ends.
                    controller.environment.foreground.Sequence(controller.environment.foreground.Fade(0.2f,0f),controller.environment.foreground.Finish(delegate
                    {
                        controller.environment.foreground.Destroy();
                    }));
                    controller.character.Resume();
                    controller.character.Destroy();
                    controller.generator.Reset();
                    controller.counter.Reset();
                    controller.controllers.songs.Reset();
                    controller.environment.Reset();
                    controller.ChangeState(Controller.State.PREPARE,0);
                });
            }));
        }
        public virtual void OnMenu()
        {
            controller.environment.foreground.Create();
            controller.environment.foreground.StopTweens();
            controller.environment.foreground.Sequence(controller.environment.foreground.Fade(0.2f,1f),controller.environment.foreground.Finish(delegate
            {
                Hide(delegate
                {
                    controller.environment.foreground.Sequence(controller.environment.foreground.Fade(0.2f,0f),controller.environment.foreground.Finish(delegate
                    {
                        controller.environment.foreground.Destroy();
                    }));
                    controller.character.Resume();
                    controller.character.Destroy();
                    // Unlike OnRestart, nothing is reset here; the counter gets OnTimeFinish, and
                    // MENU waits for the game screen's Hide callback.
                    controller.counter.OnTimeFinish();
                    controller.screens.game.Hide(delegate
                    {
                        controller.ChangeState(Controller.State.MENU,0);
                    });
                });
            }));
        }
        /// <summary>
        /// Unlike OnMenu, there is no foreground cover and counter.OnTimeFinish is not called.
        /// </summary>
        public virtual void OnMore()
        {
            // Leaves the game as OnMenu does; the settings' close then goes on to the menu.
            Hide(delegate
            {
                controller.character.Resume();
                controller.character.Destroy();
                controller.screens.game.Hide(delegate
                {
                    controller.ChangeState(Controller.State.MORE,0);
                });
            });
        }
        #endregion
    }
}
