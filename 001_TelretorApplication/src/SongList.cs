using System;
using Beebyte.Obfuscator;

namespace Telretor.Application
{
	[Skip,Serializable]
	public class SongList {

		public SongInfo[] data;
	}
}
