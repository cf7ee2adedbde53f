/*
 * Runs the settings screen. CustomShow fades in the background, drops the title, close button and
 * decoration into place, and staggers the three social buttons in. Each of these buttons becomes
 * clickable only when its move ends. It then syncs the ad, switch, rate and vibration controls
 * through UpdateButtons. OnShow runs only after the background fade finishes, and CustomHide fades
 * the background out before destroying the screen and calling OnHide. The handlers toggle the
 * global sound, music and vibration states, open external pages, or go through the process popup
 * for services, restore and ad removal, shaking the button when the popup reports failure.
 */
using UnityEngine;
using Beebyte.Obfuscator;

using DG.Tweening;

using Telretor.Audio;
using Telretor.Platform;
using Telretor.Application.Misc;
using System;

namespace Telretor.Application.Screens
{
	public class More : Screen
	{
		[Header("More references")]
		public Buttons buttons;
		public Texts texts;
		
		[Header("More references")]
		public Node decoration1;
		public Node decoration2;
		public Node decoration3;
		
		public Node background;
		public Node application;
		
		/// <summary>
		/// Serializable so Unity can show these grouped references in the inspector and keep the
		/// assigned objects with the screen.
		/// </summary>
		[Serializable]
		public struct Buttons
		{
			public Entities.Button facebook;
			public Entities.Button twitter;
			public Entities.Button instagram;
			public Entities.Button services;
			public Entities.Button restore;
			public Entities.Button ad;
			public Entities.Button rate;
			public Entities.Button close;
			
			public Application.Misc.Buttons.Switch sound;
			public Application.Misc.Buttons.Switch music;
			public Application.Misc.Buttons.Switch vibration;
		}
		
		[Serializable]
		public struct Texts
		{
			public Entities.Text title;
			
			public Entities.Text sound;
			public Entities.Text music;
			public Entities.Text vibration;
		}
	
		/*=================================
		| Initial Methods
		+=================================*/
		public override void OnShow()
		{
			base.OnShow();
		}
		
		public override void OnHide()
		{
			base.OnHide();
			
			// The social buttons are destroyed on hide; CustomShow creates them again and resets
			// their position and fade on every show.
			buttons.facebook.Destroy(true);
			buttons.twitter.Destroy(true);
			buttons.instagram.Destroy(true);
			application.Destroy(true);
		}
	
		/*=================================
		| Show / Hide
		+=================================*/
		public override bool CustomShow()
		{
			// create
			Create(true);
			
			// animate background
			background.Create(true);
			// Background goes from 0 to full opacity in 0.2 s, and OnShow is deferred to the end
			// of that fade.
			background.SetFade(0);
			
			background.Sequence(
				background.Fade(0.2f, 1),
				
				background.Finish(delegate()
				{
					OnShow();
				}
				)
			);
			
			// create nodes
			decoration1.Create(true);
			decoration1.SetPosition(0, 400);
			
			// animate nodes
			decoration1.Sequence(
				decoration1.Move(0.6f, 0, 90, 0).SetEase(Ease.OutElastic, 0, 0.6f)
			);
			
			// title
			texts.title.Create(true);
			// Title and close button both start at y 90 and move by -245, so they land at y -155
			// after 0.6 s; the close button accepts input only once it has arrived.
			texts.title.SetPosition(0, 90);
			
			// animate title
			texts.title.Sequence(
				texts.title.MoveBy(0.6f, 0, -245).SetEase(Ease.OutElastic, 0, 0.6f)
			);
			
			// close
			buttons.close.Create(true);
			buttons.close.SetPosition(110, 90);
			
			// animate close
			buttons.close.Sequence(
				buttons.close.MoveBy(0.6f, 0, -245).SetEase(Ease.OutElastic, 0, 0.6f),
				buttons.close.Finish(delegate()
				{
					buttons.close.SetInteractions(true);
				}
				)
			);
			
			// facebook
			buttons.facebook.Create(true);
			// Stopping earlier tweens first keeps an animation left over from a previous show from
			// fighting the reset position and fade.
			buttons.facebook.StopTweens();
			
			// The three social buttons sit at x -170, 0 and 170 with y 270, and each rises 100 to
			// y 370. Their starts are staggered by 0.1 s (0, 0.1, 0.2), and facebook alone fades
			// with a 0.2 s sine ease instead of a 0.6 s elastic one.
			buttons.facebook.SetPosition(-170, 270);
			buttons.facebook.SetFade(0);
			
			buttons.facebook.Spawn(
				buttons.facebook.Sequence(
					buttons.facebook.Delay(0),
					buttons.facebook.Fade(0.2f, 1f).SetEase(Ease.InOutSine)
				),
				
				buttons.facebook.Sequence(
					buttons.facebook.Delay(0),
					buttons.facebook.MoveBy(0.6f, 0, 100).SetEase(Ease.OutElastic, 0, 0.6f),
					buttons.facebook.Finish(delegate()
					{
						buttons.facebook.SetInteractions(true);
					}
					)
				)
			);
			
			// twitter
			buttons.twitter.Create(true);
			buttons.twitter.StopTweens();
			
			buttons.twitter.SetPosition(0, 270);
			buttons.twitter.SetFade(0);
			
			buttons.twitter.Spawn(
				buttons.twitter.Sequence(
					buttons.twitter.Delay(0.1f),
					buttons.twitter.Fade(0.6f, 1f).SetEase(Ease.OutElastic, 0, 0.6f)
				),
				
				buttons.twitter.Sequence(
					buttons.twitter.Delay(0.1f),
					buttons.twitter.MoveBy(0.6f, 0, 100).SetEase(Ease.OutElastic, 0, 0.6f),
					buttons.twitter.Finish(delegate()
					{
						buttons.twitter.SetInteractions(true);
					}
					)
				)
			);
			
			// instagram
			buttons.instagram.Create(true);
			buttons.instagram.StopTweens();
			
			buttons.instagram.SetPosition(170, 270);
			buttons.instagram.SetFade(0);
			
			buttons.instagram.Spawn(
				buttons.instagram.Sequence(
					buttons.instagram.Delay(0.2f),
					buttons.instagram.Fade(0.6f, 1f).SetEase(Ease.OutElastic, 0, 0.6f)
				),
				
				buttons.instagram.Sequence(
					buttons.instagram.Delay(0.2f),
					buttons.instagram.MoveBy(0.6f, 0, 100).SetEase(Ease.OutElastic, 0, 0.6f),
					buttons.instagram.Finish(delegate()
					{
						buttons.instagram.SetInteractions(true);
					}
					)
				)
			);
			
			UpdateButtons();
			
			return true;
		}
		
