/*
 * An Element holding two particle system references that replaces the inherited UpdateColor with
 * an empty body, so color updates leave it untouched.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application
{
    namespace Entities
    {
        public class PlateDecoration4 : Element
        {
            #region Variables
            /// <summary>
            /// Neither particle system is read or driven by code in this class.
            /// </summary>
            public ParticleSystem main;
            public ParticleSystem child;

            #endregion
            #region Logic

            #region OnLogic

            protected override void UpdateColor()
            {
            }

            #endregion
            #region Update
            #endregion
            #region Setter
            #endregion
            #region Getter
            #endregion
            #region Misc
            #endregion
            #region Coroutines
            #endregion
            #endregion
        }
    }
}
