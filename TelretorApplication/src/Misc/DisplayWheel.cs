using System;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Misc
{
    // The prize wheel: spins, slows down and stops on a random sector, then reports its reward.
    public class DisplayWheel : Node
    {
        public enum Type
        {
            CURRENCY,
            BALL,
            PLATE
        }

        [Header("DisplayWheel references")]
        public Sector[] sectors;

        [Header("DisplayWheel settings")]
        public double time = 4;
        public int turns = 5;

        protected Action<Type, int> action;

        public virtual void OnAction(Action<Type, int> action)
        {
            this.action = action;
            int index = Math.Random(0, sectors.Length - 1);
            double step = 360.0 / sectors.Length;
            double angle = (360 - index * step - this.GetRotationZ() % 360 + 720) % 360;
            Sequence(
                this.RotateBy(time, 0, 0, 360 * turns + angle).SetEase(Ease.OutSine),
                this.Finish(() => this.action(sectors[index].type, sectors[index].amount)));
        }

        // A sector of the wheel, sector i centred at i * 360 / n degrees.
        public class Sector : Node
        {
            public Type type;
            public int amount;
        }
    }
}
