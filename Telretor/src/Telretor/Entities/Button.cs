/*
 * Makes a node respond to pointer and selection events with sprite swaps, scale tweens, sounds and
 * UnityEvents. The EventSystem calls the public handlers, which pass on to the protected hooks
 * only while interactable is true. Each hook runs its audio, sprite and scale step in that order.
 * A press also sets active, which makes Update fire the move event every frame until release.
 * EnableInteractions, DisableInteractions and SetInteractions switch the flag and apply the
 * enabled or disabled look.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;
using Telretor;
using Telretor.Audio;
namespace Telretor.Entities
{
	public class Button : Node, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IEventSystemHandler
	{
		/// <summary>
		/// Target uniform scale and tween duration for one event; a scale of 0 means that event
		/// does not rescale.
		/// </summary>
		[Serializable]
		public struct ButtonScaleParameter
		{
			public double scale;
			public double time;
		}
		[Serializable]
		public struct ButtonAudio
		{
			public AudioSource onPointerEnter;
			public AudioSource onPointerExit;
			public AudioSource onPointerDown;
			public AudioSource onPointerUp;
			public AudioSource onPointerClick;
			public AudioSource onSelect;
		}
		/// <summary>
		/// Sprites per event. A null entry leaves the current sprite, except for exit and up, which
		/// fall back to onEnabled.
		/// </summary>
		[Serializable]
		public struct ButtonSprites
		{
			public Sprite onPointerEnter;
			public Sprite onPointerExit;
			public Sprite onPointerDown;
			public Sprite onPointerUp;
			public Sprite onPointerClick;
			public Sprite onSelect;
			public Sprite onDisabled;
			public Sprite onEnabled;
		}
		[Serializable]
		public struct ButtonScale
		{
			public ButtonScaleParameter onPointerEnter;
			public ButtonScaleParameter onPointerExit;
			public ButtonScaleParameter onPointerDown;
			public ButtonScaleParameter onPointerUp;
			public ButtonScaleParameter onPointerClick;
			public ButtonScaleParameter onSelect;
		}
		/// <summary>
		/// True between pointer down and pointer up, and set even when the button is not
		/// interactable. Update raises the move event while it holds.
		/// </summary>
		protected bool active;
		[Header("Button references")]
		public ButtonSprites buttonSprites;
		public ButtonScale buttonScale;
		public ButtonAudio buttonAudio;
		/// <summary>
		/// Protected but serialized, so listeners are added in the Inspector or by subclasses.
		/// </summary>
		[Header("Button events")]
		[SerializeField]
		protected UnityEvent pointerClick;
		[SerializeField]
		protected UnityEvent pointerUp;
		[SerializeField]
		protected UnityEvent pointerDown;
		[SerializeField]
		protected UnityEvent pointerMove;
		/// <summary>
		/// Starts true; the interaction methods below change it.
		/// </summary>
		[Header("Button settings")]
		protected bool interactable = true;
		/// <summary>
		/// The Node start-up runs from here only when this is the sole Node component on the
		/// object; with more than one, base.Start is skipped here.
		/// </summary>
		protected override void Start()
		{
			if (GetComponents<Node>().Length == 1)
			{
				base.Start();
			}
		}
		/// <summary>
		/// Records the sprite showing at start as onEnabled, and as the up and exit sprites when
		/// those were left empty. With both an Image and a SpriteRenderer, up and exit take the
		/// Image sprite because they are filled first, while onEnabled ends as the SpriteRenderer
		/// sprite.
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();
			if (GetComponent<Image>() != null)
			{
				if (buttonSprites.onPointerUp == null)
				{
					buttonSprites.onPointerUp = GetComponent<Image>().sprite;
				}
				if (buttonSprites.onPointerExit == null)
				{
					buttonSprites.onPointerExit = GetComponent<Image>().sprite;
				}
				buttonSprites.onEnabled = GetComponent<Image>().sprite;
			}
			if (GetComponent<SpriteRenderer>() != null)
			{
				if (buttonSprites.onPointerUp == null)
				{
					buttonSprites.onPointerUp = GetComponent<SpriteRenderer>().sprite;
				}
				if (buttonSprites.onPointerExit == null)
				{
					buttonSprites.onPointerExit = GetComponent<SpriteRenderer>().sprite;
				}
				buttonSprites.onEnabled = GetComponent<SpriteRenderer>().sprite;
			}
		}
		/// <summary>
		/// Clears active so a new button does not start out held.
		/// </summary>
		protected override void OnCreate()
		{
			base.OnCreate();
			active = false;
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		public void OnPointerEnter(PointerEventData e)
		{
			if (interactable)
			{
				OnPointerEnter();
			}
		}
		public void OnPointerExit(PointerEventData e)
		{
			if (interactable)
			{
				OnPointerExit();
			}
		}
		/// <summary>
		/// active is set before the interactable check, so a press on a disabled button still
		/// counts as held.
		/// </summary>
		public void OnPointerDown(PointerEventData e)
		{
			active = true;
			if (interactable)
			{
				OnPointerDown();
			}
		}
		public void OnPointerUp(PointerEventData e)
		{
			active = false;
			if (interactable)
			{
				OnPointerUp();
			}
		}
		public void OnPointerClick(PointerEventData e)
		{
			if (interactable)
			{
				OnPointerClick();
			}
		}
		/// <summary>
		/// Called from Update each frame while the pointer is held; raises pointerMove only when
		/// interactable.
		/// </summary>
		public void OnMove()
		{
			if (interactable)
			{
				OnPointerMove();
			}
		}
		public void OnSelect(BaseEventData e)
		{
			if (interactable)
			{
				OnSelect();
			}
		}
		protected virtual void OnPointerEnter()
		{
			OnPointerEnterAudio();
			OnPointerEnterSprites();
			OnPointerEnterScale();
		}
		protected virtual void OnPointerExit()
		{
			OnPointerExitAudio();
			OnPointerExitSprites();
			OnPointerExitScale();
		}
		/// <summary>
		/// Down, up and click invoke their UnityEvent before the feedback steps; enter, exit and
		/// select have no event.
		/// </summary>
		protected virtual void OnPointerDown()
		{
			if (pointerDown != null)
			{
				pointerDown.Invoke();
			}
			OnPointerDownAudio();
			OnPointerDownSprites();
			OnPointerDownScale();
		}
		protected virtual void OnPointerUp()
		{
			if (pointerUp != null)
			{
				pointerUp.Invoke();
			}
			OnPointerUpAudio();
			OnPointerUpSprites();
			OnPointerUpScale();
		}
		protected virtual void OnPointerClick()
		{
			if (pointerClick != null)
			{
				pointerClick.Invoke();
			}
			OnPointerClickAudio();
			OnPointerClickSprites();
			OnPointerClickScale();
		}
		protected virtual void OnPointerMove()
		{
			if (pointerMove != null)
			{
				pointerMove.Invoke();
			}
		}
		protected virtual void OnSelect()
		{
			OnSelectAudio();
			OnSelectSprites();
			OnSelectScale();
		}
		/// <summary>
		/// The AudioSource test uses Unity's object truth check, so an unassigned or destroyed
		/// source plays nothing.
		/// </summary>
		protected virtual void OnPointerEnterAudio()
		{
			if (buttonAudio.onPointerEnter)
			{
				Sound.Play(buttonAudio.onPointerEnter);
			}
		}
		protected virtual void OnPointerExitAudio()
		{
			if (buttonAudio.onPointerExit)
			{
				Sound.Play(buttonAudio.onPointerExit);
			}
		}
		protected virtual void OnPointerDownAudio()
		{
			if (buttonAudio.onPointerDown)
			{
				Sound.Play(buttonAudio.onPointerDown);
			}
		}
		protected virtual void OnPointerUpAudio()
		{
			if (buttonAudio.onPointerUp)
			{
				Sound.Play(buttonAudio.onPointerUp);
			}
		}
		protected virtual void OnPointerClickAudio()
		{
			if (buttonAudio.onPointerClick)
			{
				Sound.Play(buttonAudio.onPointerClick);
			}
		}
		protected virtual void OnSelectAudio()
		{
			if (buttonAudio.onSelect)
			{
				Sound.Play(buttonAudio.onSelect);
			}
		}
		protected virtual void OnPointerEnterSprites()
		{
			if (buttonSprites.onPointerEnter)
			{
				this.ChangeSprite(buttonSprites.onPointerEnter);
			}
		}
		/// <summary>
		/// Unlike enter, leaving falls back to onEnabled when no exit sprite is set, so the look
		/// returns to normal.
		/// </summary>
		protected virtual void OnPointerExitSprites()
		{
			if (buttonSprites.onPointerExit)
			{
				this.ChangeSprite(buttonSprites.onPointerExit);
			}
			else
			{
				this.ChangeSprite(buttonSprites.onEnabled);
			}
		}
		protected virtual void OnPointerDownSprites()
		{
			if (buttonSprites.onPointerDown)
			{
				this.ChangeSprite(buttonSprites.onPointerDown);
			}
		}
		protected virtual void OnPointerUpSprites()
		{
			if (buttonSprites.onPointerUp)
			{
				this.ChangeSprite(buttonSprites.onPointerUp);
			}
			else
			{
				this.ChangeSprite(buttonSprites.onEnabled);
			}
		}
		protected virtual void OnPointerClickSprites()
		{
			if (buttonSprites.onPointerClick)
			{
				this.ChangeSprite(buttonSprites.onPointerClick);
			}
		}
		protected virtual void OnSelectSprites()
		{
			if (buttonSprites.onSelect)
			{
				this.ChangeSprite(buttonSprites.onSelect);
			}
		}
		/// <summary>
		/// The new sequence includes Tweener_Misc.Name with button.animation, the same name
		/// StopTween is given first, so every scale hook targets one shared animation name.
		/// </summary>
		protected virtual void OnPointerEnterScale()
		{
			if (buttonScale.onPointerEnter.scale != 0.0)
			{
				StopTween("button.animation");
				Sequence(new Tween[2]
				{
					Tweener_Scale.Scale(this, buttonScale.onPointerEnter.time, buttonScale.onPointerEnter.scale),
					Tweener_Misc.Name(this, "button.animation")
				});
			}
		}
		protected virtual void OnPointerExitScale()
		{
			if (buttonScale.onPointerExit.scale != 0.0)
			{
				StopTween("button.animation");
				Sequence(new Tween[2]
				{
					Tweener_Scale.Scale(this, buttonScale.onPointerExit.time, buttonScale.onPointerExit.scale),
					Tweener_Misc.Name(this, "button.animation")
				});
			}
		}
		protected virtual void OnPointerDownScale()
		{
			if (buttonScale.onPointerDown.scale != 0.0)
			{
				StopTween("button.animation");
				Sequence(new Tween[2]
				{
					Tweener_Scale.Scale(this, buttonScale.onPointerDown.time, buttonScale.onPointerDown.scale),
					Tweener_Misc.Name(this, "button.animation")
				});
			}
		}
		protected virtual void OnPointerUpScale()
		{
			if (buttonScale.onPointerUp.scale != 0.0)
			{
				StopTween("button.animation");
				Sequence(new Tween[2]
				{
					Tweener_Scale.Scale(this, buttonScale.onPointerUp.time, buttonScale.onPointerUp.scale),
					Tweener_Misc.Name(this, "button.animation")
				});
			}
		}
		protected virtual void OnPointerClickScale()
		{
			if (buttonScale.onPointerClick.scale != 0.0)
			{
				StopTween("button.animation");
				Sequence(new Tween[2]
				{
					Tweener_Scale.Scale(this, buttonScale.onPointerClick.time, buttonScale.onPointerClick.scale),
					Tweener_Misc.Name(this, "button.animation")
				});
			}
		}
		protected virtual void OnSelectScale()
		{
			if (buttonScale.onSelect.scale != 0.0)
			{
				StopTween("button.animation");
				Sequence(new Tween[2]
				{
					Tweener_Scale.Scale(this, buttonScale.onSelect.time, buttonScale.onSelect.scale),
					Tweener_Misc.Name(this, "button.animation")
				});
			}
		}
		/// <summary>
		/// Shows onEnabled if set, and also makes the node's button component interactable when it
		/// has one.
		/// </summary>
		protected virtual void OnInteractionsEnable()
		{
			if (buttonSprites.onEnabled)
			{
				this.ChangeSprite(buttonSprites.onEnabled);
			}
			if (GetComponents().button)
			{
				GetComponents().button.interactable = true;
			}
		}
		/// <summary>
		/// Shows onDisabled if set and turns the node's button component off. A press already held
		/// keeps active true until pointer up.
		/// </summary>
		protected virtual void OnInteractionsDisable()
		{
			if (buttonSprites.onDisabled)
			{
				this.ChangeSprite(buttonSprites.onDisabled);
			}
			if (GetComponents().button)
			{
				GetComponents().button.interactable = false;
			}
		}
		public virtual void EnableInteractions()
		{
			interactable = true;
			OnInteractionsEnable();
		}
		public virtual void DisableInteractions()
		{
			interactable = false;
			OnInteractionsDisable();
		}
		/// <summary>
		/// Does the work of the two methods above in one call: true runs the enable hook and false
		/// the disable hook, even when the flag already had that value.
		/// </summary>
		public virtual void SetInteractions(bool interactable = true)
		{
			this.interactable = interactable;
			if (this.interactable)
			{
				OnInteractionsEnable();
			}
			else
			{
				OnInteractionsDisable();
			}
		}
		public virtual bool IsInteractable()
		{
			return interactable;
		}
		/// <summary>
		/// Node's update runs first, then the move event for a held press.
		/// </summary>
		protected override void Update()
		{
			base.Update();
			if (active)
			{
				OnMove();
			}
		}
	}
}
