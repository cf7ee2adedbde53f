/*
 * Four kinds of cached asset: audio, video, textures and text assets.
 */
namespace Telretor
{
  public enum CachingType
  {
    AUDIO,
    VIDEO,
    TEXTURE,
    TEXTASSET
  }
}
