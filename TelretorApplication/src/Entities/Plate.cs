/*
 * A plate element that rebuilds itself each time it is created: it destroys its child Nodes,
 * re-creates the shape, moves under the environment's parent node, applies the current skin's mesh
 * and texture, pops in at scale 3 and takes its color. Reset repeats the clearing and texturing in
 * place, without reparenting or rescaling, and returns the plate to X 0. UpdateTexture and
 * UpdateColor both read the current skin from controller.environment, so they follow whatever
 * index.plate holds at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application
{
    namespace Entities
    {
        public class Plate : Element
        {
            #region Variables

            /// <summary>
            /// shape receives the X/Z scale from SetScale, while plate carries the mesh, texture,
            /// color and the Y scale and offset set by UpdateTexture.
            /// </summary>
            [Header("Plate references")]
            public Node shape;
            public Node plate;

            [Header("Plate references")]
            public PlatePosition platePosition;

            protected double speed;

            /// <summary>
            /// Set to -1 by OnDestroy.
            /// </summary>
            public int index;

            public bool isRevive;

            public float duration;

            #endregion
            #region Logic

            #region OnLogic

            protected override void OnCreate()
            {
                base.OnCreate();

                // Every direct child with a Node is destroyed; if shape is one of them, the later
                // shape.Create brings it back, so that call has to stay after this loop.
                foreach (Transform item in transform)
                {
                    Node node = item.GetComponent<Node>();
                    if (node != null) { node.Destroy(true); }
                }

                // Tweens are stopped before SetScale queues a new scale tween, so an earlier one
                // cannot keep running against it.
                StopTweens();
                shape.Create(true);

                SetParent(this, controller.environment.parent);
                UpdateTexture();

                SetScale(3);
                UpdateColor();

                isRevive = false;
            }

            /// <summary>
            /// The shape always takes s on X and Z. When skipAnimation is false, the plate itself starts at
            /// zero width and depth and tweens back to 1 over 0.25 seconds with a bounce ease.
            /// </summary>
            public void SetScale(float s, bool skipAnimation = false)
            {              
                shape.SetScaleX(s);
                shape.SetScaleZ(s);

                if (!skipAnimation)
                {
                    SetScaleX(0);
                    SetScaleZ(0);

                    this.Sequence(Tweener_Scale.Scale(this, 0.25f, 1, 1, 1)).SetEase(Ease.InOutBounce);
                }
            }

            public void Reset()
            {
                Create(true);

                foreach (Transform item in transform)
                {
                    Node node = item.GetComponent<Node>();
                    if (node != null) { node.Destroy(true); }
                }

                SetPositionX(0);
                shape.Create(true);

                isRevive = false;
                UpdateTexture();
            }

            protected override void UpdateColor()
            {
                if (controller.environment.IsColorSkin())
                {
                    plate.SetColor(controller.environment.GetColorScheme().plate);
                }
                else
                {
                    plate.SetColor(Color.white);
                }
            }

            protected override void OnDestroy()
            {
                index = -1;
                base.OnDestroy();
            }

            #endregion
            #region Update

            public void UpdateScale()
            {
                
            }

            #endregion OnLogic
            #region Setter

            public virtual void SetSpeed(double speed)
            {
                this.speed = speed;
            }

            public virtual void SetIndex(int index)
            {
                this.index = index;
            }

            #endregion
            #region Getter

            public virtual double GetSpeed()
            {
                return speed;
            }

            public virtual int GetIndex()
            {
                return index;
            }

            #endregion
            #region Misc

            public virtual void UpdateTexture()
            {
                Environment.Skin skin = controller.environment.GetCurrentSkin();

                plate.GetComponent<MeshFilter>().mesh = skin.meshFilter.sharedMesh;

                // Example: with index.plate 2002 and a current plate index of 3 the path is
                // "Platform/2002/3"; the plate index is the counter's plateIndex modulo the skin's
                // plate count.
                string texturePath = "Platform/" + controller.environment.index.plate + "/" + controller.environment.GetCurrentPlateIndex();
                plate.SetTexture(texturePath);

                // The color skin uses a Y scale of 1 raised to 0.5, every other skin a Y scale of
                // 2.2 at 0.14.
                if (controller.environment.IsColorSkin())
                {
                    plate.SetScaleY(1);
                    plate.SetPositionY(0.5f);
                }
                else
                {
                    plate.SetScaleY(2.2f);
                    plate.SetPositionY(0.14f);
                }
            }

            #endregion
            #region Coroutines

            /// <summary>
            /// Drives the material's "_Blend" float from 0 to 1 along a smoothstep curve over
            /// duration seconds, one step per frame; at half the duration the blend is 0.5. The
            /// loop quits early once states.create turns false, and UpdateTexture runs at the end
            /// either way.
            /// </summary>
            IEnumerator SmoothSteppin(Material material, float duration)
            {
                float timer = 0;
                while (timer <= duration && states.create)
                {
                    float blend = Mathf.SmoothStep(0, 1, timer / duration);
                    material.SetFloat("_Blend", blend);
                    timer += Time.deltaTime;
                    yield return null;
                }

                UpdateTexture();
            }

            #endregion

            #endregion
        }
    }
}
