/*
 * A button that shows stateEnable once the time saved under "wheel.time" has been reached, and
 * stateDisable before then, checking again every frame. OnCreate sets the state to NONE first, so
 * the first ChangeState always differs and shows one of the two nodes. ChangeState destroys both
 * nodes and creates only the one for the new state. Update runs the check for the current state,
 * which switches only when the comparison flips.
 */
using UnityEngine;
using DG.Tweening;

using Telretor.Audio;
using Telretor.Entities;
using Telretor.Platform;
using Button = Telretor.Entities.Button;

namespace Telretor.Application.Misc.Buttons
{
    public class Wheel : Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("Wheel references")]
        public Node stateEnable;
        public Node stateDisable;

        protected State state;

        public enum State
        {
            NONE,
            ENABLE,
            DISABLE
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            state = State.NONE;

            // A difference of zero or less means the saved time is now or past, so the wheel
            // starts enabled.
            if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                ChangeState(State.ENABLE);
            }
            else
            {
                ChangeState(State.DISABLE);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected virtual void OnStateEnable()
        {
            stateEnable.Create();
        }

        protected virtual void OnStateDisable()
        {
            stateDisable.Create();
        }

        protected virtual void OnStateChanged()
        {
            stateEnable.Destroy();
            stateDisable.Destroy();
        }

        protected virtual void ChangeState(State state)
        {
            // A call with the current state does nothing, so Update can call this every frame
            // without rebuilding the nodes.
            if (this.state != state)
            {
                this.state = state;

                OnStateChanged();

                switch (this.state)
                {
                    case State.ENABLE:
                        OnStateEnable();

                        break;
                    case State.DISABLE:
                        OnStateDisable();

                        break;
                }
            }
        }

        protected virtual void UpdateEnable()
        {
            if (Storage.GetInt("wheel.time") - Times.Now() > 0)
            {
                ChangeState(State.DISABLE);
            }
        }

        protected virtual void UpdateDisable()
        {
            if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                ChangeState(State.ENABLE);
            }
        }

        protected override void Update()
        {
            base.Update();

            switch (state)
            {
                case State.ENABLE:
                    UpdateEnable();

                    break;
                case State.DISABLE:
                    UpdateDisable();

                    break;
            }
        }
    }
}
