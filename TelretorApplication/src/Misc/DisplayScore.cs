/*
 * UI display entities that read shared game state through the inherited controller and the static
 * Ad class. A best-score badge pulses when the score's update flag is set. A shop button shows a
 * price, then runs either a rewarded video or a purchase through the process popup. A skin button
 * builds a rotating preview plate and opens the unlock popup. Stage-count and song labels render
 * data from the counter and song lists. DisplaySkinElement.OnUpdateData drives
 * DisplaySkinElementState.UpdateItem before changing the item it passes.
 */
using Telretor.Platform;
using Telretor.Application.Entities;
using Telretor.Application.Popups;
using Telretor.Entities;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Telretor.Application.Misc
{
public class DisplayScore : Telretor.Application.Entities.Entity
{
	[Header("DisplayScore references")]
	public Node icon;
	public Telretor.Entities.Text text;

	// methods: built-in

	protected override void OnCreate()
	{
		base.OnCreate();

		// Resets scale to 1 so the optional pulse below always runs 1 → 1.1 → 1 rather than
		// starting from a leftover scale.
		Node_Scale.SetScale(this, 1f);

		// This tint is also the end colour of the looping colour tweens, so every flash cycle
		// settles back on it.
		Node_Color.SetColor(icon, 1f, 184f/255f, 0f/255f);
		text.SetData(new []{ controller.counter.values.score.best });
		Node_Color.SetColor(text, 1f, 184f/255f, 0f/255f);

		// Only when the flag is set do the badge, icon and text loop: the badge over 0.6 s per
		// cycle (two 0.3 s halves), the icon and text tweening to another colour and back in step.
		if (controller.counter.values.score.update)
		{
			Sequence(
				Tweener_Scale.Scale(this, 0.3f, 1.1f).SetEase(Ease.InOutSine),
				Tweener_Scale.Scale(this, 0.3f, 1f).SetEase(Ease.InOutSine),
				Tweener_Misc.Loops(this));

			icon.Sequence(
				Tweener_Color.Color(icon, 0.3f, 1f, 1f).SetEase(Ease.InOutSine),
				Tweener_Color.Color(icon, 0.3f, 1f, 184f/255f, 0f/255f).SetEase(Ease.InOutSine),
				Tweener_Misc.Loops(icon));
			text.Sequence(
				Tweener_Color.Color(text, 0.3f, 1f, 1f).SetEase(Ease.InOutSine),
				Tweener_Color.Color(text, 0.3f, 1f, 184f/255f, 0f/255f).SetEase(Ease.InOutSine),
				Tweener_Misc.Loops(text));
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}

public class DisplayScoreShare : Telretor.Application.Entities.Entity
{
	[Header("DisplayScore references")]
	public Node icon;
	public Telretor.Entities.Text text;

	// methods: built-in

	protected override void OnCreate()
	{
		base.OnCreate();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override void Update()
	{
		base.Update();
	}
}

public class DisplayShopElement : Telretor.Entities.Button
{
	[Header("Entity references")]
	public Controller controller;

	[Header("DisplayShopElement references")]
	public Telretor.Entities.Text text1;

	// properties

	[Header("DisplayShopElement settings")]
	public int index;

	// methods: built-in

	protected override void OnCreate()
	{
		base.OnCreate();

		Node_Scale.SetScale(this, 1f);

		// Index 5 is the rewarded-video element and gets no price. Other indexes read their price
		// from the Android purchase data at the same index. A null entry leaves the text as it is.
		if (index != 5)
		{
			text1.Create();

			var data = Settings.GetPurchaseItemDataAndroid()[index];
			if (data != null)
			{
				text1.SetData(new []{ data.priceString });
			}
		}

		// Index 0 is interactive only while ads are not disabled. A successful purchase of it
		// calls Ad.Disable and switches interactions off below.
		if (index == 0)
		{
			if (Ad.state == Ad.State.DISABLE)
			{
				SetInteractions(false);
			}
			else
			{
				SetInteractions();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	// methods: events

	protected override void OnPointerClick()
	{
		base.OnPointerClick();

		// Maps the element index to a currency amount. For example, index 2 gives 1600, shown in
		// the promotion popup and tracked as IAP income. Any index not listed keeps 0.
		int value = 0;
		switch (index)
		{
			case 0: value = 0; break;
			case 1: value = 500; break;
			case 2: value = 1600; break;
			case 3: value = 3000; break;
			case 5: value = 50; break;
		}

		if (index == 5)
		{
			// The first callback gets the video result. Success grants 50 through the promotion
			// popup. Failure shakes the button with moves of +10, −20, +20 and −10, which net to
			// zero so it ends where it started. The second callback shows or hides the process
			// popup.
			Ad.rewardType = RewardType.NONE;
			Ad.Show(
				Ad.Type.INCENTIVIZED,
				state =>
				{
					if (state)
					{
						controller.popups.currency.promotion.Show(50);
						Telretor.Platform.Tracker.CurrencyIncome.Send(CurrencyIncomeType.AD_VIDEO, 50);
					}
					else
					{
						Sequence(
							Tweener_Move.MoveBy(this, 0.1f, +10f).SetEase(Ease.InSine),
							Tweener_Move.MoveBy(this, 0.1f, -20f).SetEase(Ease.InSine),
							Tweener_Move.MoveBy(this, 0.1f, +20f).SetEase(Ease.InSine),
							Tweener_Move.MoveBy(this, 0.1f, -10f).SetEase(Ease.InSine));
					}
				},
				state =>
				{
					if (state)
					{
						controller.popups.process.Show();
					}
					else
					{
						controller.popups.process.Hide();
					}
				}
			);
		}
		else
		{
			// The index string is passed as the purchase identifier. Only a successful state acts,
			// and index 0 removes ads instead of granting currency.
			controller.popups.process.Show(
				Process.Type.PURCHASE,
				state =>
				{
					if (state)
					{
						if (index == 0)
						{
							Ad.Disable();
							SetInteractions(false);
						}
						else
						{
							controller.popups.currency.promotion.Show(value);
							Telretor.Platform.Tracker.CurrencyIncome.Send(CurrencyIncomeType.IAP, value);
						}
					}
				},
				index.ToString()
			);
		}
	}
}

public class DisplaySkinElement : Telretor.Entities.Button
{
	[Header("Entity references")]
	public Controller controller;

	[Header("DisplayStoreElement references")]
	public States states;
	[Serializable]
	public struct States
	{
		public DisplaySkinElementState stage;
	}
	public Elements elements;
	[Serializable]
	public struct Elements
	{
		public Node plate;
	}

	private	Item item;

	// methods

	protected override void OnCreate()
	{
		base.OnCreate();

		// Fixed starting item. OnUpdateData overwrites its index on every refresh.
		this.item = new Item
		{
			index = 2001,
			type = Item.Type.PLATE,
			state = Item.State.NORMAL,
			action = Item.Action.RANDOM,
			category = Item.Category.CURRENCY,
			video = 3
		};
	}

	public virtual void Show()
	{
		// Places the element at a fixed position and grows it to 0.9 in 0.2 s. Hide shrinks it to
		// 0 over the same time.
		Node_Position.SetPosition(this, -130f, -280f);

		Sequence(
			Tweener_Scale.Scale(this, 0.2f, 0.9f));
	}

	public virtual void Hide()
	{
		Sequence(
			Tweener_Scale.Scale(this, 0.2f, 0f));
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// The plate is created in OnUpdateData, so it is destroyed here along with the element.
		elements.plate.Destroy();
	}

	protected override void OnPointerClick()
	{
		base.OnPointerClick();

		// The popup type depends on whether the plate after the current one is already unlocked.
		// The game resumes when the popup calls back.
		controller.popups.unlock.skin.Show(
			()=>
			{
				controller.Resume();
			},
			controller.counter.IsPlateUnlock(controller.counter.values.plateIndex + 1) ? UnlockSkin.UnlockType.UNLOCKED : UnlockSkin.UnlockType.NEXTSKIN
		);
	}

	// methods

	public virtual void OnUpdateData()
	{
		// The stage display receives the item before its index is overwritten below.
		states.stage.UpdateItem(item);

		item.index = controller.environment.index.plate;

		// Skin indexes are offset by 2002, so a plate index of 2003 selects skin 1. The next plate
		// wraps around: with plateIndex 4 and 5 plates, (4+1)%5 = 0, giving the texture path
		// "Platform/2003/0".
		int skinIndex = item.index - 2002;
		int plateIndex = (controller.counter.values.plateIndex + 1) % controller.environment.GetCurrentSkin().plates;
		string texturePath = "Platform/" + item.index + "/" + plateIndex;

		elements.plate.Create();
		elements.plate.transform.GetComponent<MeshFilter>().mesh = controller.environment.GetSkin(skinIndex).meshFilter.sharedMesh;
		Node_Misc.SetTexture(elements.plate, texturePath);

		// Stops earlier tweens before resetting the rotation, so repeated refreshes do not stack
		// loops. The plate then swings between −60 and +60 on Y, 3 s each way.
		elements.plate.StopTweens();
		Node_Rotation.SetRotation(elements.plate, -45f, -60f, 0f);
		elements.plate.Sequence(
			Tweener_Rotate.Rotate(elements.plate, 3f, -45f, 60f, 0f),
			Tweener_Rotate.Rotate(elements.plate, 3f, -45f, -60f, 0f),
			Tweener_Misc.Loops(elements.plate, LoopType.Restart));

		Sequence(
			Tweener_Move.MoveBy(this, 0.1f, +10f).SetEase(Ease.InSine),
			Tweener_Move.MoveBy(this, 0.1f, -20f).SetEase(Ease.InSine),
			Tweener_Move.MoveBy(this, 0.1f, +20f).SetEase(Ease.InSine),
			Tweener_Move.MoveBy(this, 0.1f, -10f).SetEase(Ease.InSine));
	}
}

public class DisplaySkinElementState : Telretor.Application.Entities.Entity
{
	[Header("DisplaySkinElementState references")]
	public Telretor.Entities.Text text;

	// methods: built-in

	protected override void OnCreate()
	{
		base.OnCreate();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	// methods

	public virtual void UpdateItem(Item item)
	{
		Create(true);

		// Shows the stages left. For example, StageMax 10 with stageCounter 7 gives 3. The label
		// then pulses to 1.5 twice.
		text.SetData(new []{ controller.counter.StageMax - controller.counter.values.stageCounter });

		text.Sequence(
			Tweener_Scale.Scale(text, 0.3f, 1.5f).SetEase(Ease.InOutSine),
			Tweener_Scale.Scale(text, 0.3f, 1f).SetEase(Ease.InOutSine),
			Tweener_Misc.Loops(text, 2, LoopType.Restart));
	}
}

public class DisplaySong : Telretor.Application.Entities.Entity
{
	[Header("DisplaySong references")]
	public Telretor.Entities.Text text;

	// methods: built-in

	protected override void OnCreate()
	{
		base.OnCreate();

		Node_Scale.SetScale(this, 1f);

		OnUpdateData();
	}

	public void OnUpdateData()
	{
		// Indexes are refreshed before reading the current level, so the title matches the current
		// selection.
		controller.environment.UpdateIndexes();
		var data = controller.controllers.songs.GetCurrentLevel();
		text.SetData(new []{ data.title });
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}

public class DisplaySongElement : Telretor.Application.Entities.Entity
{
	public Telretor.Entities.Text title;
	public Node icon;

	public void Create(Item item)
	{
		Create(true);

		// The icon is destroyed first and recreated only for items that are not locked, so locked
		// songs show a title without an icon.
		icon.Destroy();

		title.Create();
		var data = controller.controllers.songs.leves[item.index];
		title.SetData(new []{ data.title });
		if (item.state != Item.State.LOCKED)
		{
			icon.Create();
		}
	}
}
}
