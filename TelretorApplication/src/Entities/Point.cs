/*
 * An Element that, once the base destruction has run, detaches itself by setting its parent to
 * null.
 */
using UnityEngine;

namespace Telretor.Application
{
    namespace Entities
    {
        public class Point : Element
        {
            #region Logic

            #region OnLogic

            protected override void OnDestroy()
            {
                base.OnDestroy();

                SetParent(this, null);
            }

            #endregion

            #endregion
        }
    }
}
