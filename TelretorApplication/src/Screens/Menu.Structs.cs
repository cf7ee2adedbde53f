/*
 * Empty serializable Buttons and Texts structs nested in the partial Menu class.
 */
using System;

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
	}
}
