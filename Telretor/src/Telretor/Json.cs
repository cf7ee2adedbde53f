/*
 * Loads a text asset from the Resources "Json" folder and parses it into T with JsonUtility.
 */
using System.IO;
using UnityEngine;

namespace Telretor
{
    public class Json
    {
        public Json()
        {
        }
        public static T Get<T>(string filename)
        {
            return JsonUtility.FromJson<T>((Resources.Load(Path.Combine("Json", filename)) as TextAsset).text);
        }
    }
}
