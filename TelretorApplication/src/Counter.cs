/*
 * Tracks the player's score, currency, level, games played and level progress, and keeps them in
 * persistent storage. It also drives which plate skin is selected and unlocked. The controller's
 * state hooks (OnMenu, OnGame, OnFinish, OnLose, OnLevel) move these values through a run: Reset
 * reloads stored values, OnTimeStart snapshots score and currency, and OnTimeFinish or OnTimeFail
 * reports the difference to the tracker. Gameplay calls OnScore, OnCurrency and OnProgress, and
 * each ends in UpdateData so the texts, game screen and progress bar refresh. Plate unlocks come
 * from a stage counter that rolls over every StageMax steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Telretor.Application;
using Telretor.Entities;
using Telretor.Application.Misc;
using Telretor.Platform;

namespace Telretor.Application
{
    using Entities;
    
    public class Counter : Entity
    {
        [HideInInspector]
        public Values values;
        [HideInInspector]
        public bool tutorialStart;

        [Header("Game references")]
        public Node currency;
        public Texts texts;
        public DisplayLevelProgress displayLevelProgress;
        public DisplaySkinElement skin;

        /// <summary>
        /// Score and currency captured by OnTimeStart, so that the end of a run reports only what
        /// was gained during it.
        /// </summary>
        private int score_start;        
        private int currency_start;
        /// <summary>
        /// Number of OnStageCounter calls needed for one plate unlock.
        /// </summary>
        public int StageMax = 3;

        /// <summary>
        /// Reused buffer for GetRandomPlateUnlock, cleared on each call.
        /// </summary>
        List<int> otherPlates = new List<int>();

        private class PrefKey
        {
            public static string best = "values.score.best";
            public static string currency = "values.currency";
            public static string games = "values.games";
            public static string level = "values.level";
            public static string plateIndex = "values.plateIndex";
            /// <summary>
            /// Format takes the skin index and the plate index; a plate counts as unlocked when
            /// this key exists, whatever its value.
            /// </summary>
            public static string plateUnlock = "skin{0}.plate.{1}";
            public static string plateIndexUnlock = "skin{0}.plate.unlock";
            public static string stageCounter = "values.stage.counter";
            public static string colorCounter = "color.counter";
        }
        
        public struct Score
        {
            public int current, best;
            /// <summary>
            /// Set once per Reset, when the current score first passes the best, so OnBest fires
            /// only once per run.
            /// </summary>
            public bool update;
        }

        [System.Serializable]
        public struct Texts
        {
            public Telretor.Entities.Text currency;
        }

        public struct LevelProgress
        {
            public int progress,max;
            public bool complete;
        }


        public struct Values
        {
            public Score score;
			
            public int time, games, currency, playTime, beginCurrency, level;
            public LevelProgress levelProgress;
            public int plateIndex, plateUnlockIndex;
            public int stageCounter, colorCounter;
		}

        [HideInInspector]
        public bool nextLevel = false;

        /// <summary>
        /// Only the counter and the goal are reset; the complete flag is left as it is.
        /// </summary>
        public virtual void	ResetLevelProgress(int max){ values.levelProgress.progress = 0; values.levelProgress.max = max; }

        protected override void OnStart() 
        {
            tutorialStart = false;
            // Starts the currency node at zero scale so the tween in OnMenu grows it into view.
            Node_Scale.SetScale(currency , 0.0d);
            LoadValue();
            
        }

        void OnPlateIndex(int i = 1)
        {
            values.plateIndex += i;
            // Wraps the index before it could overflow int; the value is then written to storage
            // right away.
            values.plateIndex = values.plateIndex%(int.MaxValue - 1);
            Storage.SetInt(PrefKey.plateIndex,values.plateIndex);
        }

        public void OnColorCounter()
		{
            values.colorCounter++;
            // Cycles through the current color skin's schemes; with 4 schemes, 3 becomes 0.
            values.colorCounter = values.colorCounter%controller.environment.GetSkin(ENVIRONMENT.COLOR).colorSchemes.Length;
            Storage.SetInt(PrefKey.colorCounter, values.colorCounter );
        }

        public virtual void OnMenu() 
        {
			
            // Reset reloads stored values, so it must run before games and beginCurrency are
            // changed below.
            Reset();
            
            switch (controller.p) 
            {
                case Controller.State.GAME:
                break;
                default:
                    Save();
                break;
            }

            values.games ++;
            
            // Starting point for the income reported in OnFinish.
            values.beginCurrency = values.currency;
            controller.counter.values.levelProgress.complete = false;

            skin.Hide();
            displayLevelProgress.Hide();

            // Grows the currency node to full size over 0.2 seconds.
            currency.Sequence(Tweener_Scale.Scale(currency,0.2d,1.0d));
        }
        public virtual void OnPrepare() 
        {

            skin.Hide();
				

            displayLevelProgress.Show();

            controller.counter.values.levelProgress.complete = false;
        }
        public virtual bool OnProgress(int value = 1)
        {
            values.levelProgress.progress += value;
            // Progress is capped at max. For example, with max 5, progress 4 and value 3 it
            // becomes 5 rather than 7, and the method returns true.
            values.levelProgress.progress = Math.Min(values.levelProgress.progress, values.levelProgress.max);

            UpdateData();

            if (values.levelProgress.progress >= values.levelProgress.max)
            {
                values.levelProgress.complete = true;
                return true;
            }

            return false;
        }
        public virtual void OnLevel() 
        {
			
            values.level ++;	
			
            values.games ++;
            nextLevel = true;
		
            Storage.SetInt(PrefKey.level, values.level);
			
            TrackCounter.UpdateCounter(Telretor.Platform.CountType.LEVEL, values.level);
            Telretor.Platform.Tracker.LevelEvents.Send(values.level);

            Save();
        }
        public virtual float GetLevelProgress()
        {
            // Float division; when max is 0 the result is NaN or Infinity rather than an
            // exception.
            return 1f*controller.counter.values.levelProgress.progress/controller.counter.values.levelProgress.max;
        }
        public virtual void OnGame() {
			
            // Values are reset only when a run starts from the menu or from the finish screen.
            switch (controller.p) 
            {
                case Controller.State.MENU:
                case Controller.State.FINISH:
                Reset();
                break;
            }
			

            controller.counter.OnTimeStart();

            // The tutorial start event goes out at most once, and only while the stored "tutorial"
            // flag is still unset.
            if(!Storage.GetBool("tutorial") && tutorialStart)
            {
                tutorialStart = false;
                Telretor.Platform.Tracker.Events.Send(Telretor.Platform.FireEvent.TUTORIAL_START,"");
            }

            displayLevelProgress.Show();

            skin.Hide();

            values.levelProgress.complete = false;
        }
        public virtual void OnFinish()
        {
            // Saves before reporting, so the stored values already include this run.
            Save();
            
            // Reports only the currency earned since beginCurrency, then moves beginCurrency
            // forward so the next report does not count it again.
            Telretor.Platform.Tracker.CurrencyIncome.Send(CurrencyIncomeType.LEVEL,values.currency - values.beginCurrency);
            values.beginCurrency = values.currency;

            OnTimeFinish();

            // On the first finish the tutorial is marked complete and the event is sent; later
            // finishes skip this block.
            if(!Storage.GetBool("tutorial"))
            {
                Telretor.Platform.Tracker.Events.Send(Telretor.Platform.FireEvent.TUTORIAL_COMPLETE,"");
                Storage.SetBool("tutorial", true);
            }
		
            displayLevelProgress.Hide();

            // The skin panel is shown only when the environment is not using a color skin.
            if(controller.environment.IsColorSkin())
            {
                skin.Hide();
            }
            else
            {
                skin.Show();
                skin.OnUpdateData();
            }

            // The leaderboard is updated only when a new best was set during this run and the
            // level is above 3.
            if(values.score.update && values.level > 3)
            Telretor.Platform.Services.UpdateLeaderboard(0,values.score.best);
        }

        public virtual void OnRevive() { }

        public virtual void OnStore() {  }

        public virtual void OnRent() { }

        public virtual void OnMore() { }

        public virtual void OnWheel() { }

        public virtual void OnCapture() { }

        public virtual void OnPromotion() { }

        public virtual void OnScore(int value = 1) 
        {
			
            // Score changes only in the GAME state; in any other state the call does nothing.
            switch (controller.state) 
            {
                case Controller.State.GAME:

                    values.score.current += value; 
			
                    // This check runs before best is raised, so OnBest sees the old best. For
                    // example, with best 10, reaching 11 calls OnBest and then best becomes 11.
                    if(!values.score.update && values.score.current > values.score.best)
                        OnBest();

                    values.score.best = Math.Max (values.score.current, values.score.best); 

                    UpdateData();
				
                    controller.controllers.mission.OnScore(value);
				
                break;
			    }
        }
		
        public virtual void OnCurrency(int value = 1) 
        {
			
            // Pulses the counter up to 1.1 and back to 1.0, each step taking 0.1 seconds.
            values.currency += value;		

            currency.Sequence(
                Tweener_Scale.Scale(currency,0.1d,1.1d).SetEase(Ease.OutSine),
                Tweener_Scale.Scale(currency,0.1d,1.0d).SetEase(Ease.InSine)
            );

            UpdateData();
        }

        public virtual void OnTimeStart()
        {
            values.time = Times.Now();

            controller.screens.game.OnTimeStart();

            // Snapshots taken here are subtracted in OnTimeFinish and OnTimeFail.
            currency_start = values.currency;
            score_start = values.score.current;
        }

        public virtual void OnTimeFinish()
        {
            var filename = controller.controllers.songs.GetCurrentLevel().filename;
            var id = controller.controllers.songs.GetCurrentLevel().id;
            var unlockType = controller.controllers.songs.GetCurrentLevel().unlockType;

            var time = Times.Now() - values.time;
            var score = values.score.current - score_start;
            var currency = values.currency - currency_start;

            Telretor.Platform.Tracker.SongEvents.SongResult(
                id.ToString(), filename, unlockType, time.ToString(),score.ToString(),currency.ToString()
            );
			
            // Play time is read from the clock again instead of reusing the time computed above.
            values.playTime = Times.Now() - values.time;
        }

        public virtual void OnTimeFail()
        {
            var filename = controller.controllers.songs.GetCurrentLevel().filename;
            var id = controller.controllers.songs.GetCurrentLevel().id;
            var unlockType = controller.controllers.songs.GetCurrentLevel().unlockType;

            var time = Times.Now() - values.time;
            var score = values.score.current - score_start;

            Telretor.Platform.Tracker.SongEvents.SongFail(
                id.ToString(),
                filename,
                unlockType,
                time.ToString(),
                "Fail","",
                score.ToString()
            );
        }

        public virtual void OnLose()
        {
            // Clearing nextLevel makes the next Reset set the current score to zero.
            nextLevel = false;
            OnTimeFail();

            UpdateData();
        }

        protected virtual void OnBest()
        {
            values.score.update = true;

            // No environment effect plays when the previous best was 0, for example in the very
            // first scoring run.
            if(values.score.best > 0)
            {
                controller.environment.OnBest();
            }
        }

         void LoadValue()
        {
            // If the level key is still in the old encrypted prefs, the four values are copied
            // into Storage and the encrypted prefs are deleted, so this branch runs at most once.
            // After that, values are read from Storage.
            if(CryptoPlayerPrefs.HasKey(PrefKey.level))
            {
                values.score.best = CryptoPlayerPrefs.GetInt(PrefKey.best);
                values.currency = CryptoPlayerPrefs.GetInt(PrefKey.currency);
                values.games = CryptoPlayerPrefs.GetInt(PrefKey.games);
                values.level = CryptoPlayerPrefs.GetInt(PrefKey.level);
                Storage.SetInt(PrefKey.best, values.score.best);
                Storage.SetInt(PrefKey.currency, values.currency);
                Storage.SetInt(PrefKey.games, values.games);
                Storage.SetInt(PrefKey.level, values.level);
                CryptoPlayerPrefs.DeleteAll();
            }
            else 
            {
                values.score.best = Storage.GetInt(PrefKey.best);
                values.currency = Storage.GetInt(PrefKey.currency);
                values.games = Storage.GetInt(PrefKey.games);
                values.level = Storage.GetInt(PrefKey.level);
            }


            // The stage and color counters are always read from Storage.
            values.stageCounter = Storage.GetInt(PrefKey.stageCounter);
            values.colorCounter = Storage.GetInt(PrefKey.colorCounter);
        }

        public virtual void Reset()
        {
            controller.environment.UpdateIndexes();

            values.score.update = false;	
            values.levelProgress.complete = false;

            // After OnLevel sets nextLevel, the score carries over into the next level.
            if(!nextLevel)
                values.score.current = 0;

            // Runs only until the "skin_plate_index_begin" marker is stored. The first plate comes
            // from a remote parameter, default 6. For example, at level 0 the plate and unlock
            // index become 6, and plate 6 is marked unlocked for the current skin. A player
            // already at or past that level keeps the stored plate index, which is recorded as the
            // marker.
            if(!Storage.HasKey("skin_plate_index_begin"))
            {
                var skinPlateIndexBegin = Telretor.Platform.Firebase.Parameters.GetInt("skin_plate_index_begin", 6);
                if(values.level < skinPlateIndexBegin)
                {
                    values.plateIndex = skinPlateIndexBegin;
                    values.plateUnlockIndex = skinPlateIndexBegin;

                    Storage.SetInt(string.Format(PrefKey.plateUnlock,controller.environment.GetSkinIndex(),values.plateUnlockIndex),
                    values.plateUnlockIndex);

                    Storage.SetInt(PrefKey.plateIndex,values.plateIndex);
                    Storage.SetInt(string.Format(PrefKey.plateIndexUnlock,controller.environment.GetSkinIndex()),values.plateUnlockIndex);   
                    Storage.SetInt("skin_plate_index_begin",skinPlateIndexBegin);
                    Storage.Save();
                }
                else
                {
                    Storage.SetInt("skin_plate_index_begin",Storage.GetInt(PrefKey.plateIndex));
                    Storage.Save();
                }
            }
            
            // Reloads score, currency, games, level and counters from storage after the setup
            // above.
            LoadValue();

            values.plateIndex = Storage.GetInt(PrefKey.plateIndex);
            values.plateUnlockIndex = Storage.GetInt(string.Format(PrefKey.plateIndexUnlock,controller.environment.GetSkinIndex())); 

            values.plateUnlockIndex = values.plateIndex;

            UpdateData();
        }

        

        public void OnPlateUnlock()
        {
            values.plateUnlockIndex++;
            // Wraps to the skin's plate count; with 10 plates, index 9 moves to 0.
            values.plateUnlockIndex %= controller.environment.GetCurrentSkin().plates;
            values.plateIndex = values.plateUnlockIndex;
            
            Storage.SetInt(string.Format(PrefKey.plateIndexUnlock,controller.environment.GetSkinIndex()),values.plateUnlockIndex);
            // Marks the plate as unlocked by writing its key.
            Storage.SetInt(string.Format(PrefKey.plateUnlock,controller.environment.GetSkinIndex(),values.plateUnlockIndex),
                values.plateUnlockIndex
            );

            Storage.SetInt(PrefKey.plateIndex,values.plateIndex);
            Storage.Save();
        }

        public int OnStageCounter()
        {
            values.stageCounter++;

            // With StageMax 3, the third call resets the counter to 0, unlocks a plate and returns
            // 0.
            if(values.stageCounter >= StageMax)
            {
                values.stageCounter = 0;
                OnPlateUnlock();
            }

            Storage.SetInt(PrefKey.stageCounter,values.stageCounter);
            return values.stageCounter;
        }

        public virtual int GetPlateUnlock()
        {
            return Storage.GetInt(
                string.Format(PrefKey.plateUnlock,controller.environment.GetSkinIndex(),values.plateUnlockIndex));
        }

        public bool IsPlateUnlock(int index)
        {
            // The index is wrapped by the plate count, so 12 with 10 plates checks plate 2.
            return Storage.HasKey(string.Format(PrefKey.plateUnlock,
                controller.environment.GetSkinIndex(),index%controller.environment.GetCurrentSkin().plates)) ;
        }

        public virtual List<int> GetUnlockPlateList(int skinIndex)
        {
            var unlocked = new List<int>();

            // Checks every plate of the given skin in order, so the list comes back in ascending
            // order.
            for(var i = 0; i < controller.environment.settings.skins[skinIndex].plates; i++)
            {
                if(Storage.HasKey(string.Format(PrefKey.plateUnlock,skinIndex,i)))
                    unlocked.Add(i);
            }

            return unlocked;
        }

        public virtual int GetRandomPlateUnlock()
        {
            // Returns the current plate when no other plate is unlocked; otherwise picks one of
            // the other unlocked plates.
            var index = values.plateIndex;
            otherPlates.Clear();
            var unlocked = GetUnlockPlateList(controller.environment.GetSkinIndex());
            if(unlocked.Count > 0)
            {
                foreach(var item in unlocked)
                {
                    if(item != values.plateIndex)
                    otherPlates.Add(item);
                }

                if(otherPlates.Count > 0)
                {
                    otherPlates.Shuffle();
                    index = otherPlates.Random();
                }
            }

            return index;
        }

        public virtual int GetUnlockPlateCount()
        {
            return GetUnlockPlateList(controller.environment.GetSkinIndex()).Count;
        }

        /// <summary>
        /// Writes the run values and plate state, then flushes storage. The color counter is stored
        /// on its own in OnColorCounter.
        /// </summary>
        public virtual void Save() 
        {
            Storage.SetInt(PrefKey.plateIndex,values.plateIndex);
            Storage.SetInt(string.Format(PrefKey.plateIndexUnlock,controller.environment.GetSkinIndex()),values.plateUnlockIndex);
            Storage.SetInt(PrefKey.stageCounter,values.stageCounter);

            Storage.SetInt(PrefKey.best,values.score.best);						
            Storage.SetInt(PrefKey.currency,values.currency);		
            Storage.SetInt(PrefKey.games,values.games);
            Storage.SetInt(PrefKey.level,values.level);

            Storage.Save();
        }
        public virtual void UpdateMenu() { }

        public virtual void UpdatePrepare() { }

        public virtual void UpdateGame() 
        {
            if( !controller.IsPause() ) 
            {
            }
        }


        public virtual void UpdateFinish() { }

        public virtual void UpdateRevive() { }

        public virtual void UpdateStore() { }

        public virtual void UpdateRent() { }

        public virtual void UpdateMore() { }

        public virtual void UpdateWheel() { }

        public virtual void UpdateCapture() { }

        public virtual void UpdatePromotion() { }
        
        public virtual void  UpdateData() 
        {
            // Refreshes the currency text, the game screen and the progress display.
            texts.currency.SetData(values.currency);
			
            controller.screens.game.UpdateData();
            displayLevelProgress.OnUpdateProgress();
        }
    }
}
