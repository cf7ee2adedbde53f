/*
 * Implements a two-state toggle button. ENABLE tints the button with RGB 234, 164, 0 out of 255,
 * moves the element to x 40 and shows text1. DISABLE tints it grey at 124 out of 255, moves the
 * element to x -45 and shows text2. ChangeState(State, animation) applies a state through
 * OnEnabled or OnDisabled, either tweening over 0.1 or setting the values at once.
 * ChangeState(animation) flips the current state and is what a click uses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Telretor.Entities;
using Text = Telretor.Entities.Text;
using Button = Telretor.Entities.Button;

namespace Telretor.Application.Misc.Buttons
{
    public class Switch : Button
    {
        [Header("Switch references")]
        public Node element;

        public Text text1;
        public Text text2;

        /// <summary>
        /// Assigning this field directly skips the visuals; go through ChangeState so that the
        /// tint, element and texts follow.
        /// </summary>
        public State state;

        public enum State
        {
            NONE,
            ENABLE,
            DISABLE
        }

        protected override void OnCreate() 
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// The animated path stops running tweens first, so a quick second click does not overlap
        /// the previous transition; the label being hidden is destroyed only when its fade-out
        /// finishes.
        /// </summary>
        protected virtual void OnEnabled(bool animation)
        {
            if (animation)
            {
                StopTweens();
                Sequence
                (
                    Tweener_Color.Color(this, 0.1, 234.0/255.0, 164.0/255.0, 0, 1)
                );

                element.StopTweens();
                element.Sequence
                (
                    Move(element, 0.1, 40, 0, 0)
                );


                text1.Create();
                text1.StopTweens();
                text1.SetFade(0);
                text1.Sequence
                (
                    text1.Fade(0.1, 1),
                    text1.Finish(() => 
                    {
                    })
                );

                text2.StopTweens();
                text2.Sequence
                (
                    text2.Fade(0.1, 0),
                    text2.Finish(() => 
                    {
                        text2.Destroy();
                    })
                );
            }
            else
            {
                // Without animation every value is set instantly, including destroying the label
                // that is not shown.
                element.SetPosition(40, 0);

                text1.Create();
                text1.SetFade(1);

                text2.Destroy();              

                SetColor(234.0/255.0, 164.0/255.0, 0, 1);
            }
        }

        protected virtual void OnDisabled(bool animation)
        {
            if (animation)
            {
                StopTweens();
                Sequence
                (
                    Tweener_Color.Color(this, 0.1, 124.0 / 255.0, 124.0 / 255.0, 124.0 / 255.0, 1)
                );

                element.StopTweens();
                element.Sequence
                (
                    Move(element, 0.1, -45, 0, 0)
                );


                text2.Create();
                text2.StopTweens();
                text2.SetFade(0);
                text2.Sequence
                (
                    text2.Fade(0.1, 1),
                    text2.Finish(() => 
                    {
                    })
                );

                text1.StopTweens();
                text1.Sequence
                (
                    text1.Fade(0.1, 0),
                    text1.Finish(() => 
                    {
                        text1.Destroy();
                    })
                );
            }
            else
            {
                element.SetPosition(-45, 0);

                text2.Create();
                text2.SetFade(1);

                text1.Destroy();           

                SetColor(124.0 / 255.0, 124.0 / 255.0, 124.0 / 255.0, 1);
            }
        }

        /// <summary>
        /// The state flips before base.OnPointerClick runs.
        /// </summary>
        protected override void OnPointerClick()
        {
            ChangeState(animation: true);

            base.OnPointerClick();
        }

        /// <summary>
        /// animation defaults to false, so setting an initial state gets no transition; a repeated
        /// state is ignored.
        /// </summary>
        public virtual void ChangeState(State state, bool animation = false)
        {
            if (this.state != state)
            {
                this.state = state;

                switch (this.state)
                {
                    case State.ENABLE:
                        OnEnabled(animation);

                        break;
                    case State.DISABLE:
                        OnDisabled(animation);           

                        break;
                }
            }
        }

        /// <summary>
        /// From NONE nothing happens, so a switch must be given ENABLE or DISABLE before clicks can
        /// toggle it.
        /// </summary>
        public virtual void ChangeState(bool animation)
        {
            switch (state)
            {
                case State.ENABLE:
                    ChangeState(State.DISABLE, animation);

                    break;
                case State.DISABLE:
                    ChangeState(State.ENABLE, animation);

                    break;
            }
        }
    }
}
