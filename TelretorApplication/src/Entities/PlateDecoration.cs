/*
 * An Element that adds no state or behavior: both lifecycle overrides only call the base, so it
 * creates and destroys like any other Element.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application
{
    namespace Entities
    {
        public class PlateDecoration : Element
        {
            #region Variables

            #endregion
            #region Logic

            #region OnLogic

            /// <summary>
            /// Only forwards to the base Element handler.
            /// </summary>
            protected override void OnCreate()
            {
                base.OnCreate();
            }

            protected override void OnDestroy()
            {
                base.OnDestroy();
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
