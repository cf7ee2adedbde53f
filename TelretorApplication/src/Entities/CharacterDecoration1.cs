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
      this.SetParent(null);
    }

    // OnSplash
    public void OnSplash()
    {
      ParticleSystem.MainModule pm = splash.main;
      pm.startColor = controller.environment.GetEffectColor();
      ParticleSystem.MainModule pm1 = drop.main;
      pm1.startColor = controller.environment.GetEffectColor();

      splash.Clear();
      splash.Play();
    }

    // OnParticleSystemStopped
    protected void OnParticleSystemStopped()
    {
      Destroy();
    }
  }
}
