/*
 * Holds the current Mission and forwards screen and lifecycle events to it. Counter events pass
 * through only while the controller is in GAME state. A finished mission that reports COMPLETE is
 * replaced by the next one. The index is saved to Storage minus one and read back plus one, along
 * with the skip count.
 */
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application
{
	public class ControllerMissions : Entity
	{
		protected Mission mission;
		protected int skipped;

		protected override void OnStart()
		{
			base.OnStart();

			skipped = Storage.GetInt("missions.skipped");

			// The stored value is the index minus one (see Save), so a saved 4 restores mission 5.
			mission = new Mission(controller, Storage.GetInt("missions.index") + 1);
		}

		public virtual void OnMenu()
		{
			mission.OnMenu();
		}

		public virtual void OnGame()
		{
			mission.OnGame();
		}

		public virtual void OnFinish()
		{
			mission.OnFinish();

			if (mission.state == Mission.State.COMPLETE) NextMission();
		}

		public virtual void OnRevive()
		{
			mission.OnRevive();
		}

		public virtual void OnStore()
		{
			mission.OnStore();
		}

		public virtual void OnRent()
		{
			mission.OnRent();
		}

		public virtual void OnMore()
		{
			mission.OnMore();
		}

		public virtual void OnWheel()
		{
			mission.OnWheel();
		}

		public virtual void OnCapture()
		{
			mission.OnCapture();
		}

		public virtual void OnPromotion()
		{
			mission.OnPromotion();
		}

		public virtual void OnCurrency(int value = 1)
		{
			// Counts arriving outside GAME state are dropped before they reach the mission.
			if (controller.state != Controller.State.GAME) return;

			mission.OnCurrency(value);
		}

		public virtual void OnScore(int value = 1)
		{
			if (controller.state != Controller.State.GAME) return;

			mission.OnScore(value);
		}

		public virtual void OnJump(int value = 1)
		{
			if (controller.state != Controller.State.GAME) return;

			mission.OnJump(value);
		}

		public virtual void OnBoost(int value = 1)
		{
			if (controller.state != Controller.State.GAME) return;

			mission.OnBoost(value);
		}

		public virtual void NextMission()
		{
			// The next index comes from the old mission, and Save runs at once so the new index is
			// persisted.
			mission = new Mission(controller, mission.index+1);

			Save();
		}

		public virtual void SkipMission()
		{
			skipped++;
			NextMission();
		}

		protected virtual void Save()
		{
			Storage.SetInt("missions.index", GetCurrentMissionIndex() - 1);
			Storage.SetInt("missions.skipped", skipped);
			Storage.Save();
		}

		public virtual Mission GetCurrentMission()
		{
			return mission;
		}

		public virtual int GetCurrentMissionIndex()
		{
			return mission.GetIndex();
		}

		public virtual string GetCurrentMissionDescription()
		{
			return mission.GetDescription();
		}

		public virtual int GetCompleteMissions()
		{
			// Index minus skips minus one: index 7 with 2 skipped gives 4.
			return mission.GetIndex() - skipped -1;
		}
	}
}
