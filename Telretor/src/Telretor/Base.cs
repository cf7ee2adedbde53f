/*
 * Base MonoBehaviour that looks up common components once in Awake and keeps them in a struct.
 * Subclasses read that cache, or get a copy from GetComponents, instead of calling GetComponent
 * again. Overrides of Awake need to call the base method, or the cache stays empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;
using Telretor;
namespace Telretor
{
	public class Base : MonoBehaviour
	{
		public struct Components
		{
			public Camera camera;
			public RectTransform rectTransform;
			public SpriteRenderer spriteRenderer;
			public MeshRenderer meshRenderer;
			public Image imageRenderer;
			public CanvasGroup canvasRenderer;
			public TrailRenderer trailRenderer;
			public Text text;
			public TextMesh textMesh;
			public Rigidbody rigidBody;
			public Rigidbody2D rigidBody2d;
			public Renderer renderer;
			public Material material;
			public Button button;
		}
		protected Components components;
		protected virtual void Awake()
		{
			// Starts from an empty struct, so any component the GameObject lacks stays null.
			components = default(Components);
			components.camera = GetComponent<Camera>();
			components.rectTransform = GetComponent<RectTransform>();
			components.spriteRenderer = GetComponent<SpriteRenderer>();
			components.meshRenderer = GetComponent<MeshRenderer>();
			components.imageRenderer = GetComponent<Image>();
			components.trailRenderer = GetComponent<TrailRenderer>();
			components.canvasRenderer = GetComponent<CanvasGroup>();
			components.text = GetComponent<Text>();
			components.textMesh = GetComponent<TextMesh>();
			components.rigidBody = GetComponent<Rigidbody>();
			components.rigidBody2d = GetComponent<Rigidbody2D>();
			components.renderer = GetComponent<Renderer>();
			// Reading renderer.material gives this renderer its own material instance; without a
			// Renderer the field is null.
			components.material = components.renderer ? components.renderer.material : null;
			components.button = GetComponent<Button>();
		}
		/// <summary>
		/// Components is a struct, so callers get a copy, and changing its fields does not change
		/// the cache.
		/// </summary>
		public virtual Components GetComponents()
		{
			return components;
		}
	}
}
