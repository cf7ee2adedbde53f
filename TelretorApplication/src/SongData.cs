/*
 * Serializable record of song fields with default bpm and duration values and no methods; its
 * meaning lies in the code that reads it.
 */
using System;
using Beebyte.Obfuscator;
using UnityEngine;

namespace Telretor.Application
{
    [Skip,Serializable]
    public class SongData {
        public float bpm = 100;
        public float duration = 97;
        public int id;
        public string title;
        public string url;
        public string filename;
        public float start;
        public string unlockType;
    }
}
