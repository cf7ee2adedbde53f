/*
 * Drives one store tile: clicking a selected item applies it and closes the store, clicking a
 * normal item selects it, and clicking a locked item tries to unlock it. Unlocking goes through a
 * social link, a rewarded ad, a mission check or currency, and a shake animation plays when funds
 * are short. OnUpdateData rebuilds the tile's overlays (states) and preview nodes (elements) from
 * item.state, category, action and type, in several switch passes where later passes add to or
 * remove what earlier ones left. Changes of state go through ChangeState, which updates the item
 * and then refreshes the store screen. SetItem must run before any click or refresh, since both
 * read item.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Audio;
using Telretor.Entities;
using Telretor.Platform;

namespace Telretor.Application
{
    namespace Misc
    {
        public class DisplayStoreElement : Telretor.Entities.Button
        {
            /// <summary>
            /// Root object through which the tile reaches screens, popups, the currency counter,
            /// the environment and sub-controllers; it must be assigned before any click or
            /// refresh.
            /// </summary>
            [Header("Entity references")]
			public Controller controller;

			/// <summary>
			/// Overlay entities placed over the tile; OnUpdateData creates and destroys them
			/// according to the item's state and category.
			/// </summary>
			[Header("DisplayStoreElement references")]
			public States states;
            /// <summary>
            /// Preview nodes for random, ball, plate and song items; only one kind is normally
            /// rebuilt per refresh.
            /// </summary>
            public Elements elements;

			[Header("DisplayStoreElement audio references")]
			public Audio audio;

			/// <summary>
			/// Set through SetItem; every click and every refresh reads its state, category, action
			/// and type.
			/// </summary>
			public Item item;

	        protected override void OnCreate()
            {
                base.OnCreate();
			}

			protected override void OnDestroy()
			{
				base.OnDestroy();
			}

			// NODE

			protected override void OnPointerClick()
			{
				// The base click handling runs first; what follows depends only on the item's
				// current state.
				base.OnPointerClick();
				switch(item.state)
				{
					// A click on the already selected item applies it: indexes are refreshed, the
					// use is tracked, and the store hides before the controller returns to
					// State.NONE.
					case Item.State.SELECTED:
						{
							controller.environment.UpdateIndexes();
							// The index is turned into a string by concatenation, e.g. 7 becomes
							// "7".
							Tracker.ItemEvents.ItemUsage(item.name,item.type.ToString(),item.index + string.Empty);
							if (item.type == Item.Type.SONG) 
							{
								controller.screens.store.Hide(()=>{controller.ChangeState(Controller.State.NONE);});
								// The song download starts right away rather than after the hide
								// finishes; its first callback hides the process popup and the
								// second argument is null.
								controller.controllers.songs.DownloadSong(()=>{controller.popups.process.Hide();},null);
							}
							else if (item.type == Item.Type.PLATE) 
							{
								// For plates, the environment and generator are reset inside the
								// hide callback, after the store is gone and before the state
								// returns to NONE.
								controller.screens.store.Hide(()=>{controller.environment.Reset();controller.generator.Reset();controller.ChangeState(Controller.State.NONE);});
							}
							else
							{
								controller.screens.store.Hide(()=>{controller.ChangeState(Controller.State.NONE);});
							}
						}
					break;

					case Item.State.NORMAL:
						{
                            // Selecting goes through ChangeState so the store screen refreshes;
                            // the selected sound plays at once.
                            ChangeState(Item.State.SELECTED);
							Sound.Play(audio.selected);
						}
					break;

					case Item.State.LOCKED:
						{
							// A locked item unlocks by a route chosen from its category: SOCIAL
							// opens a page, and every other category runs the video, mission and
							// currency checks in that order.
							switch(item.category)
							{
								case Item.Category.SOCIAL:
									{
										// Opens the page matching the item's action; an action
										// other than these four opens nothing but still reaches
										// the delayed unlock below.
										switch(item.action)
										{
											case Item.Action.FACEBOOK:
												{
													Media.OpenPublisherFacebook();
												}
											break;

											case Item.Action.INSTAGRAM:
												{
													Media.OpenPublisherInstagram();
												}
											break;

											case Item.Action.TWITTER:
												{
													Media.OpenPublisherTwitter();
												}
											break;

											case Item.Action.YOUTUBE:
												{
													Media.OpenPublisherYoutube();
												}
											break;
										}
										// The unlock follows 0.5 s later whether or not the page
										// was used, is tracked as a SOCIAL buy, and the popup's
										// callback selects the item.
										controller.Sequence(Delay(controller,0.5),Finish(controller,()=>
										{
											Tracker.ItemEvents.ItemBuy(ItemEvent.SOCIAL,item.name,item.type.ToString(),item.index + string.Empty,item.price);
											controller.popups.unlock.index.Show(item.index,item.type,()=>{ChangeState(Item.State.SELECTED);});
										}));
									}
								break;

								default:
									{
										// While views are still required, the rewarded ad path
										// runs and returns, so the mission and currency checks are
										// skipped; reward types are set for BALL, SONG and PLATE
										// only, and other types leave Ad.rewardType unchanged.
										if (item.video > 0) 
										{
											switch(item.type)
											{
												case Item.Type.BALL: {Ad.rewardType = RewardType.BALL;}break;
												case Item.Type.SONG: {Ad.rewardType = RewardType.SONG;}break;
												case Item.Type.PLATE: {Ad.rewardType = RewardType.PLATE;}break;
											}
                                            // The first callback handles the ad result: when it is
                                            // true, one required view is taken off, saved and
                                            // tracked, and the tile is redrawn. For example, video
                                            // 2 becomes 1 and the overlay shows 1. The second
                                            // callback shows the process popup on true and hides
                                            // it on false.
                                            Ad.Show(Ad.Type.INCENTIVIZED,(state)=>
                                            {
                                                if(state)
                                                {
                                                    item.video--;
                                                    item.Save(false);
                                                    Tracker.ItemEvents.ItemBuy(ItemEvent.VIDEO,item.name,item.type.ToString(),item.index + string.Empty);
                                                    if (item.type == Item.Type.SONG) 
                                                    {
                                                        TrackCounter.OnCounter(CountType.UNLOCK_SONG);
                                                    }
                                                    OnUpdateData();
                                                }
                                            },(state)=>
                                            {
                                                if(state)
                                                {
                                                    controller.popups.process.Show();
                                                }
                                                else
                                                {
                                                    controller.popups.process.Hide();
                                                }
                                            });
											return;
										}
										// Mission-gated items stay locked, with no sound or
										// feedback, while fewer missions are complete than
										// item.missions. For example, 5 required with 3 complete
										// returns here.
										if(item.missions > controller.controllers.mission.GetCompleteMissions())
										{
											return;
										}
										// Currency purchase: the price is subtracted and tracked,
										// song unlocks are counted, the unlock popup selects the
										// item when confirmed, and the counter is saved.
										if(controller.counter.values.currency >= item.price)
										{
											controller.counter.OnCurrency(-item.price);
											Tracker.ItemEvents.ItemBuy(ItemEvent.CURRENCY,item.name,item.type.ToString(),item.index + string.Empty,item.price);
											if (item.type == Item.Type.SONG) 
											{
												TrackCounter.OnCounter(CountType.UNLOCK_SONG);
											}
											controller.popups.unlock.index.Show(item.index,item.type,()=>{ChangeState(Item.State.SELECTED);});
											controller.counter.Save();
										}
										else
										{
											// Too little currency: the tile shakes by +10, -20,
											// +20 and -10 on x, which sums to zero, over 0.4 s.
											// The currency counter repeats the shake after a 0.4 s
											// delay, and the store's video button scales and
											// wobbles after 0.6 s.
											this.Sequence
                                            (
								                MoveBy(this,time:0.1f,x:10).SetEase(Ease.InSine),
								                MoveBy(this,time:0.1f,x:-20).SetEase(Ease.InSine),
								                MoveBy(this,time:0.1f,x:20).SetEase(Ease.InSine),
								                MoveBy(this,time:0.1f,x:-10).SetEase(Ease.InSine)
							                );
											controller.counter.currency.Sequence
                                            (
                                                Delay(controller.counter.currency,time:0.4f),
								                MoveBy(controller.counter.currency,time:0.1f,x:10).SetEase(Ease.InSine),
								                MoveBy(controller.counter.currency,time:0.1f,x:-20).SetEase(Ease.InSine),
								                MoveBy(controller.counter.currency,time:0.1f,x:20).SetEase(Ease.InSine),
								                MoveBy(controller.counter.currency,time:0.1f,x:-10).SetEase(Ease.InSine)
							                );
											controller.screens.store.buttons.video.Spawn
											(
												controller.screens.store.buttons.video.Sequence
												(
													Delay(controller.screens.store.buttons.video,0.6f),
													Scale(controller.screens.store.buttons.video,time:0.4f,scale:1.3f).SetEase(Ease.InSine),
													Scale(controller.screens.store.buttons.video,time:0.1f,scale:1.2f).SetEase(Ease.InOutSine)
												),												
												controller.screens.store.buttons.video.Sequence
												(
													Delay(controller.screens.store.buttons.video,0.6f),
													RotateBy(controller.screens.store.buttons.video,time:0.1f,angle:-10),
													RotateBy(controller.screens.store.buttons.video,time:0.1f,angle:20),
													RotateBy(controller.screens.store.buttons.video,time:0.1f,angle:-20),
													RotateBy(controller.screens.store.buttons.video,time:0.1f,angle:10)
												)
											);
											// The error sound plays now and the cancel sound 0.5 s
											// later.
											this.Sequence(Delay(this,0.5), Finish(this,()=>
                                            {
                                                Sound.Play(audio.cancel);
                                            }));
											Sound.Play(audio.error);
										}
									}
								break;
							}
						}
					break;
				}
			}

			protected override void OnPointerClickAudio()
			{
				// The base click sound plays only for selected items; other clicks rely on the
				// selected, error or cancel sounds played in OnPointerClick, or on none.
				switch(item.state)
				{
					case Item.State.SELECTED:
					{
						base.OnPointerClickAudio();
					}
					break;

					default:
					break;
				}
			}
			
			// DISPLAY STORE ELEMENT

            public virtual void OnUpdateData()
			{
				// Every overlay and element except normal, select and update is removed first, so
				// the passes below mostly start from an empty tile.
				DestroyStatesAndElements();
				// First pass: whichever of normal or select does not match the state shrinks to
				// zero over 0.2 s and is then destroyed.
				switch(item.state)
				{
					case Item.State.SELECTED:
					{
						if (states.normal.states.create)
						{
                            states.normal.Sequence(Scale(states.normal,time:0.2f,scale:0).SetEase(Ease.InSine),Finish(states.normal,()=>
                            {
			                    states.normal.Destroy(true);
                            }));
						}
					}
					break;

					default:
					{
						if (states.select.states.create)
						{
                            states.select.Sequence(Scale(states.select,time:0.2f,scale:0).SetEase(Ease.InSine),Finish(states.select,()=>
                            {
			                    states.select.Destroy(true);
                            }));
						}
					}
					break;
				}
				// Second pass: a tile that is not selected gets the normal overlay, popped in with
				// an elastic scale and fade if it is absent or below full scale; items with the
				// RANDOM action also get the random overlay 100 units below the center.
				switch(item.state)
				{
					case Item.State.SELECTED:
					break;

					default:
					{
						if (!states.normal.states.create || states.normal.GetScale() < 1f)
						{
							states.normal.Create(true);
							states.normal.SetScale(0f);
							states.normal.SetFade(0f);
							states.normal.SetPosition(0f,0f);
							states.normal.Spawn
							(
								states.normal.Sequence(Scale(states.normal,time:0.6f,scale:1).SetEase(Ease.OutElastic,0.0f,0.6f)),
								states.normal.Sequence(Fade(states.normal,time:0.6f,fade:1).SetEase(Ease.OutElastic,0.0f,0.6f))
							);
						}
						switch(item.action)
						{
							case Item.Action.RANDOM:
							{

								if (!states.random.states.create || states.random.GetScale() < 1f)
								{
									states.random.Create(true);
									states.random.StopTweens();
									states.random.SetScale(0f);
									states.random.SetFade(0f);
									states.random.SetPosition(0f,-100f);
									states.random.Spawn
									(
										states.random.Sequence(Scale(states.random,time:0.6f,scale:1).SetEase(Ease.OutElastic,0.0f,0.6f)),
										states.random.Sequence(Fade(states.random,time:0.6f,fade:1).SetEase(Ease.OutElastic,0.0f,0.6f))
									);
								}
							}
							break;
						}
					}
					break;
				}
				// Third pass: NORMAL fades the currency overlay up and out, SELECTED pops in the
				// select overlay, and LOCKED clears again and builds the overlay for its category.
				switch(item.state)
				{
					case Item.State.NORMAL:
					{
						if (states.currency.states.create)
						{
							states.currency.Spawn
							(
							    states.currency.Sequence(Fade(states.currency,time:0.6f,fade:0).SetEase(Ease.InElastic,0.0f,0.6f)),
							    states.currency.Sequence(MoveBy(states.currency,time:0.6f,x:0,y:100).SetEase(Ease.InElastic,0.0f,0.6f),Finish(states.currency,()=>
                                {
			                        states.currency.Destroy(true);
                                }))
                            );
						}
					}
					break;
					case Item.State.SELECTED:
					{
						states.select.Create(true);
						states.select.SetScale(0f);
						states.select.SetFade(0f);
						states.select.SetPosition(0f,0f);
						states.select.Spawn
						(
							states.select.Sequence(Scale(states.select,time:0.6f,scale:1).SetEase(Ease.OutElastic,0.0f,0.6f)),
							states.select.Sequence(Fade(states.select,time:0.6f,fade:1).SetEase(Ease.OutElastic,0.0f,0.6f))
						);
					}
					break;

					case Item.State.LOCKED:
					{
						DestroyStatesAndElements();
						switch(item.type)
						{
							case Item.Type.SONG:
							elements.song.Create(item);
							break;
						}
						switch(item.category)
						{
							case Item.Category.SOCIAL:
							{
								switch(item.action)
								{
									case Item.Action.FACEBOOK:
									{
										states.facebook.Create(true);
									}
									break;

									case Item.Action.INSTAGRAM:
									{
										states.instagram.Create(true);
									}
									break;

									case Item.Action.TWITTER:
									{
										states.twitter.Create(true);
									}
									break;

									case Item.Action.YOUTUBE:
									{
										states.youtube.Create(true);
									}
									break;
								}
							}
							break;

							case Item.Category.CURRENCY:
							{
								states.currency.Create(item);
							}
							break;

							case Item.Category.FLAG:
							{
								states.flag.Create(item);
							}
							break;

							case Item.Category.VIDEO:
							{
								// A VIDEO item with views left shows the remaining count; with
								// none left and the store open, the refresh itself shows the
								// unlock popup, and confirming selects the item.
								if (item.video > 0)
								{
									states.video.Create(item);
								}
								else if(controller.state == Controller.State.STORE)
								{
									controller.popups.unlock.index.Show(item.index,item.type,()=>{ChangeState(Item.State.SELECTED);});
								}
							}
							break;

							case Item.Category.MISSION:
							{
								// A mission item shows the missions still needed until enough are
								// complete. It then switches to the price overlay, placed 100
								// units down at full fade only if it was not already present, and
								// fades any leftover mission overlay up and out.
								if(item.missions > controller.controllers.mission.GetCompleteMissions())
								{
									states.mission.Create(item);
								}
								else 
								{
									if (!states.currency.states.create)
									{
										states.currency.SetPosition(0f,-100f);
										states.currency.SetFade(1f);
									}
									states.currency.Create(item);
									if (states.mission.states.create)
                                    {
                                        states.mission.Spawn
                                        (
                                            states.mission.Sequence(Fade(states.mission,time:0.6f,fade:0).SetEase(Ease.InElastic,0.0f,0.6f)),
                                            states.mission.Sequence(MoveBy(states.mission,time:0.6f,x:0,y:100).SetEase(Ease.InElastic,0.0f,0.6f),Finish(states.mission,()=>
                                            {
                                                states.mission.Destroy(true);
                                            }))
                                        );
									}
								}
							}
							break;
						}
					}
					break;
				}
				// Fourth pass: NORMAL stops preview tweens, and SELECTED drops the random overlay
				// created in the second pass.
				switch(item.state)
				{
					case Item.State.NORMAL:
					{
						elements.random.StopTweens();
						elements.ball.StopTweens();
						elements.plate.StopTweens();
					}
					break;
					
					case Item.State.SELECTED:
					{
						states.random.Destroy(true);
					}
					break;
				}
				// Fifth pass: normal and selected tiles clear all locked-only overlays and
				// previews, recenter normal, and build a still preview; a RANDOM action gets a
				// looping spin of the ball texture for item.index.
				switch(item.state)
				{
					case Item.State.NORMAL:
					case Item.State.SELECTED:
					{
						states.video.Destroy(true);
						states.flag.Destroy(true);
						states.currency.Destroy(true);
						states.facebook.Destroy(true);
						states.instagram.Destroy(true);
						states.twitter.Destroy(true);
						states.youtube.Destroy(true);
						states.update.Destroy(true);
						elements.random.Destroy(true);
						elements.ball.Destroy(true);
						elements.plate.Destroy(true);
						if(elements.song)
						{
							elements.song.Destroy(true);
						}
						states.normal.SetPosition(0f,0f);
						switch(item.action)
						{
							case Item.Action.RANDOM:
							{
								elements.random.Create(true);
								elements.random.SetTexture("Balls/" + item.index);
								elements.random.Sequence(RotateBy(elements.random,time:3,angle:0,speed:-100,acceleration:0),Loops(elements.random,LoopType.Incremental));
							}
							break;
							
							default:
							{
								switch(item.type)
								{
									case Item.Type.BALL:
									{
										elements.ball.Create(true);
										elements.ball.SetTexture("Balls/" + item.index);
									}
									break;
									
									case Item.Type.PLATE:
									{
										elements.plate.Create(true);
										// skinIndex is item.index minus 2002, e.g. 2003 gives 1.
										// The texture slot is plateIndex modulo the current skin's
										// plate count, e.g. plateIndex 7 with 3 plates on item
										// 2003 gives "Platform/2003/1".
										var skinIndex = item.index - 2002;
										var skinPlateIndex = controller.counter.values.plateIndex % controller.environment.GetCurrentSkin().plates;
										var skinPlateName = "Platform/" + item.index + "/" + skinPlateIndex;
										elements.plate.SetTexture(skinPlateName);
										elements.plate.SetRotation(-45f,-10f,0f);
										// Only item 2003 in the store state is tinted, using the
										// color scheme at colorCounter, and only when that index
										// is within the skin's schemes.
										if(item.index == 2003 && controller.state == Controller.State.STORE)
										{
											var skin = controller.environment.GetSkin(skinIndex);
											if(controller.counter.values.colorCounter < skin.colorSchemes.Length)
											{
												elements.plate.SetColor(skin.colorSchemes[controller.counter.values.colorCounter].plate);
											}
										}
										var skinTmp = controller.environment.GetSkin(skinIndex);
										// The mesh is replaced by the shared mesh of the skin
										// looked up by skinIndex.
										elements.plate.GetComponent<MeshFilter>().mesh = skinTmp.meshFilter.sharedMesh;
									}
									break;
									
									case Item.Type.SONG:
									{
										elements.song.Create(item);
									}
									break;
								}
							}
							break;
						}
					}
					break;
				}
				
				// Sixth pass adds motion: a selected ball spins in an endless incremental loop and
				// a selected plate rocks. A locked tile loses its ball and plate previews, gets
				// the update overlay when item.update is 1, and keeps a song preview.
				switch(item.state)
				{
					case Item.State.SELECTED:
					{
						switch(item.action)
						{
							case Item.Action.RANDOM:
							{
							}
							break;

							default:
							{
								switch(item.type)
		                        {
		                            case Item.Type.BALL:
		                            {
		                                elements.ball.Create(true);
		                                elements.ball.SetTexture("Balls/" + item.index);
										elements.ball.Sequence(RotateBy(elements.ball,time:3,angle:0,speed:-100,acceleration:0),Loops(elements.ball,LoopType.Incremental));
		                            }
		                            break;
									
									case Item.Type.SONG:
									{
										elements.song.Create(item);
									}
									break;
									
									case Item.Type.PLATE:
									{
										elements.plate.Create(true);
										var skinIndex = item.index - 2002;
										var skinPlateIndex = controller.counter.values.plateIndex % controller.environment.GetCurrentSkin().plates;
										var skinPlateName = "Platform/" + item.index + "/" + skinPlateIndex;
										elements.plate.SetTexture(skinPlateName);
										elements.plate.SetRotation(-45f,-60f,0f);
										// Two 3 s rotations at speeds of +60 and -60, restarted in
										// a loop, swing the plate back and forth.
										elements.plate.Sequence(Rotate(elements.plate,time:3,angle:-45,speed:60,acceleration:0),
											Rotate(elements.plate,time:3,angle:-45,speed:-60,acceleration:0),
											Loops(elements.plate,LoopType.Restart));
									}
									break;
								}
							}
							break;
						}
					}
					break;
					
					case Item.State.LOCKED:
					{
						elements.ball.Destroy(true);
						elements.plate.Destroy(true);
						if (item.update == 1) 
						{
							states.update.Create(true);
						}
						switch(item.type)
						{
							case Item.Type.SONG:
							elements.song.Create(item);
							break;
						}
					}
					break;
				}
				// A normal overlay that survived the passes always ends centered.
				if (states.normal.states.create)
				{
					states.normal.SetPosition(0f,0f);
				}
			}
            
            public virtual void SetItem(Item item)
            {
            	// The item is stored and then redrawn at once; the refresh reads its fields, so
            	// the item must be set.
            	this.item = item;
            	OnUpdateData();
            }
            
			public virtual Item GetItem()
			{
				return item;
			}

			protected virtual void ChangeState(Item.State state)
			{
				// The item changes its own state using the controller, then the store screen's
				// OnUpdateData runs so the screen reflects the change.
				item.ChangeState(controller,state);
                controller.screens.store.OnUpdateData();
			}

			private void DestroyStatesAndElements()
			{
			    // normal, select and update are kept so OnUpdateData can animate or reuse them;
			    // the song element is tested first because Unity's object check is false when it
			    // is unassigned or destroyed.
			    states.video.Destroy(true);
			    states.flag.Destroy(true);
			    states.currency.Destroy(true);
				states.facebook.Destroy(true);
				states.instagram.Destroy(true);
				states.twitter.Destroy(true);
				states.youtube.Destroy(true);
				states.random.Destroy(true);
				states.mission.Destroy(true);
				elements.random.Destroy(true);
				elements.ball.Destroy(true);
				elements.plate.Destroy(true);
				if(elements.song)
				{
					elements.song.Destroy(true);
				}
			}

			// TYPES

			[System.Serializable]
			public struct States
			{
			    /// <summary>
			    /// Inspector-assigned overlays that OnUpdateData switches on and off with
			    /// Create(true) and Destroy(true).
			    /// </summary>
			    public DisplayStoreElementState random;
			    public DisplayStoreElementState facebook;
			    public DisplayStoreElementState instagram;
			    public DisplayStoreElementState twitter;
			    public DisplayStoreElementState youtube;
			    public DisplayStoreElementState currency;
			    public DisplayStoreElementState video;
			    public DisplayStoreElementState flag;
			    public DisplayStoreElementState mission;
			    public DisplayStoreElementState normal;
			    public DisplayStoreElementState select;
			    public DisplayStoreElementState update;
			}

			[System.Serializable]
			public struct Elements
			{
				public Node random;
				public Node ball;
				public Node plate;
				/// <summary>
				/// The only element that is null-checked before Destroy in this class.
				/// </summary>
				public DisplaySongElement song;
			}

			[System.Serializable]
			public struct Audio
			{
			    /// <summary>
			    /// cancel plays 0.5 s after error on a failed purchase; selected plays when a
			    /// normal item is selected.
			    /// </summary>
			    public AudioSource cancel;
			    public AudioSource error;
			    public AudioSource selected;
			}
		}
    }
}
