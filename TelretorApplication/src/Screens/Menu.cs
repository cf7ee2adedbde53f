/*
 * Drives the main menu screen: CustomShow fades the environment background, runs OnShow and slides
 * the name and score nodes in, and CustomHide2 slides them back out before tearing the screen
 * down. OnShow also builds a pulsing badge on the update node while a stored flag is false. Each
 * navigation button hides the screen first and changes the controller state inside the Hide
 * callback, so the next screen starts only after this one is gone. The rate and social buttons
 * open external pages without hiding.
 */
using UnityEngine;
using Beebyte.Obfuscator;

using DG.Tweening;

using Telretor.Audio;
using Telretor.Platform;
using Telretor.Application.Misc;

namespace Telretor.Application.Screens
{
	public partial class Menu : Screen
	{
		[Header("Menu references")]
		public Buttons buttons;
		public Texts texts;
		
		[Header("Menu references")]
		public Node name;
		public Node update;
		
		public Node score;
		public Node currency;
		public DisplaySong song;
		
		/*=================================
		| Initial Methods
		+=================================*/
		public override void OnShow()
		{
			base.OnShow();
			
			// update animation
			if(!Storage.GetBool("update.store.1.1"))
			{
				// The badge starts red at scale 0, grows to full size 0.5 s later over 0.2 s, and
				// then runs the two looping sequences together.
				update.Create(true);
				update.SetScale(0);
				update.SetColor(1, 0, 0);
				
				update.Sequence(
					update.Delay(0.5f), update.Scale(0.2f, 1),
					update.Finish(delegate()
					{
						// Each loop of both sequences lasts 2.6 s: three 0.2 s pulses (scale 1 to
						// 1.1 and back, red to white and back) and then a 2 s pause, so scale and
						// colour stay in step.
						update.Spawn(
							update.Sequence(
								update.Scale(0.1f, 1.1f), update.Scale(0.1f, 1),
								update.Scale(0.1f, 1.1f), update.Scale(0.1f, 1),
								update.Scale(0.1f, 1.1f), update.Scale(0.1f, 1),
								update.Delay(2),
								update.Loops()
							),
							
							update.Sequence(
								update.Color(0.1f, 1, 1, 1), update.Color(0.1f, 1, 0, 0),
								update.Color(0.1f, 1, 1, 1), update.Color(0.1f, 1, 0, 0),
								update.Color(0.1f, 1, 1, 1), update.Color(0.1f, 1, 0, 0),
								update.Delay(2),
								update.Loops()
							)
						);
					})
				);
			}
			
			switch(controller.p)
			{
				case Controller.State.NONE:
				case Controller.State.GAME:
				case Controller.State.PROMOTION:
				{
					Sequence(
						Finish(delegate()
						{
						}
						)
					);
					
				}
				break;
			}
		}
		
		public override void OnHide()
		{
			base.OnHide();
			
			// Clears the score, song and update nodes; CustomShow creates score and song again,
			// and OnShow creates the badge again while the flag is still false.
			score.Destroy(true);
			song.Destroy(true);
			update.Destroy(true);
		}
		
		/*=================================
		| Show / Hide
		+=================================*/
		public override bool CustomShow()
		{
			// The background fades to 0.8 over 0.5 s.
			controller.environment.background.Sequence(
				controller.environment.background.Fade(0.5f, 0.8f)
			);
			
			// wrap
			Create(true); OnShow();
			
			// create nodes
			name.Create(true);
			// Name starts invisible at the origin and, after 0.1 s, drops 300 units while fading
			// in over 0.6 s with an elastic ease; score does the same from x 50, with no delay and
			// a 100-unit drop.
			name.SetFade(0);
			name.SetPosition(0, 0);
			
			// animate name
			name.Spawn(
				name.Sequence(
					name.Delay(0.1f),
					name.MoveBy(0.6f, 0, -300).SetEase(Ease.OutElastic, 0, 0.6f)
				),
				
				name.Sequence(
					name.Delay(0.1f),
					name.Fade(0.6f, 1f).SetEase(Ease.OutElastic, 0, 0.6f)
				)
			);
			
			// create nodes
			score.Create(true);
			score.SetFade(0);
			score.SetPosition(50, 0);
			
			// animate score
			score.Spawn(
				score.Sequence(
					score.Delay(0),
					score.MoveBy(0.6f, 0, -100).SetEase(Ease.OutElastic, 0, 0.6f)
				),
				
				score.Sequence(
					score.Delay(0),
					score.Fade(0.6f, 1f).SetEase(Ease.OutElastic, 0, 0.6f)
				)
			);
			
			// create song
			song.Create(true);
			
			return true;
		}
		
		public bool CustomHide2()
		{
			// name
			name.StopTweens();
			// Reverses the entrance: name rises 100 and fades out over 0.2 s at once, and score
			// does the same 0.1 s later, destroying itself when its move ends.
			name.Spawn(
				name.Sequence(
					name.Delay(0),
					name.MoveBy(0.2f, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)
				),
				
				name.Sequence(
					name.Delay(0),
					name.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
				)
			);
			
			// score
			score.StopTweens();
			score.Spawn(
				score.Sequence(
					score.Delay(0.1f),
					
					score.MoveBy(0.2f, 0, 100).SetEase(Ease.InElastic, 0, 0.6f),
					score.Finish(delegate()
					{
						score.Destroy(true);
					})
				),
				
				score.Sequence(
					score.Delay(0.1f),
					score.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
				)
			);
			
			// The 0.5 s delay outlasts both exits (the longest ends at 0.1 + 0.2 = 0.3 s) before
			// OnHide runs and the screen destroys itself.
			Sequence(
				Delay(0.5f),
				
				Finish(delegate()
				{
					OnHide(); Destroy(true);
				}
				)
			);
			
			return false;
		}
		
		/*=================================
		| Buttons methods
		+=================================*/
		public virtual void OnStart()
		{
			Hide(delegate()
			{
				controller.ChangeState(Controller.State.PREPARE);
			}
			);
		}
		
		[SkipRename]
		public virtual void OnRate()
		{
			Media.OpenReview();
		}
		
		[SkipRename]
		public virtual void OnSong()
		{
			OnStore(2);
		}
		
		[SkipRename]
		public virtual void OnStore(int index = 0)
		{
			// Index 0, the default, leaves any stored tab index as it is; OnSong passes 2, so
			// tab.index is set to 2 before the state changes to STORE.
			Hide(delegate()
			{
				if(index != 0)
				{
					Storage.SetInt("tab.index", index);
				}
				
				controller.ChangeState(Controller.State.STORE);
			}
			);
		}
		
		[SkipRename]
		public virtual void OnMore()
		{
			Hide(delegate()
			{
				controller.ChangeState(Controller.State.MORE);
			}
			);
		}
		
		[SkipRename]
		public virtual void OnWheel()
		{
			Hide(delegate()
			{
				controller.ChangeState(Controller.State.WHEEL);
			}
			);
		}
		
		[SkipRename]
		public virtual void OnFacebook()
		{
			Media.OpenPublisherFacebook();
		}
		
		[SkipRename]
		public virtual void OnTwitter()
		{
			Media.OpenPublisherTwitter();
		}
	
		[SkipRename]
		public virtual void OnInstagram()
		{
			Media.OpenPublisherInstagram();
		}
	}
}
