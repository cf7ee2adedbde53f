/*
 * Base for generator components: an active flag plus a position that Reset zeroes, with State() as
 * the distance test. It is true when active and position.z minus the character's Z relative to the
 * environment parent is below generator.distance; e.g. position.z 50, character 30, parent -10
 * gives 50 - 40 = 10.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Generators
{
	public class Components : MonoBehaviour
	{
        [Header("Component references")]
        public Controller controller;

        [Header("Component settings")]
        public bool active;
        public  Vector3 position;
		#region Logic

		#region OnLogic

		#endregion
		#region Update

		public virtual void Reset ()
		{
            position.x = 0;
            position.y = 0;
            position.z = 0;
        }

		public virtual void Create ()
		{
		}

        public virtual bool State()
        {
            return active && position.z - (controller.character.transform.position.z - controller.environment.parent.transform.position.z) < controller.generator.distance;
        }

        #endregion
        #region Setter

        #endregion
        #region Getter

        public virtual Vector3 GetPosition ()
		{
			return position;
		}

		#endregion
		#region Misc

		#endregion
		#region Coroutines

		#endregion

		#endregion
	}
}
