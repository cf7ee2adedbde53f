/*
 * Particle decoration with splash and drop systems. On start it caches the drop system's gravity
 * modifier, and on destroy it detaches from its parent. The entity destroys itself once a particle
 * system reports that it has stopped.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
  public class CharacterDecoration3 : Entity 
  {
    [Header("CharacterDecoration3 references")]
    public ParticleSystem splash;
    public ParticleSystem drop;

    // Cached
    ParticleSystem.MinMaxCurve minMaxCurve;

    // OnStart
    protected override void OnStart()
    {
      base.OnStart();
      ParticleSystem.MainModule dropMain = drop.main;
      // MinMaxCurve is a struct, so this stores a copy of the current gravity setting.
      minMaxCurve = dropMain.gravityModifier;
    }

    // OnCreate
    protected override void OnCreate()
    {
      base.OnCreate();

      var systems = GetComponentsInChildren<ParticleSystem> ();

    }    

    // OnDestroy
    protected override void OnDestroy()
    {
      base.OnDestroy();
      this.SetParent(null);
    }

    public void OnBroken()
    {
    }

    // OnParticleSystemStopped
    protected void OnParticleSystemStopped()
    {
      Destroy();
    }
  }
}
