/*
 * Splash effect created on plate landings. OnSplash tints both particle systems with the
 * environment's effect color, then clears and replays the splash system. The entity destroys
 * itself when Unity reports that a particle system has stopped.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
  public class CharacterDecoration1 : Entity 
  {
    public ParticleSystem splash;
    public ParticleSystem drop;

    // Cached
    ParticleSystem.MinMaxCurve minMaxCurve;

    // OnStart
    protected override void OnStart()
    {
      base.OnStart();
    }

    // OnCreate
    protected override void OnCreate()
    {
      base.OnCreate();
    }

    // OnDestroy
    protected override void OnDestroy()
    {
      base.OnDestroy();
      // Detaches from the plate it was attached to.
      this.SetParent(null);
    }

    // OnSplash
    public void OnSplash()
    {
      ParticleSystem.MainModule splashMain = splash.main;
      splashMain.startColor = controller.environment.GetEffectColor();
      ParticleSystem.MainModule dropMain = drop.main;
      dropMain.startColor = controller.environment.GetEffectColor();

      splash.Clear();
      splash.Play();
    }

    // OnParticleSystemStopped
    protected void OnParticleSystemStopped()
    {
      // Unity calls this only for systems whose stop action is set to Callback.
      Destroy();
    }
  }
}
