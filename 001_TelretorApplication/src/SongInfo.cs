using System;
using Beebyte.Obfuscator;
using UnityEngine;

namespace Telretor.Application
{
	[Skip, Serializable]
	public class SongInfo {

		public int ID;
		public string Name;
		public string Path;
		public int BMP;
		public float Starttime;
		public int Duration;
		public int Value;
		public string UnlockType;

	}
}
