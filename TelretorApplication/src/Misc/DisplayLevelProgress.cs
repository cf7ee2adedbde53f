/*
 * Level progress bar that shows the next two level numbers at its ends, a fill, and a decoration
 * that slides along with the fill. It starts at scale 0; Show and Hide scale and fade it in or out
 * over 0.2. OnUpdateProgress reads the controller's counter to refresh the labels, font size, fill
 * and decoration position.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using Telretor.Entities;
using System;
using Entity = Telretor.Application.Entities.Entity;

namespace Telretor.Application.Misc
{
    public class DisplayLevelProgress : Entity
    {
        [Header("DisplayScore references")]
        public Node progress;
        public Node decoration;

        [Serializable]
        public struct Point
        {
            public Text text;
            public Node background;
        };

        public Point begin;
        public Point end;

        protected override void OnCreate()
        {
            base.OnCreate();

            // Stays hidden until Show is called.
            this.SetScale(0);
        }

        public virtual void Show()
        {
            Spawn
            (
                Sequence
                (
                    this.Scale(0.2, 1)
                ),

                Sequence
                (
                    this.Fade(0.2, 1)
                )
            );
        }

        public virtual void Hide()
        {
            Spawn
            (
                Sequence
                (
                    this.Scale(0.2, 0)
                ),

                Sequence
                (
                    this.Fade(0.2, 0)
                )
            );
        }

        public void OnUpdateProgress()
        {
            SetFontSize();

            // The labels are level + 1 and level + 2, so a counter level of 0 shows 1 and 2.
            begin.text.SetData(controller.counter.values.level + 1);
            end.text.SetData(controller.counter.values.level + 2);

            // A max of zero or less means there is no progress range, so the bar and decoration
            // are reset to the start instead of tweened.
            if(controller.counter.values.levelProgress.max > 0)
            { 
                progress.Sequence
                (
                    progress.Progress(0.2f, controller.counter.GetLevelProgress())
                );

                // The decoration's x is progress times 600, so a progress of 0.5 places it at 300.
                decoration.Sequence
                (
                    decoration.Move(0.2f, controller.counter.GetLevelProgress() * 600, 0, 0)
                );
            }
            else
            {
                progress.SetProgress(0);
                decoration.SetPositionX(0);
            }
        }

        /// <summary>
        /// Later thresholds override earlier ones: level 250 gives 50 and level 12000 gives 30. The
        /// size follows the counter level, not the labels shown, so level 99 displays 100 and 101
        /// still at size 60.
        /// </summary>
        private void SetFontSize()
        {
            int level = controller.counter.values.level;
            float size = 60;

            if (level >= 100)
            {
                size = 50;
            }
            if(level >= 1000)
            {
                size = 40;
            }
            if(level >= 10000)
            {
                size = 30;
            }

            begin.text.GetComponent<TextMeshProUGUI>().fontSize = size;
            end.text.GetComponent<TextMeshProUGUI>().fontSize = size;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