		public override bool CustomHide()
		{
			// Fades out over 0.1 s, then destroys the screen and runs OnHide, in that order.
			background.Sequence(
				background.Fade(0.1f, 0),
			
				background.Finish(delegate()
				{
					Destroy(true);
					OnHide();
				}
				)
			);
			
			return true;
		}
		
		/*=================================
		| Buttons methods
		+=================================*/
		public virtual void OnClose()
		{
			Hide(delegate()
			{
				// Closing returns the controller to the NONE state once the screen has hidden.
				controller.ChangeState(Controller.State.NONE);
			}
			);
		}
		
		public virtual void OnFacebook()
		{
			Media.OpenFacebook();
		}
		
		public virtual void OnPrivacyPolicy()
		{
			// The link is the Firebase parameter privacy_policy, read each time the button is
			// pressed.
			UnityEngine.Application.OpenURL(Firebase.Parameters.GetString("privacy_policy"));
		}
		
		public virtual void OnTwitter()
		{
			Media.OpenTwitter();
		}
	
		public virtual void OnInstagram()
		{
			Media.OpenInstagram();
		}
	
		public virtual void OnSound()
		{
			Sound.ChangeState();
		}
		
		public virtual void OnMusic()
		{
			Music.ChangeState();
		}
		
		public virtual void OnVibration()
		{
			Vibration.ChangeState();
			
			// Feedback runs only when the toggle has just turned vibration on: a PUSH pulse at
			// once and a POP pulse 0.1 s later, both scheduled on the controller.
			switch(Vibration.state)
			{
				case Vibration.State.ENABLED:
				{
					controller.Sequence(

						controller.Delay(0),
						controller.Finish(delegate()
						{
							Vibration.Vibrate(Vibration.Style.PUSH);
						}
						),
						
						controller.Delay(0.1f),
						controller.Finish(delegate()
						{
							Vibration.Vibrate(Vibration.Style.POP);
						}
						)
					);
					
				}
				break;
			}
		}
		
		public virtual void OnServices()
		{
			// A false result shakes the button with x moves of +10, -20, +20 and -10 at 0.1 s
			// each. They sum to zero, so the button ends where it started after 0.4 s. A true
			// result does nothing here.
			controller.popups.process.Show(Popups.Process.Type.SERVICES, delegate(bool state){
				if(!state)
				{
					buttons.services.Sequence(
						buttons.services.MoveBy(0.1f, 10, 0).SetEase(Ease.InSine),
						buttons.services.MoveBy(0.1f, -20, 0).SetEase(Ease.InSine),
						buttons.services.MoveBy(0.1f, 20, 0).SetEase(Ease.InSine),
						buttons.services.MoveBy(0.1f, -10, 0).SetEase(Ease.InSine)
					);
				}
			}
			);
		}
		
