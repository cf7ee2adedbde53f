/*
 * Sets up the rent screen with a serialized close-button reference. OnShow and OnHide only call
 * the base Screen versions, and CustomShow and CustomHide return false without creating or
 * animating anything.
 */
using System;
using DG.Tweening;
using UnityEngine;

using Telretor.Application.Misc;
using Telretor.Platform;
using Telretor.Application.Screens;

namespace Telretor.Application.Screens
{
    public partial class Rent : Screen
    {
        [Header("Rent references")]
        public Buttons buttons;
        public Texts texts;

        [Serializable]
        public struct Buttons
        {
            public Entities.Button close;
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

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
    }
}
