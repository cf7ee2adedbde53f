/*
 * Runs the game's top-level state machine. Start creates the node, loads store data and the song
 * list, connects ads, refreshes environment indexes and begins the song download, then enters
 * MENU. ChangeState records the state left, stores the new one and calls the matching environment
 * hook once. Update then calls the matching per-frame environment update on every frame while that
 * state lasts. Pause and resume are passed on to the environment.
 */
using System;
using UnityEngine;
using Telretor.Platform;
using Telretor.Application.Entities;

namespace Telretor.Application
{
    /// <summary>
    /// Holds every part of the game, switches states and hands each state to the Environment.
    /// </summary>
    public class Controller : Telretor.Controllers.Controller
    {
        #region Structs and enums

        /// <summary>
        /// LOSE and COMPLETE have entry hooks in ChangeState but no per-frame case in Update.
        /// </summary>
        public enum State { NONE, MENU, PREPARE, GAME, LOSE, REVIVE, COMPLETE, FINISH, STORE, SONG, RENT, MORE, WHEEL, CAPTURE, PROMOTION }

        /// <summary>
        /// The grouped structs below are filled with scene references in the inspector and give
        /// other classes named access, such as controller.screens.prepare.
        /// </summary>
        [Serializable]
        public struct CameraGroup
        {
            public MainCamera main;
            public Node share;
        }

        [Serializable]
        public struct ControllerGroup
        {
            public ControllerApplications applications;
            public ControllerChallenges challenges;
            public ControllerMissions mission;
            public ControllerNotifications notifications;
            public ControllerSongs songs;
            public ControllerStore store;
        }

        [Serializable]
        public struct ScreenGroup
        {
            public Screens.Menu menu;
            public Screens.Prepare prepare;
            public Screens.Game game;
            public Screens.Finish finish;
            public Screens.Revive revive;
            public Screens.Store store;
            public Screens.More more;
            public Screens.Wheel wheel;
            public Screens.Capture capture;
            public Screens.Promotion promotion;
        }

        [Serializable]
        public struct CurrencyGroup
        {
            public Popups.CurrencyMission mission;
            public Popups.CurrencyPromotion promotion;
            public Popups.CurrencyPresent present;
        }

        [Serializable]
        public struct UnlockGroup
        {
            public Popups.UnlockIndex index;
            public Popups.UnlockSkin skin;
            public Popups.UnlockRandom random;
        }

        [Serializable]
        public struct PopupGroup
        {
            public CurrencyGroup currency;
            public UnlockGroup unlock;
            public Popups.Shop shop;
            public Popups.Process process;
            public Popups.Pause pause;
        }

        #endregion
        #region Variables

        [Header("Controller references")]
        public CameraGroup cameras;
        public RenderTexture shareRenderTexture;
        public Character character;
        public Control control;
        public Counter counter;
        public Elements elements;
        public Environment environment;
        public Generator generator;
        public ControllerGroup controllers;
        public ScreenGroup screens;
        public PopupGroup popups;

        [Header("Controller states")]
        public State state;
        public State p;

        #endregion
        #region Logic

        protected override void Start()
        {
            Create(true);

            // Store data, the song list and the environment indexes are all set up before
            // ChangeState(MENU), so the menu's entry hooks run after them.
            controllers.store.LoadData();
            controllers.songs.LoadListSong();
            controllers.songs.Swap();

            Ad.Connect();

            environment.UpdateIndexes();
            // The process popup is hidden from the download's callback, not here, so it stays up
            // until DownloadSong invokes that callback.
            controllers.songs.DownloadSong(() => { popups.process.Hide(); });

            ChangeState(State.MENU);
        }

        /// <summary>
        /// Records the state left in p, then enters the new one. A delay waits that many seconds
        /// first; NONE goes straight on to MENU, so the menu sees p NONE.
        /// </summary>
        public virtual void ChangeState(State state, double delay = 0)
        {
            if (delay > 0)
            {
                // A delayed change schedules a plain recursive call after delay seconds through a
                // tween sequence on this controller; p and state stay unchanged until that call
                // runs.
                this.Sequence(Tweener_Delay.Delay(this, delay), Tweener_Misc.Finish(this, () => { ChangeState(state); }));
                return;
            }

            // p must be read before state is overwritten; with these two lines swapped, p would
            // equal the new state.
            p = this.state;
            this.state = state;

            switch (state)
            {
                // NONE never stays the current state: it is recorded and then replaced at once by
                // MENU.
                case State.NONE: ChangeState(State.MENU); break;
                case State.MENU: environment.OnMenu(); break;
                case State.PREPARE: environment.OnPrepare(); break;
                case State.GAME: environment.OnGame(); break;
                case State.LOSE: environment.OnLose(); break;
                case State.REVIVE: environment.OnRevive(); break;
                // The counter's OnLevel runs before the environment's OnComplete, so the
                // environment is entered after the counter update.
                case State.COMPLETE: counter.OnLevel(); environment.OnComplete(); break;
                case State.FINISH: environment.OnFinish(); break;
                case State.STORE: environment.OnStore(); break;
                case State.SONG: environment.OnSong(); break;
                case State.RENT: environment.OnRent(); break;
                case State.MORE: environment.OnMore(); break;
                case State.WHEEL: environment.OnWheel(); break;
                case State.CAPTURE: environment.OnCapture(); break;
                case State.PROMOTION: environment.OnPromotion(); break;
            }
        }

        /// <summary>
        /// Clears the board: every element goes and the generator starts the current level again.
        /// </summary>
        public virtual void Reset()
        {
            generator.Reset();
        }

        public override Camera GetCamera()
        {
            // Looks up the Camera component on the main camera object on every call.
            return cameras.main.GetComponent<Camera>();
        }

        protected override void OnPause()
        {
            environment.OnPause();
        }

        protected override void OnResume()
        {
            environment.OnResume();
        }

        protected override void Update()
        {
            // The base update runs first, then this frame's state-specific update.
            base.Update();

            switch (state)
            {
                case State.MENU: environment.UpdateMenu(); break;
                case State.PREPARE: environment.UpdatePrepare(); break;
                case State.GAME: environment.UpdateGame(); break;
                case State.FINISH: environment.UpdateFinish(); break;
                case State.REVIVE: environment.UpdateRevive(); break;
                case State.STORE: environment.UpdateStore(); break;
                case State.SONG: environment.UpdateSong(); break;
                case State.RENT: environment.UpdateRent(); break;
                case State.MORE: environment.UpdateMore(); break;
                case State.WHEEL: environment.UpdateWheel(); break;
                case State.CAPTURE: environment.UpdateCapture(); break;
                case State.PROMOTION: environment.UpdatePromotion(); break;
            }
        }

        #endregion
    }
}
