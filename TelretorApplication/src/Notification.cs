/*
 * Show creates the node, places it offset units up and runs a sequence: a 0.6 s elastic drop to
 * (0, 0), a pause of time seconds, a 0.3 s rise back, then Destroy. Both methods stop running
 * tweens first, so Hide cuts a Show short and runs action after Destroy.
 */
using System;
using DG.Tweening;

namespace Telretor.Application
{
    // Slides down from above the screen, stays a moment and slides back up.
    public class Notification : Node
    {
        public double offset = 300;
        public double time = 2;

        public virtual void Show()
        {
            Create();
            StopTweens();
            this.SetPosition(0, offset);
            Sequence(
                this.Move(0.6, 0, 0).SetEase(Ease.OutElastic, 0, 0.6f),
                this.Delay(time),
                this.Move(0.3, 0, offset).SetEase(Ease.InSine),
                this.Finish(() => Destroy()));
        }

        public virtual void Hide(Action action)
        {
            StopTweens();
            Sequence(
                this.Move(0.2, 0, offset).SetEase(Ease.InSine),
                this.Finish(() =>
                {
                    Destroy();
                    action();
                }));
        }
    }
}
