/*
 * Collectible coin element that bobs and spins indefinitely once created, and detaches from its
 * parent when destroyed. Its audio source is exposed for assignment in the inspector.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
  public class Coin : Element
  {
    [System.Serializable()]
    public struct AudioSources
    {
        public UnityEngine.AudioSource coin;
    };

    [Header("Audio sources references")]
    public AudioSources audioSources;

    protected override void OnCreate()
    {
      base.OnCreate();

      // Two parallel looping sequences run: a 0.3-unit rise and fall of 0.5 s each, and a
      // 10-degree Y rotation every 0.1 s. The rotation loops incrementally, so the spin keeps
      // accumulating instead of snapping back.
      this.Spawn(
          this.Sequence(
              this.MoveBy(0.5f, 0, 0.3, 0).SetEase(Ease.InOutSine),
              this.MoveBy(0.5f, 0, -0.3, 0).SetEase(Ease.InOutSine),
              this.Loops()
          ),
          this.Sequence(
              this.RotateBy(0.1, 0, 10, 0),
              this.Loops(LoopType.Incremental)
          )
      );
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      SetParent(null);
    }

    /// <summary>
    /// Coins apply no color of their own.
    /// </summary>
    protected override void UpdateColor() {

    }
  }
}
