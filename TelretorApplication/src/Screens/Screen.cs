/*
 * Base for the application's screens that gives each one a controller reference. CustomShow and
 * CustomHide return false here; subclasses such as Promotion return true after running their own
 * animation. Hide(pause, action) waits pause seconds, then calls Hide with a callback that invokes
 * action, so action must not be null.
 */
using System;
using DG.Tweening;
using UnityEngine;

using Telretor.Application.Misc;
using Telretor.Platform;
using Telretor.Application.Screens;

namespace Telretor.Application.Screens
{
    public class Screen : Telretor.Screens.Screen
    {
        [Header("Screen references")]
        public Controller controller;

        /*
         * =============================
         *  M A N A G E M E N T 
         * =============================
         */ 
        
        public override bool CustomShow()
        {
            return false;
        }

        public override bool CustomHide()
        {
            return false;
        }
        
        /*
         * =============================
         *  U T I L I T I E S 
         * =============================
         */ 

        public virtual void Hide(double pause, Action action)
        {
            this.Sequence(this.Delay(pause), this.Finish(() =>
            {
                Hide(() =>
                {
                    action();
                });
            }));
        }
    }
}
