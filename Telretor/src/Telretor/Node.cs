/*
 * Base component whose lifetime is switched by Create and Destroy, which toggle the GameObject's
 * active state instead of instantiating or destroying it; states.create makes repeat calls do
 * nothing. Create resets physics velocity before OnCreate, and Destroy returns a pooled node by
 * poolIndex, then stops tweens and calls OnDestroy.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor
{
  public partial class Node : Tweener
  {
    /// <summary>
    /// Makes Start create the node even when no code called Create first.
    /// </summary>
    [Header("Node settings")]
    public bool        autocreate;
    [HideInInspector] public int         poolIndex;

    [HideInInspector] public Pool        pool;
    [HideInInspector] public Pause       pause;
    [HideInInspector] public States      states;

    public struct Pause
    {
      public bool    state;
      public Vector3 velocity;
      public Vector3 angularVelocity;
    }

    public struct States
    {
      public bool    create;
      public bool    pool;
    }

    protected override void Awake() {
      base.Awake();
      OnStart();
    }

    protected virtual void Start() {
      // Destroy(false) passes its guard while the node is not created, so the object is hidden and
      // returned to any pool without hooks running.
      if(!states.create && !autocreate) {
        Destroy(false);
        return;
      }
      Create(true);
    }

    public Node Create(bool action = true) {
      if(!states.create) {
        states.create = true;
        gameObject.SetActive(true);

        if(action) {
          Node_Physics.ResetVelocity(this);
          OnCreate();
        }
      }
      return this;
    }

    public void Destroy(bool action = true) {
      if(states.create || !action) {
        states.create = false;
        gameObject.SetActive(false);

        if(states.pool) {
          pool.Destroy(Node_Pool.GetPoolIndex(this));
        }

        if(action) {
          StopTweens(true);
          OnDestroy();
        }
      }
    }

    protected virtual void OnStart() {
    }

    protected virtual void OnCreate() {
    }

    protected virtual void OnDestroy() {
    }

    protected virtual void OnEnable() {
    }

    protected virtual void OnDisable() {
      StopTweens(false);
    }

    protected virtual void OnBecameInvisible() {
    }

    protected virtual void OnBecameVisible() {
    }

    protected virtual void Update() {
    }

    protected virtual void LateUpdate() {
    }

    protected virtual void FixedUpdate() {
    }
  }
}
