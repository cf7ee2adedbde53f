/*
 * Records a camera's view into a ring of render textures while capture is on and plays the frames
 * back in a RawImage. Start allocates time × frames textures, and each Update renders into the
 * front texture and then rotates the last one to the front. As a result, index 1 holds the newest
 * frame and higher indexes hold older ones. CapturePreview steps from the oldest stored frame down
 * to index 1, then starts over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;
using Telretor;
namespace Telretor
{
	[RequireComponent(typeof(Camera))]
	[RequireComponent(typeof(Node))]
	public class Capture : MonoBehaviour
	{
		protected bool state;
		/// <summary>
		/// Frames captured since the last start, capped at size. GetCount reports one less because
		/// index 0 is the next texture to be overwritten.
		/// </summary>
		protected int count;
		protected int size;
		protected List<RenderTexture> textures;
		[Header("Capture settings")]
		public bool preview;
		public int frames;
		public int time;
		public int width;
		public int height;
		public void Start()
		{
			size = time * frames;
			textures = new List<RenderTexture>();
			for (int i = 0; i < size; i++)
			{
				textures.Add(new RenderTexture(width, height, 24));
			}
		}
		public void OnDestroy()
		{
			if (textures == null) return;
			foreach (RenderTexture texture in textures) Destroy(texture);
		}
		public void Update()
		{
			if (!state)
			{
				return;
			}
			// Needs at least one texture, so time and frames must both be positive while capture
			// is on.
			RenderTexture renderTexture = textures[0];
			GetComponent<Camera>().fieldOfView = 45f;
			GetComponent<Camera>().targetTexture = renderTexture;
			GetComponent<Camera>().Render();
			GetComponent<Camera>().targetTexture = null;
			GetComponent<Camera>().fieldOfView = 68f;
			Swap();
		}
		protected virtual void OnStart()
		{
			Reset();
		}
		protected virtual void OnFinish()
		{
		}
		public void SetState(bool state)
		{
			this.state = state;
			if (state)
			{
				OnStart();
			}
			else
			{
				OnFinish();
			}
		}
		public int GetCount()
		{
			return count - 1;
		}
		public int GetFrames()
		{
			return frames;
		}
		public RenderTexture GetTexture(int index)
		{
			return textures[index];
		}
		protected virtual void Reset()
		{
			count = 0;
		}
		protected virtual void Swap()
		{
			RenderTexture renderTexture = textures[textures.Count - 1];
			textures.Remove(renderTexture);
			textures.Insert(0, renderTexture);
			count = Math.Min(count + 1, size);
		}
	}
	[RequireComponent(typeof(RawImage))]
	public class CapturePreview : MonoBehaviour
	{
		[Header("References")]
		public Capture capture;
		[Header("Settings")]
		protected int index;
		protected virtual void OnEnable()
		{
			Reset();
			Apply();
		}
		protected virtual void OnDisable()
		{
		}
		protected virtual void Update()
		{
			// With 60 frames stored, Reset sets index to 59, and Apply shows 59, 58 and so on down
			// to 1 before this restarts.
			if (index <= 0)
			{
				Reset();
			}
			Apply();
		}
		protected virtual void Reset()
		{
			index = capture.GetCount();
		}
		protected virtual void Apply()
		{
			if (capture.GetCount() > 0)
			{
				GetComponent<RawImage>().texture = capture.GetTexture(index--);
			}
		}
	}
}
