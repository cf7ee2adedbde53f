/*
 * Central state dispatcher: each On<State> method fans a state change out to the character,
 * mission controller, generator, control and counter, plus cameras, screens, popups and ads, and
 * each Update<State> method forwards the per-frame call to character, generator, control and
 * counter in that order. It also owns the skin catalog and the Index struct of selected and
 * resolved ball, plate and song ids, from which the getters derive the current skin, color scheme,
 * plate index and effect color. UpdateIndexes refreshes those ids from the store, and OnMenu,
 * OnPrepare and the resetting path of OnGame call it before reading skins. Background and element
 * colors are HSV schemes rerolled by UpdateColor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Telretor.Platform;
using Telretor.Application.Misc;
using Telretor.Application.Popups;
using Telretor.Application.Entities;

namespace Telretor.Application
{
    public partial class Environment : Entity
    {
        #region Structs and enums

        [Serializable]
        public struct Skin
        {
            public int plates;

            [HideInInspector]
            public List<int> plateUnlocks;
            public Color[] effect;
            public ColorScheme[] colorSchemes;
            public MeshFilter meshFilter;
        }

        [Serializable]
        public struct ColorScheme
        {
            public Color plate;
            public Color ball;
            public Color bgTop;
            public Color bgBottom;
        }

        [Serializable]
        public struct Scheme
        {
            public float hue;
            public float saturation;
            public float value;
        }

        #endregion
        #region Variables

        #region Header

        [Header("Environment references")]
        public Node background;
        public Node foreground;
        public Node control;
        public Node parent;

        [Header("Environment audio references")]
        public Audio audio;

        [Header("Environment settings")]
        public Scheme schemeBackground;
        public Scheme schemeElements;

        [Header("Environment settings")]
        public SkinSetting settings;

        #endregion

        [Serializable]
        public struct SkinSetting
        {
            public Skin[] skins;
        }

        /// <summary>
        /// Index is a struct held in a field, so assignments like index.plate = ... change this
        /// field directly; copying it into a local and editing that would leave the field
        /// unchanged.
        /// </summary>
        public Index index;

        public struct Index
        {
            /// <summary>
            /// The select fields hold the store selection; ball and plate hold the resolved id,
            /// which differs from the selection only when it is 2001, and song is a plain copy of
            /// selectSong.
            /// </summary>
            public int selectBall;
            public int selectPlate;
            public int ball;
            public int plate;
            public int selectSong;
            public int song;
        }

        #endregion
        #region Logic

        #region OnLogic

        protected override void OnStart()
        {
            
        }

        #endregion
        #region Getter

        public ColorScheme GetColorScheme()
        {
            // colorSchemes is indexed with the raw colorCounter, with no wrap-around, so the
            // counter has to stay below the array length.
            return GetCurrentSkin().colorSchemes[controller.counter.values.colorCounter];
        }

        public Skin GetCurrentSkin()
        {
            return settings.skins[GetSkinIndex()];
        }

        public int GetSkinIndex()
        {
            // index.plate is offset by 2002: 2002 gives skin 0, 2003 gives 1, 2005 gives 3, and
            // Math.Range is given bounds 0 and the last skin position.
            return Math.Range(index.plate - 2002, 0, settings.skins.Length - 1);
        }

        public int GetCurrentPlateIndex()
        {
            // Example: plateIndex 10 on a skin with 4 plates gives 2; a skin with 0 plates would
            // throw DivideByZeroException.
            return (controller.counter.values.plateIndex) % settings.skins[GetSkinIndex()].plates;
        }

        /// <summary>
        /// The parameter shadows the index field and goes straight into the skins array, so it must
        /// be a valid position.
        /// </summary>
        public Skin GetSkin(int index)
        {
            return settings.skins[index];
        }

        public string GetSkinName()
        {
            // Names follow skin positions 0 to 3; any other position yields an empty string.
            switch (GetSkinIndex())
            {
                case 0: return "Fruit";
                case 1: return "Cake";
                case 2: return "Vegetable";
                case 3: return "Christmas";
                default: return string.Empty;
            }
        }

        public bool IsColorSkin()
        {
            // Only plate id 2003, which GetSkinIndex maps to skin 1, counts as the color skin;
            // Plate and OnComplete branch on this.
            return index.plate == 2003;
        }

        public Color GetEffectColor()
        {
            Color color = Color.white;

            // The color skin takes the plate color of the current scheme; other skins cycle their
            // effect array, so plateIndex 5 with 3 effect colors picks effect[2]. Alpha is forced
            // to 1 in both cases.
            if (controller.environment.IsColorSkin())
            {
                color = GetColorScheme().plate;
            }
            else
            {
                color = GetCurrentSkin().effect[controller.counter.values.plateIndex % GetCurrentSkin().effect.Length];
            }

            color.a = 1;

            return color;
        }

        #endregion
        #region Environments

        public virtual void OnMenu(bool showMenu = true)
        {
            // Indexes are refreshed first so everything below sees the current plate and ball ids.
            UpdateIndexes();

            parent.SetPosition(0, 0, 0);
            controller.cameras.main.StopTweens();
            controller.cameras.main.OnMenu();

            // Reset runs only when controller.p is NONE, GAME or PROMOTION.
            switch (controller.p)
            {
                case Controller.State.NONE:
                case Controller.State.GAME:
                case Controller.State.PROMOTION: Reset(); break;
            }

            controller.character.OnMenu();
            controller.controllers.songs.OnMenu();
            controller.controllers.mission.OnMenu();
            controller.counter.OnMenu();
            controller.generator.OnMenu();
            controller.control.OnMenu();

            if (showMenu)
            {
                controller.screens.menu.Show(() => { Telretor.Platform.Ad.OnMenu(null, null); });
            }

            // The menu snaps the camera field to 90; OnGame tweens it to 75.
            controller.cameras.main.SetField(90);
            // Colors are rerolled without animation, which also stops running color tweens.
            UpdateColor(false);
        }

        public virtual void OnPrepare()
        {
            UpdateIndexes();
            controller.character.OnPrepare();

            parent.SetPosition(0, 0, 0);

            controller.cameras.main.OnPrepare();
            controller.screens.prepare.Show(null);
            controller.generator.OnPrepare();

            // A pause popup still created is detached and destroyed before preparation continues.
            if (controller.popups.pause.states.create)
            {
                controller.popups.pause.SetParent(null);
                controller.popups.pause.Destroy(true);
            }

            // The character is reset only when controller.p is FINISH or REVIVE.
            switch (controller.p)
            {
                case Controller.State.FINISH:
                case Controller.State.REVIVE:
                    controller.character.Reset();
                    break;
            }

            controller.environment.background.Sequence(Fade(controller.environment.background, 0.5f, 0.5f));
        }

        public virtual void OnGame()
        {
            // While the controller reports a pause, the whole transition is skipped.
            if (!controller.IsPause())
            {
                controller.environment.background.Sequence(Fade(controller.environment.background, 0.5f, 0f));

                controller.cameras.main.StopTweens();
                controller.cameras.main.Sequence(Field(controller.cameras.main, 0.5f, 75).SetEase(Ease.OutSine));
                controller.cameras.main.OnGame();

                // Coming from MENU or PREPARE the world is kept as built; from any other
                // controller.p it is reset and the indexes reloaded, and FINISH also resets the
                // character.
                switch (controller.p)
                {
                    case Controller.State.MENU: break;
                    case Controller.State.PREPARE: break;

                    default:
                        {
                            Reset();
                            UpdateIndexes();

                            if (controller.p == Controller.State.FINISH)
                            {
                                controller.character.Reset();
                            }
                        }
                        break;
                }

                // The show callback also hides the square ad that OnRevive's screen callback
                // displays.
                controller.screens.game.Show(() => { Telretor.Platform.Ad.OnGame(null, null); Telretor.Platform.Ad.Hide(Ad.Type.SQUARE); });
                controller.controllers.mission.OnGame();
                controller.character.OnGame();
                controller.generator.OnGame();
                controller.control.OnGame();
                controller.counter.OnGame();
            }
        }

        public virtual void OnFinish()
        {
            controller.character.OnFinish();
            controller.controllers.mission.OnFinish();
            controller.generator.OnFinish();
            controller.control.OnFinish();
            controller.cameras.main.OnFinish();

            // Listed states go through Ad.OnFinish: its first callback destroys the process popup
            // and shows the finish screen, its second shows the popup when passed true and
            // destroys it when passed false. Every other controller.p shows the finish screen
            // directly.
            switch (controller.p)
            {
                default:
                    controller.screens.finish.Show();
                    break;

                case Controller.State.LOSE:
                case Controller.State.GAME:
                case Controller.State.REVIVE:
                case Controller.State.CAPTURE:
                case Controller.State.COMPLETE:
                    Telretor.Platform.Ad.OnFinish
                    (
                        (state) =>
                        {
                            controller.popups.process.Destroy(true);
                            controller.screens.finish.Show();
                        },

                        (state) =>
                        {
                            if (state) { controller.popups.process.Show(); }
                            else { controller.popups.process.Destroy(true); }
                        }
                    );
                    break;
            }

            controller.counter.OnFinish();
        }

        #region Partial

        public virtual void OnRevive()
        {
            controller.screens.revive.Show(() => { Telretor.Platform.Ad.Display(Ad.Type.SQUARE); });
            controller.controllers.mission.OnRevive();
            controller.generator.OnRevive();
            controller.control.OnRevive();
            controller.counter.OnRevive();
        }

        public virtual void OnStore()
        {
            controller.screens.store.Show(() => { });
            controller.character.OnStore();
            controller.controllers.mission.OnStore();
            controller.generator.OnStore();
            controller.control.OnStore();
            controller.counter.OnStore();
        }

        public virtual void OnSong()
        {
        }

        public virtual void OnRent()
        {
            controller.character.OnRent();
            controller.controllers.mission.OnRent();
            controller.generator.OnRent();
            controller.control.OnRent();
            controller.counter.OnRent();
        }

        public virtual void OnMore()
        {
            controller.screens.more.Show(() => { });
            controller.character.OnMore();
            controller.controllers.mission.OnMore();
            controller.generator.OnMore();
            controller.control.OnMore();
            controller.counter.OnMore();
        }

        public virtual void OnWheel()
        {
            controller.screens.wheel.Show(() => { });
            controller.character.OnWheel();
            controller.controllers.mission.OnWheel();
            controller.generator.OnWheel();
            controller.control.OnWheel();
            controller.counter.OnWheel();
        }

        public virtual void OnCapture()
        {
            controller.screens.capture.Show(() => { });
            controller.character.OnCapture();
            controller.controllers.mission.OnCapture();
            controller.generator.OnCapture();
            controller.control.OnCapture();
            controller.counter.OnCapture();
        }

        public virtual void OnPromotion()
        {
            // Unlike the other states, the subsystems are told about the promotion only from
            // nested callbacks: the process popup's callback shows the promotion screen, and that
            // screen's callback runs the OnPromotion calls.
            controller.popups.process.Show(Process.Type.PROMOTION, (state) => { controller.screens.promotion.Show(() => { controller.character.OnPromotion(); controller.controllers.mission.OnPromotion(); controller.generator.OnPromotion(); controller.control.OnPromotion(); controller.counter.OnPromotion(); }); }, string.Empty);
        }

        #endregion
        #region Clean up

        public virtual void OnPause(bool showPause = true)
        {
            // Camera, character, elements and the song's audio source are paused before the game
            // screen is told.
            controller.cameras.main.Pause();
            controller.character.Pause();
            controller.elements.Pause();
            controller.controllers.songs.audioSource.Pause();
            controller.control.UpdateGame();
            controller.character.OnPause();

            // This switch reads controller.state, not controller.p; only GAME reaches the game
            // screen's pause handler.
            switch (controller.state)
            {
                case Controller.State.GAME: controller.screens.game.OnPause(false); break;
            }
        }

        public virtual void OnResume()
        {
            controller.cameras.main.Resume();
            controller.character.Resume();
            controller.character.OnResume();
            controller.elements.Resume();
            controller.controllers.songs.Resume();

            // Resume reaches the game screen for GAME, PREPARE and COMPLETE.
            switch (controller.state)
            {
                case Controller.State.GAME:
                case Controller.State.PREPARE:
                case Controller.State.COMPLETE:
                    controller.screens.game.OnResume();
                    break;
            }
        }

        public virtual void OnLose()
        {
            controller.environment.background.Sequence(Fade(controller.environment.background, 0.25f, 0.8f));
            controller.control.OnLose();
            controller.counter.OnLose();
            controller.screens.game.OnLose();
            controller.controllers.songs.Pause();

            // Any pending controller tweens are dropped before the lose sequence: a 0.5 delay,
            // then the game screen hides and the next state is chosen.
            controller.StopTweens();
            controller.Sequence
            (
                Delay(controller, 0.5f),

                Finish(controller, () =>
                {
                    controller.screens.game.Hide(() =>
                            {
                                controller.character.OnLose();
                                // Offline goes to PROMOTION when the promotion screen's State() is
                                // true and to FINISH otherwise; any other connection status goes
                                // to REVIVE.
                                switch (Internet.Status())
                                {
                                    case Internet.Type.OFFLINE:

                                        if (controller.screens.promotion.State())
                                        {
                                            controller.ChangeState(Controller.State.PROMOTION);
                                        }
                                        else
                                        {
                                            controller.ChangeState(Controller.State.FINISH);
                                        }
                                        break;

                                    default: controller.ChangeState(Controller.State.REVIVE); break;
                                }
                            });
                })
            );
        }

        #endregion
        #region Casual

        public virtual void OnBest()
        {
            controller.controllers.notifications.Show(ControllerNotifications.Type.SCORE);
        }

        public virtual void OnMissionComplete()
        {
            controller.controllers.notifications.Show(ControllerNotifications.Type.MISSION);
        }

        public virtual void OnEndLess()
        {
            controller.controllers.notifications.Show(ControllerNotifications.Type.ENDLESS);
        }
        #endregion
        #endregion
        #region OnComplete

        /// <summary>
        /// Control is resumed before the next step. Priority: PROMOTION when its screen's State()
        /// is true, else the mission currency popup when the current mission is COMPLETE (no state
        /// change here), else FINISH.
        /// </summary>
        private void OnCompleteProcess()
        {
            control.Resume();

            if (controller.screens.promotion.State())
            {
                controller.ChangeState(Controller.State.PROMOTION);
            }
            else if (controller.controllers.mission.GetCurrentMission().state == Mission.State.COMPLETE)
            {
                controller.popups.currency.mission.Show();
            }
            else
            {
                controller.ChangeState(Controller.State.FINISH);
            }
        }

        public void OnComplete()
        {
            // After the game screen hides, non-color skins show the unlock popup when
            // OnStageCounter returns 0 and continue in its callback; the color skin calls
            // counter.OnColorCounter before continuing.
            controller.screens.game.Hide(2, () =>
            {
                if (!IsColorSkin())
                {
                    if (controller.counter.OnStageCounter() == 0)
                    {
                        controller.popups.unlock.skin.Show(() => { 
                        OnCompleteProcess();
                    }, UnlockSkin.UnlockType.NONE);
                    }
                    else
                    {
                        OnCompleteProcess();
                    }
                }
                else
                {
                    controller.counter.OnColorCounter();
                    OnCompleteProcess();
                }
            });
        }

        #endregion
        #region Update

        public virtual void Reset()
        {
            // Resets the controller, then snaps fresh colors with no tween.
            controller.Reset();

            UpdateColor(false);
        }

        public virtual Color GetBackgroundColor()
        {
            // Example: hue 0.5 with the fixed saturation 0.2 and value 0.7 gives RGB (0.56, 0.7,
            // 0.7).
            return Color.HSVToRGB(schemeBackground.hue, schemeBackground.saturation, schemeBackground.value);
        }

        public virtual Color GetColor()
        {
            return Color.HSVToRGB(schemeElements.hue, schemeElements.saturation, schemeElements.value);
        }

        public virtual Color GetColor(float h)
        {
            // Uses the given hue with the element scheme's saturation and value.
            return Color.HSVToRGB(h, schemeElements.saturation, schemeElements.value);
        }

        public virtual void UpdateIndexes()
        {
            index.selectBall = controller.controllers.store.GetCurrentIndex(Item.Type.BALL);
            index.selectPlate = controller.controllers.store.GetCurrentIndex(Item.Type.PLATE);
            index.selectSong = controller.controllers.store.GetCurrentIndex(Item.Type.SONG);

            // A ball selection below 2001 is replaced by 2001, marked OWNED in Storage under
            // store.element.<type>.2001.state, and the store data is reset.
            if (index.selectBall < 2001)
            {
                index.selectBall = 2001;
                Storage.SetInt($"store.element.{(int)Item.Type.BALL}.{index.selectBall}.state", (int)Item.State.OWNED);
                controller.controllers.store.ResetData();
            }

            if (index.selectPlate < 2001)
            {
                // The parameter theme_color_first read through Firebase.Parameters set to 1 makes
                // the default plate 2003, the color skin; otherwise it is 2002.
                if (Telretor.Platform.Firebase.Parameters.GetInt("theme_color_first", 0) == 1)
                {
                    index.selectPlate = 2003;
                }
                else
                {
                    index.selectPlate = 2002;
                }

                Storage.SetInt($"store.element.{(int)Item.Type.PLATE}.{index.selectPlate}.state", (int)Item.State.OWNED);
                controller.controllers.store.ResetData();
            }

            index.song = index.selectSong;         

            // Selection 2001 is resolved through GetRandomIndex on every call, so with that
            // selection index.ball and index.plate can change each time UpdateIndexes runs; any
            // other selection is used as is.
            switch (index.selectBall)
            {
                case 2001: index.ball = controller.controllers.store.GetRandomIndex(Item.Type.BALL, true); break;
                default: index.ball = index.selectBall; break;
            }

            switch (index.selectPlate)
            {
                case 2001: index.plate = controller.controllers.store.GetRandomIndex(Item.Type.PLATE, true); break;
                default: index.plate = index.selectPlate; break;
            }

            for (int i = 0; i < settings.skins.Length; i++)
            {
                // Array elements of a struct type are assigned in place here, so the unlock list
                // lands in settings.skins itself, once per skin position.
                settings.skins[i].plateUnlocks = controller.counter.GetUnlockPlateList(i);
            }
        }

        public virtual void UpdateColor(bool animation = true)
        {
            // Both hues are drawn from 0 to 1, with fixed saturation and value for background
            // (0.2, 0.7) and elements (0.7, 0.6).
            schemeBackground.hue = Math.Random(0.0f, 1f);
            schemeElements.hue = Math.Random(0.0f, 1f);

            schemeBackground.saturation = 0.2f;
            schemeBackground.value = 0.7f;

            schemeElements.saturation = 0.7f;
            schemeElements.value = 0.6f;

            if (animation)
            {
                // The animated path tweens the camera to the background color and the control to
                // the element color at alpha 0 over 5, naming the camera sequence animation.color.
                controller.cameras.main.Sequence(Tweener_Color.Color(controller.cameras.main, 5, GetBackgroundColor()) , Name(controller.cameras.main, "animation.color"));
                controller.control.Sequence(Tweener_Color.Color(controller.control, 5, GetColor().r, GetColor().g, GetColor().b, 0));
            }
            else
            {
                // The instant path stops running tweens first, then pins the element hue to 0.9,
                // replacing the hue drawn above, before applying both colors.
                controller.cameras.main.StopTweens();
                controller.control.StopTweens();

                schemeElements.hue = 0.9f;
                schemeElements.saturation = 0.7f;
                schemeElements.value = 0.6f;

                controller.cameras.main.SetColor(GetBackgroundColor());
                controller.control.SetColor(GetColor().r, GetColor().g, GetColor().b, 0);
            }
        }

        public virtual void UpdateMenu()
        {
            // Each Update<State> method forwards to character, generator, control and counter in
            // this order.
            controller.character.UpdateMenu();
            controller.generator.UpdateMenu();
            controller.control.UpdateMenu();
            controller.counter.UpdateMenu();
        }

        public virtual void UpdatePrepare()
        {
            controller.character.UpdatePrepare();
            controller.generator.UpdatePrepare();
            controller.control.UpdatePrepare();
            controller.counter.UpdatePrepare();
        }

        public virtual void UpdateGame()
        {
            controller.character.UpdateGame();
            controller.generator.UpdateGame();
            controller.control.UpdateGame();
            controller.counter.UpdateGame();
        }

        public virtual void UpdateFinish()
        {
            controller.character.UpdateFinish();
            controller.generator.UpdateFinish();
            controller.control.UpdateFinish();
            controller.counter.UpdateFinish();
        }

        public virtual void UpdateRevive()
        {
            controller.character.UpdateRevive();
            controller.generator.UpdateRevive();
            controller.control.UpdateRevive();
            controller.counter.UpdateRevive();
        }

        public virtual void UpdateSong()
        {
        }

        public virtual void UpdateStore()
        {
            controller.character.UpdateStore();
            controller.generator.UpdateStore();
            controller.control.UpdateStore();
            controller.counter.UpdateStore();
        }

        public virtual void UpdateRent()
        {
            controller.character.UpdateRent();
            controller.generator.UpdateRent();
            controller.control.UpdateRent();
            controller.counter.UpdateRent();
        }

        public virtual void UpdateMore()
        {
            controller.character.UpdateMore();
            controller.generator.UpdateMore();
            controller.control.UpdateMore();
            controller.counter.UpdateMore();
        }

        public virtual void UpdateWheel()
        {
            controller.character.UpdateWheel();
            controller.generator.UpdateWheel();
            controller.control.UpdateWheel();
            controller.counter.UpdateWheel();
        }

        public virtual void UpdateCapture()
        {
            controller.character.UpdateCapture();
            controller.generator.UpdateCapture();
            controller.control.UpdateCapture();
            controller.counter.UpdateCapture();
        }

        public virtual void UpdatePromotion()
        {
            controller.character.UpdatePromotion();
            controller.generator.UpdatePromotion();
            controller.control.UpdatePromotion();
            controller.counter.UpdatePromotion();
        }

        protected override void Update()
        {
            base.Update();
        }

        #endregion
        #region Misc
        #endregion
        #region Coroutines
        #endregion
        #endregion
    }
}
