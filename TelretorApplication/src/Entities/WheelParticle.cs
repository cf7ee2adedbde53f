/*
 * An Entity holding a list of candidate sprites; its parameterless SetSprite picks one of them and
 * applies it, while creation and destruction just defer to the base Entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application
{
    namespace Entities
    {
        public class WheelParticle : Entity
        {
            #region Variables

            #region Header

            [Header("WheelParticle sprites")]
            public List<Sprite> sprites;

            #endregion

            #endregion

            #region Logic

            #region OnLogic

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

            /// <summary>
            /// Picks an element of sprites through the Random extension and hands it to the
            /// SetSprite overload that takes a sprite.
            /// </summary>
            public virtual void SetSprite()
            {
                this.SetSprite(sprites.Random());
            }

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
