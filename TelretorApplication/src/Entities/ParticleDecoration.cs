/*
 * Node that holds a particle system reference; its create, destroy and particle-stopped handlers
 * add nothing to the base Node.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
  public class ParticleDecoration : Node
  {
    public ParticleSystem particle;

    protected override void OnCreate()
    {
      base.OnCreate();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
    }

    protected void OnParticleSystemStopped()
    {
    }
  }
}
