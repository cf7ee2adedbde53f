/*
 * Runs a spin-the-wheel screen whose layout depends on a cooldown timestamp stored under
 * "wheel.time". CustomShow animates in the background, decoration, title and close button, then
 * one of two layouts: a free spin button (action1) with the wheel, or an ad-backed button
 * (action2) with a countdown node (counter). Update refreshes the countdown each frame and calls
 * OnReset once the stored time has passed, which swaps the ad layout for the free one. Both action
 * handlers run OnWheelStart, which hides the buttons and writes the next cooldown, and then pass
 * OnWheelFinish to the wheel. OnWheelFinish shows the prize and brings back the ad layout.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Screens
{
    public class Wheel : Screen
    {
        /// <summary>
        /// CustomShow creates only one of action1 and action2, chosen by comparing the stored time
        /// with Times.Now; close is created in both cases.
        /// </summary>
        [System.Serializable]
        public struct Buttons
        {
            public Button close;
            public Button action1;
            public Button action2;
        }

        [System.Serializable]
        public struct Texts
        {
            public Text title;
        }

        [Header("Wheel references")]
        public Buttons buttons;
        public Texts texts;

        [Header("Wheel references")]
        public Node background;
        public Node decoration;
        /// <summary>
        /// Update treats counter.states.create as the sign that a cooldown is running. The counter
        /// is created in CustomShow's second branch and in OnWheelFinish, and destroyed when the
        /// exit sequences in OnWheelStart and OnReset finish.
        /// </summary>
        public Node counter;


        [Header("Wheel references")]
        public DisplayWheel wheel;

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
            // Destroys the nodes that CustomShow or the spin callbacks create only in some cases,
            // so the next CustomShow can choose its branch again from the stored time.
            this.counter.Destroy();
            this.wheel.Destroy();
            this.buttons.action1.Destroy();
            this.buttons.action2.Destroy();
        }

        public override bool CustomShow()
        {
            this.Create();

            this.background.Create();
            // Starts fully transparent so the Fade step that follows animates the background in.
            this.background.SetFade(0);
            this.background.Sequence(
                            this.background.Fade(0.2, 1),
                            this.background.Finish(() => this.OnShow())
                        );

            this.decoration.Create();
            // Move takes an absolute target: the decoration drops from y 400 to y 90 with elastic
            // easing.
            this.decoration.SetPosition(0, 400);
            this.decoration.Sequence(
                                this.decoration.Move(0.6, 0f, 90f).SetEase(Ease.OutElastic, 0f, 0.6f)
                        );

            this.texts.title.Create();
            // MoveBy is relative: the title and the close button both start at y 90 and end at 90
            // - 245 = -155, level with each other.
            this.texts.title.SetPosition(0, 90);
            this.texts.title.Sequence(
                           this.texts.title.MoveBy(0.6, 0, -245).SetEase(Ease.OutElastic, 0f, 0.6f)
                        );

            this.buttons.close.Create();
            this.buttons.close.SetPosition(110, 90);
            // Interactions are switched on only in Finish, so close can't be tapped while it is
            // still sliding in.
            this.buttons.close.Sequence(
                           this.buttons.close.MoveBy(0.6, 0, -245).SetEase(Ease.OutElastic, 0f, 0.6f),
                           this.buttons.close.Finish(() => this.buttons.close.SetInteractions(true))
                        );
            // Worked case with the same units as Times.Now: stored 1000 and now 1200 give -200, so
            // the free spin layout is used. Stored 1300 and now 1200 give 100, so the ad button
            // and the countdown are used.
            if(Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                this.buttons.action1.Create();
                this.buttons.action1.SetFade(0);
                // action1 starts at y 150 and moves up 200 to y 350. The two sequences passed to
                // Spawn move it and fade it in.
                this.buttons.action1.SetPosition(0, 150);
                this.buttons.action1.SetInteractions(true);
                this.buttons.action1.Spawn(
                               this.buttons.action1.Sequence(
                                   this.buttons.action1.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0f, 0.6f)
                               ),
                               this.buttons.action1.Sequence(
                                   this.buttons.action1.Fade(0.6).SetEase(Ease.OutElastic, 0f, 0.6f)
                               )
                            );
                this.wheel.Create();
                // The wheel sits at y 50 in the free spin layout and at y 100 in the countdown
                // layout. OnReset and OnWheelFinish move it between these positions when the
                // layout changes.
                this.wheel.SetPosition(0, 50);
                this.wheel.SetScale(0);
                this.wheel.Sequence(
                               this.wheel.Scale(0.1, 1)
                             );
            }
            else
            {
                this.buttons.action2.Create();
                this.buttons.action2.SetFade(0);
                this.buttons.action2.SetPosition(0, 150);
                this.buttons.action2.SetInteractions(true);
                this.buttons.action2.Spawn(
                               this.buttons.action2.Sequence(
                                   this.buttons.action2.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0f, 0.6f)
                               ),
                               this.buttons.action2.Sequence(
                                   this.buttons.action2.Fade(0.6).SetEase(Ease.OutElastic, 0f, 0.6f)
                               )
                            );

                this.counter.Create();
                this.counter.SetFade(0);
                // The counter starts at y 430 and moves by 100 to y 530, above the wheel.
                this.counter.SetPosition(0, 430);
                this.counter.Spawn(
                               this.counter.Sequence(
                                   this.counter.MoveBy(0.6, 0, 100).SetEase(Ease.OutElastic, 0f, 0.6f)
                               ),
                               this.counter.Sequence(
                                   this.counter.Fade(0.6).SetEase(Ease.OutElastic, 0f, 0.6f)
                               )
                            );

                this.wheel.Create();
                this.wheel.SetPosition(0, 100);
                this.wheel.SetScale(0);
                this.wheel.Sequence(
                               this.wheel.Scale(0.1, 1)
                             );
            }

            return true;
        }

        public override bool CustomHide()
        {
            return false;
        }

        protected override void Update()
        {
            base.Update();
            // No countdown work is done unless the counter exists. This also keeps the reset check
            // from running in the free spin layout.
            if (this.counter.states.create)
            {
                int time = Storage.GetInt("wheel.time");
                // Writes minutes and seconds into the counter's child Text. The Math.Max clamp
                // keeps the seconds value from going below 0.
                if (time - Times.Now() > 0) this.counter.GetComponentInChildren<Text>().SetData(Times.Decorate(Times.MinutesLeft(time)), Times.Decorate(Math.Max(0, Times.SecondsLeft(time))));
                else if (this.buttons.action2.IsInteractable()) OnReset();
            }
        }

        /// <summary>
        /// Switches from the countdown layout to the free spin layout: the wheel returns to y 50,
        /// the counter and action2 animate out, and action1 animates in. The stored time is not
        /// changed here.
        /// </summary>
        public virtual void OnReset()
        {
            this.wheel.Sequence(
                            this.wheel.Move(0.6, 0, 50).SetEase(Ease.OutElastic, 0f, 0.6f)
                        );

            // Stopping the counter's tweens first keeps an unfinished entrance from running
            // alongside the exit. The exit's Finish destroys the counter.
            this.counter.StopTweens();
            this.counter.Spawn(
                            this.counter.Sequence(
                                this.counter.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0f, 0.6f),
                                this.counter.Finish(() => this.counter.Destroy()),
                                this.counter.Name("animation")
                            ),
                            this.counter.Sequence(
                                this.counter.Fade(0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f),
                                this.counter.Name("animation")
                            )
                        );

            // Disabling action2 before its exit animation is also what stops Update from calling
            // OnReset again.
            this.buttons.action2.SetInteractions(false);

            this.buttons.action2.StopTweens();
            this.buttons.action2.Spawn(
                            this.buttons.action2.Sequence(
                                this.buttons.action2.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0f, 0.6f)
                            ),
                            this.buttons.action2.Sequence(
                                this.buttons.action2.Fade(0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)
                            )
                        );

            // The 0.5 s delay lets action2's 0.2 s exit finish before action1 rises through the
            // same spot, from y 150 to y 350.
            this.buttons.action1.Create();
            this.buttons.action1.SetFade(0);
            this.buttons.action1.SetPosition(0, 150);
            this.buttons.action1.SetInteractions(true);
            this.buttons.action1.Spawn(
                           this.buttons.action1.Sequence(
                               this.buttons.action1.Delay(0.5f),
                               this.buttons.action1.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0f, 0.6f)
                           ),
                           this.buttons.action1.Sequence(
                               this.buttons.action1.Delay(0.5f),
                               this.buttons.action1.Fade(0.6).SetEase(Ease.OutElastic, 0f, 0.6f)
                           )
                        );

        }

        /// <summary>
        /// Locks close and both action buttons and animates them and the counter out. Either button
        /// can start a spin, so both are handled.
        /// </summary>
        protected virtual void OnWheelStart()
        {
            this.buttons.close.SetInteractions(false);
            this.buttons.action1.SetInteractions(false);

            this.buttons.action1.StopTweens();
            this.buttons.action1.Spawn(
                            this.buttons.action1.Sequence(
                                this.buttons.action1.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0f, 0.6f)
                            ),
                            this.buttons.action1.Sequence(
                                this.buttons.action1.Fade(0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)
                            )
                        );

            this.buttons.action2.SetInteractions(false);

            this.buttons.action2.StopTweens();
            this.buttons.action2.Spawn(
                            this.buttons.action2.Sequence(
                                this.buttons.action2.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0f, 0.6f)
                            ),
                            this.buttons.action2.Sequence(
                                this.buttons.action2.Fade(0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)
                            )
                        );

            this.counter.StopTweens();
            this.counter.Spawn(
                            this.counter.Sequence(
                                this.counter.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0f, 0.6f),
                                this.counter.Finish(() => 
                                {
                                    this.counter.Destroy();
                                    // The next cooldown is written inside the counter's exit
                                    // Finish, 0.2 s after the spin starts, and saved straight
                                    // away. CustomShow and Update compare this value with
                                    // Times.Now.
                                    Storage.SetInt("wheel.time", Times.Now() + Times.Hours(1));
                                    Storage.Save();
                                }),
                                this.counter.Name("animation")
                            ),
                            this.counter.Sequence(
                                this.counter.Fade(0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f),
                                this.counter.Name("animation")
                            )
                        );
        }

        /// <summary>
        /// Runs as the wheel's spin callback. Currency prizes open the promotion popup with the
        /// amount and report it to the tracker; ball and plate prizes open the random unlock popup
        /// for that item type. Then the wheel waits 2.5 s, moves to y 100, and brings in the
        /// countdown layout.
        /// </summary>
        protected virtual void OnWheelFinish(DisplayWheel.Type type, int parameter)
        {
            switch (type)
            {
                case DisplayWheel.Type.CURRENCY:
                    this.controller.popups.currency.promotion.Show(parameter);
                    Platform.Tracker.CurrencyIncome.Send(Platform.CurrencyIncomeType.WHEEL, parameter);
                    break;
                case DisplayWheel.Type.BALL:
                    this.controller.popups.unlock.random.Show(Item.Type.BALL, () => { }, false);
                    break;
                case DisplayWheel.Type.PLATE:
                    this.controller.popups.unlock.random.Show(Item.Type.PLATE, () => { }, false);
                    break;
            }

            this.wheel.Sequence(
                this.wheel.Delay(2.5f),
                this.wheel.Move(0.6, 0, 100).SetEase(Ease.OutElastic, 0f, 0.6f),
                this.wheel.Finish(() => 
                {
                    // Creates the counter only when it is not already up, so a live counter is not
                    // created and animated in a second time.
                    if (!this.counter.states.create)
                    {
                        this.counter.Create();
                        this.counter.SetFade(0);
                        this.counter.SetPosition(0, 430);
                        this.counter.Spawn(
                                       this.counter.Sequence(
                                           this.counter.MoveBy(0.6, 0, 100).SetEase(Ease.OutElastic, 0f, 0.6f)
                                       ),
                                       this.counter.Sequence(
                                           this.counter.Fade(0.6).SetEase(Ease.OutElastic, 0f, 0.6f)
                                       )
                                    );
                    }

                    // action2 comes back with a 0.5 s delay, so during the cooldown a further spin
                    // is offered through the ad.
                    this.buttons.action2.Create();
                    this.buttons.action2.SetFade(0);
                    this.buttons.action2.SetPosition(0, 150);
                    this.buttons.action2.SetInteractions(true);
                    this.buttons.action2.Spawn(
                                   this.buttons.action2.Sequence(
                                       this.buttons.action2.Delay(0.5f),
                                       this.buttons.action2.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0f, 0.6f)
                                   ),
                                   this.buttons.action2.Sequence(
                                       this.buttons.action2.Delay(0.5f),
                                       this.buttons.action2.Fade(0.6).SetEase(Ease.OutElastic, 0f, 0.6f)
                                   )
                                );
                })
            );

            // Close is enabled straight away, not after the 2.5 s wheel sequence, so the player
            // can leave while the prize popup is showing.
            this.buttons.close.SetInteractions(true);
        }

        public virtual void OnClose()
        {
            // The controller state changes to NONE only in the Hide completion callback, after the
            // screen has finished hiding.
            this.Hide(() =>
            {
                this.controller.ChangeState(Controller.State.NONE);
            });
        }

        public virtual void OnAction1()
        {
            // OnWheelStart runs before the spin starts, so every button is locked for the whole
            // spin.
            OnWheelStart();
            this.wheel.OnAction(OnWheelFinish);
        }

        public virtual void OnAction2()
        {
            // The first callback gets whether the rewarded ad succeeded. The second gets whether
            // the process popup should be shown while the ad is pending.
            Platform.Ad.rewardType = Platform.RewardType.POINTS;
            Platform.Ad.Show(Platform.Ad.Type.INCENTIVIZED, (state) => 
            {
                if (state)
                {
                    OnWheelStart();
                    this.wheel.OnAction(OnWheelFinish);
                }
                else
                {
                    // On failure the button shakes by 10, -20, 20 and -10, which sum to 0 and
                    // leave it where it was. That takes 4 × 0.1 s = 0.4 s, after which the screen
                    // closes.
                    this.buttons.action2.Sequence(this.buttons.action2.MoveBy(0.1f, 10, 0).SetEase(Ease.InSine),
                                                this.buttons.action2.MoveBy(0.1f, -20, 0).SetEase(Ease.InSine),
                                                this.buttons.action2.MoveBy(0.1f, 20, 0).SetEase(Ease.InSine),
                                                this.buttons.action2.MoveBy(0.1f, -10, 0).SetEase(Ease.InSine),
                                                this.buttons.action2.Finish(() => OnClose()));
                }
            }, 
            (state) => 
            {
                if (state)
                {
                    this.controller.popups.process.Show();
                }
                else
                {
                    this.controller.popups.process.Hide();
                }
            });
        }
    }
}
