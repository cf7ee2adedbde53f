using System;
using Beebyte.Obfuscator;

namespace Telretor.Application.Screens
{
	public partial class Menu
	{
		[Serializable]
		public struct Buttons
		{
		}

		[Serializable]
		public struct Texts
		{
		}

		[SkipRename]
		public virtual void OnWheel()
		{
			Hide(delegate()
			{
				controller.ChangeState(Controller.State.WHEEL);
			}
			);
		}
	}
}
