/*
 * Holds the object pools used for spawned scene objects such as plates, coins, points and their
 * decorations. Clear, Pause and Resume pass the same call on to each pool they list, so the owner
 * can reset or freeze spawned objects together. Any pool added to the field list also has to be
 * added to these methods to take part.
 */
using UnityEngine;

namespace Telretor.Application 
{
    using Entities;

    public class Elements : UnityEngine.MonoBehaviour
    {
	    [Header("Elements references")]
	    public Pool plate, coin, characterDecoration1,characterDecoration2,characterDecoration3,currency, wheelParticle,
        point, pointDecoration,plateDecoration, plateDecoration1,color, colorDecoration,obstacle,coinDecoration,
        pointCombo,pointComboDecoration;

		public virtual void Clear()
		{
			plate.Clear(); coin.Clear(); characterDecoration1.Clear(); characterDecoration2.Clear(); 
			characterDecoration3.Clear(); wheelParticle.Clear(); point.Clear(); pointDecoration.Clear(); 
			plateDecoration.Clear(); plateDecoration1.Clear(); color.Clear(); colorDecoration.Clear();
			obstacle.Clear(); coinDecoration.Clear(); pointCombo.Clear(); pointComboDecoration.Clear();
		}
		public virtual void Pause()
		{
			plate.Pause(); coin.Pause(); characterDecoration1.Pause(); characterDecoration2.Pause(); 
			characterDecoration3.Pause(); wheelParticle.Pause(); point.Pause(); pointDecoration.Pause();
			plateDecoration.Pause(); plateDecoration1.Pause(); color.Pause(); colorDecoration.Pause();	
			obstacle.Pause(); coinDecoration.Pause(); pointCombo.Pause(); pointComboDecoration.Pause();
		}
		public virtual void Resume() 
		{ 
			plate.Resume(); coin.Resume(); characterDecoration1.Resume(); characterDecoration2.Resume(); 
			characterDecoration3.Resume(); wheelParticle.Resume(); point.Resume(); pointDecoration.Resume();
			plateDecoration.Resume(); plateDecoration1.Resume(); color.Resume(); colorDecoration.Resume();	
			obstacle.Resume(); coinDecoration.Resume(); pointCombo.Resume(); pointComboDecoration.Resume();	
		}
    }
}
