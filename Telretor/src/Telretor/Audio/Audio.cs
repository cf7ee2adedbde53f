/*
 * Global audio switches and helpers. Music and Sound each keep a static on/off state read from
 * Storage at startup and written back by ChangeState. Their Play methods do nothing while
 * disabled. Toggling Music also pauses or unpauses every AudioSource that Resources can find,
 * while toggling Sound only gates later Play calls. Node parents itself under a chosen node when
 * it starts. State raises the pitch on each repeated call and goes back to its base values after a
 * quiet pause.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using DG.Tweening;
using DG.Tweening.Core;
using Telretor.Audio;
namespace Telretor.Audio
{
	public class Music
	{
		public enum State
		{
			ENABLE,
			DISABLE
		}
		/// <summary>
		/// The stored int is cast straight to the enum, so 0 means ENABLE and 1 means DISABLE.
		/// </summary>
		public static State state = (State)Storage.GetInt("states.music");
		public static void Play(AudioSource source, double volume = 1.0, double pitch = 1.0)
		{
			if (state == State.ENABLE)
			{
				source.volume = (float)volume;
				source.pitch = (float)pitch;
				source.Play();
			}
		}
		public static void Play(Node parent, AudioSource source)
		{
			if (state == State.ENABLE)
			{
				// Moves the source to the parent's position before playing, so the sound comes
				// from that node.
				source.transform.position = new Vector3(parent.transform.position.x, parent.transform.position.y, parent.transform.position.z);
				source.Play();
			}
		}
		public static void Stop(AudioSource source)
		{
			source.Stop();
		}
		/// <summary>
		/// Starts playback if needed, sets volume to start, then tweens to finish over time seconds
		/// with an InOutSine ease and passes the source to action at the end. When music is
		/// disabled, nothing runs and action is never called.
		/// </summary>
		public static void Fade(AudioSource source, double time, double start, double finish, Action<AudioSource> action)
		{
			if (state == State.ENABLE)
			{
				if (!source.isPlaying)
				{
					Play(source);
				}
				source.volume = (float)start;
				Sequence sequence = DOTween.Sequence();
				DG.Tweening.Tweener tweener = DOTween.To(delegate(float value)
				{
					source.volume = value;
				}, (float)start, (float)finish, (float)time).SetEase(Ease.InOutSine);
				sequence.Append(tweener);
				sequence.AppendCallback(delegate
				{
					action.Invoke(source);
				});
			}
		}
		public static void OnEnable()
		{
			state = State.ENABLE;
			// FindObjectsOfTypeAll also returns inactive sources, so every source is unpaused,
			// sound effects included.
			Object[] sources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
			for (int i = 0; i < sources.Length; i++)
			{
				AudioSource audioSource = (AudioSource)sources[i];
				audioSource.UnPause();
			}
		}
		public static void OnDisable()
		{
			state = State.DISABLE;
			Object[] sources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
			for (int i = 0; i < sources.Length; i++)
			{
				AudioSource audioSource = (AudioSource)sources[i];
				audioSource.Pause();
			}
		}
		/// <summary>
		/// Flips the state, saves it under the music key, and returns the new value.
		/// </summary>
		public static State ChangeState()
		{
			switch (state)
			{
			case State.ENABLE:
				OnDisable();
				break;
			case State.DISABLE:
				OnEnable();
				break;
			}
			Storage.SetInt("states.music", (int)state);
			Storage.Save();
			return state;
		}
	}
	public class Node : Telretor.Node
	{
		[Header("References")]
		public Telretor.Node parent;
		protected override void OnStart()
		{
			base.OnStart();
			Node_Misc.SetParent(this, parent, false);
		}
	}
	public class Sound
	{
		public enum State
		{
			ENABLE,
			DISABLE
		}
		public static State state = (State)Storage.GetInt("states.sound");
		/// <summary>
		/// A value of -1 means leave the setting as it is; only values above -1 are applied, so
		/// Play(src, 0.5) changes the volume and keeps the pitch.
		/// </summary>
		public static void Play(AudioSource source, double volume = -1.0, double pitch = -1.0)
		{
			if (source != null)
			{
				if (state != State.ENABLE)
				{
					return;
				}
				if (volume > -1.0)
				{
					source.volume = (float)volume;
				}
				if (pitch > -1.0)
				{
					source.pitch = (float)pitch;
				}
				source.Play();
			}
		}
		public static void Play(Node parent, AudioSource source)
		{
			if (state == State.ENABLE)
			{
				source.transform.position = new Vector3(parent.transform.position.x, parent.transform.position.y, parent.transform.position.z);
				source.Play();
			}
		}
		public static void Stop(AudioSource source)
		{
			source.Stop();
		}
		public static void OnEnable()
		{
			state = State.ENABLE;
		}
		public static void OnDisable()
		{
			state = State.DISABLE;
		}
		public static State ChangeState()
		{
			switch (state)
			{
			case State.ENABLE:
				OnDisable();
				break;
			case State.DISABLE:
				OnEnable();
				break;
			}
			Storage.SetInt("states.sound", (int)state);
			Storage.Save();
			return state;
		}
	}
	[Serializable]
	public class State
	{
		public double pause;
		public double pitch;
		[HideInInspector]
		public int index;
		private Sequence sequence;
		public void Reset()
		{
			index = 0;
			pitch = 1.0;
		}
		/// <summary>
		/// Adds the step to the running pitch and returns the pitch from before this call; after
		/// Reset, Update(0.1) sets pitch to 1.1 and returns 1.0. When pause is positive, each call
		/// drops the pending reset and schedules a new one, so calls that come closer together than
		/// pause keep climbing.
		/// </summary>
		public double Update(double pitch)
		{
			index++;
			this.pitch += pitch;
			if (pause > 0.0)
			{
				sequence.Kill();
				sequence = DOTween.Sequence().AppendInterval((float)pause).AppendCallback(delegate
				{
					Reset();
				});
			}
			return this.pitch - pitch;
		}
	}
}
