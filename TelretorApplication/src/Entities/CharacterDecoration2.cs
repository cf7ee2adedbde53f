/*
 * One-shot particle effect. OnSplash sets the start color to the environment's effect color and
 * plays the system. The entity destroys itself when the system reports that it has stopped, and it
 * detaches from its parent on destroy.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
  public class CharacterDecoration2 : Entity 
  {
    public ParticleSystem particleSystem;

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
      // Both ends of the gradient get the same color, which gives a single fixed start color.
      ParticleSystem.MinMaxGradient minMaxGradient = new ParticleSystem.MinMaxGradient();
      minMaxGradient.colorMin = controller.environment.GetEffectColor();
      minMaxGradient.colorMax = controller.environment.GetEffectColor();
      ParticleSystem.MainModule main = particleSystem.main;
      main.startColor = minMaxGradient;
      particleSystem.Play();
    }

    // OnParticleSystemStopped
    protected void OnParticleSystemStopped()
    {
      Destroy();
    }
  }
}
