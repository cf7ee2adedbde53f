/*
 * Base controller node that reads screen size and mouse input, keeps a pause flag, and offers
 * empty hooks and zero defaults for subclasses to override. Pause and Resume act only when the
 * flag actually changes, and then call OnPause or OnResume. SetPause sets the flag without calling
 * either hook.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Telretor;
namespace Telretor.Controllers
{
	public class Controller : Node
	{
		protected bool pause;
		public virtual float GetWidth()
		{
			return Screen.width;
		}
		public virtual float GetHeight()
		{
			return Screen.height;
		}
		public virtual Vector2 GetMousePosition()
		{
			return Input.mousePosition;
		}
		public virtual bool GetMouseState()
		{
			return Input.GetMouseButton(0);
		}
		public void SetPause(bool paused)
		{
			pause = paused;
		}
		/// <summary>
		/// A box centred on the origin, twice the orthographic size tall and that height times the
		/// screen aspect wide. Size 5 on a 1920×1080 screen gives about 17.8 by 10, so GetBoundsMax
		/// is about (8.9, 5). A subclass must return a camera from GetCamera before this is called.
		/// </summary>
		public virtual Bounds GetCameraBounds()
		{
			float aspect = (float)Screen.width / (float)Screen.height;
			float height = GetCamera().orthographicSize * 2f;
			return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(height * aspect, height, 0f));
		}
		public virtual Vector2 GetBoundsMax()
		{
			return new Vector2(GetCameraBounds().max.x, GetCameraBounds().max.y);
		}
		public virtual Vector2 GetBoundsMin()
		{
			return new Vector2(GetCameraBounds().min.x, GetCameraBounds().min.y);
		}
		public virtual Camera GetCamera()
		{
			return null;
		}
		protected virtual void OnApplicationPause()
		{
		}
		protected virtual void OnApplicationFocus()
		{
		}
		/// <summary>
		/// Unity's pause message is passed on to the IronSource agent unchanged.
		/// </summary>
		private void OnApplicationPause(bool isPaused)
		{
			IronSource.Agent.onApplicationPause(isPaused);
		}
		protected virtual void OnPause()
		{
		}
		protected virtual void OnResume()
		{
		}
		public virtual void Pause()
		{
			if (!pause)
			{
				pause = true;
				OnPause();
			}
		}
		public virtual void Resume()
		{
			if (pause)
			{
				pause = false;
				OnResume();
			}
		}
		public virtual void SwitchPause()
		{
			if (pause)
			{
				Resume();
			}
			else
			{
				Pause();
			}
		}
		public virtual bool IsPause()
		{
			return pause;
		}
		public virtual void OnPurchaseRestore(string parameter)
		{
		}
		public virtual void OnPurchaseReady(string parameter)
		{
		}
		public virtual string GetScreenName()
		{
			return string.Empty;
		}
		public virtual string GetTheme()
		{
			return string.Empty;
		}
		public virtual int GetSessionCount()
		{
			return 0;
		}
		public virtual int GetPlayTime()
		{
			return 0;
		}
		public virtual int GetBeginCurrency()
		{
			return 0;
		}
		public virtual float GetLevelProgress()
		{
			return 0f;
		}
		public virtual int GetCurrency()
		{
			return 0;
		}
	}
}
