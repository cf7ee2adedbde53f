/*
 * Shows the pre-game tutorial overlay. CustomShow fades the tutorial in over 0.1 s and shows the
 * level progress counter. CustomHide fades it out over 0.1 s, then resumes the controller,
 * destroys the screen and calls OnHide.
 */
using UnityEngine;
using Beebyte.Obfuscator;

using DG.Tweening;

using Telretor.Audio;
using Telretor.Platform;
using Telretor.Application.Misc;

namespace Telretor.Application.Screens
{
	public class Prepare : Screen
	{
		[Header("Prepare references")]
		public Node tutorial;
	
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
		}
	
		/*=================================
		| Show / Hide
		+=================================*/
		public override bool CustomShow()
		{
			tutorial.Create(true);
			tutorial.SetFade(0);
			
			// tutorial animation
			tutorial.Sequence(
				tutorial.Fade(0.1f, 1)
			);
			
			// animate counter
			controller.counter.displayLevelProgress.Show();
				
			return false;
		}
		
		public override bool CustomHide()
		{
			tutorial.Sequence(
				tutorial.Fade(0.1f, 0),
			
				tutorial.Finish(delegate()
				{
					// Resuming waits for the fade, so play restarts only once the tutorial is
					// invisible.
					controller.Resume();
					
					Destroy(true);
					OnHide();
				}
				)
			);
			
			return true;
		}
	}
}