		public virtual void OnRestore()
		{
			controller.popups.process.Show(Popups.Process.Type.PURCHASE_RESTORE, delegate(bool state){
				// A successful restore enables the ad state and refreshes the ad button; a failure
				// shakes the button as in OnServices.
				if(state)
				{
					Ad.Enable(); UpdateAd();
				}
				else
				{
					buttons.restore.Sequence(
						buttons.restore.MoveBy(0.1f, 10, 0).SetEase(Ease.InSine),
						buttons.restore.MoveBy(0.1f, -20, 0).SetEase(Ease.InSine),
						buttons.restore.MoveBy(0.1f, 20, 0).SetEase(Ease.InSine),
						buttons.restore.MoveBy(0.1f, -10, 0).SetEase(Ease.InSine)
					);
				}
			}
			);
		}
		
		public virtual void OnAd()
		{
			controller.popups.process.Show(Popups.Process.Type.PURCHASE, delegate(bool state){
				// A successful purchase disables the ad state, which UpdateAd shows by greying the
				// ad button and blocking its input.
				if(state)
				{
					Ad.Disable(); UpdateAd();
				}
				else
				{
					buttons.ad.Sequence(
						buttons.ad.MoveBy(0.1f, 10, 0).SetEase(Ease.InSine),
						buttons.ad.MoveBy(0.1f, -20, 0).SetEase(Ease.InSine),
						buttons.ad.MoveBy(0.1f, 20, 0).SetEase(Ease.InSine),
						buttons.ad.MoveBy(0.1f, -10, 0).SetEase(Ease.InSine)
					);
				}
			}
			, "0");
		}
		
		public virtual void OnMediations()
		{
			Ad.Show(Ad.Type.BANNER);
		}
		
		/*=================================
		| Update methods
		+=================================*/
		protected virtual void UpdateAd()
		{
			// Any Ad.state other than ENABLE or DISABLE leaves the button unchanged.
			switch(Ad.state)
			{
				case Ad.State.ENABLE:
				{
					buttons.ad.SetInteractions(true);
					buttons.ad.SetColor(1, 0.7254902f, 0);
				}
				break;
				
				case Ad.State.DISABLE:
				{
					buttons.ad.SetInteractions(false);
					buttons.ad.SetColor(0.48627450f, 0.48627450f, 0.48627450f);
				}
				break;
			}
		}
		
		protected virtual void UpdateSound()
		{
			// Mirrors the global state onto its switch; UpdateMusic and UpdateVibration do the
			// same for their own settings.
			switch(Sound.state)
			{
				case Sound.State.ENABLE: buttons.sound.ChangeState(Application.Misc.Buttons.Switch.State.ENABLE, false); break;
				case Sound.State.DISABLE: buttons.sound.ChangeState(Application.Misc.Buttons.Switch.State.DISABLE, false); break;
			}
		}
		
		protected virtual void UpdateMusic()
		{
			switch(Music.state)
			{
				case Music.State.ENABLE: buttons.music.ChangeState(Application.Misc.Buttons.Switch.State.ENABLE, false); break;
				case Music.State.DISABLE: buttons.music.ChangeState(Application.Misc.Buttons.Switch.State.DISABLE, false); break;
			}
		}
		
		protected virtual void UpdateVibration()
		{
			switch(Vibration.state)
			{
				case Vibration.State.ENABLED: buttons.vibration.ChangeState(Application.Misc.Buttons.Switch.State.ENABLE, false); break;
				case Vibration.State.DISABLED: buttons.vibration.ChangeState(Application.Misc.Buttons.Switch.State.DISABLE, false); break;
			}
		}
		
		private void UpdateRate()
		{
			// Created only from the sixth game started onward (more than 5). Nothing here
			// destroys it.
			if(TrackCounter.GetCounter(CountType.PlayStarted) > 5)
			{ 
				buttons.rate.Create(true);
			}
		}
		
		public virtual void OnRate()
		{
			Media.OpenReview();
		}
		
		public virtual void UpdateButtons()
		{
			UpdateAd(); UpdateSound();
			UpdateMusic(); UpdateVibration();
			UpdateRate();

			// Text and switch are created or destroyed together, so a device without vibration
			// support shows no vibration row.
			if(Vibration.Support())
			{
				texts.vibration.Create(true);
				buttons.vibration.Create(true);
			}
			else
			{
				texts.vibration.Destroy(true);
				buttons.vibration.Destroy(true);
			}
		}
	}
}
