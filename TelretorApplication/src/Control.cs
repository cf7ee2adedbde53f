/*
 * Turns pointer input into the ball's sideways position. Every state's update records whether the
 * pointer is down, so PREPARE and GAME can tell a new press from a held one. The menu, finish,
 * revive and lose hooks clear that flag.
 */
using UnityEngine;
using Telretor.Application.Entities;

namespace Telretor.Application
{
    /// <summary>
    /// The touch area. In PREPARE the first touch starts the game; in GAME dragging sideways moves
    /// the ball, a drag across the screen covering the track's width. Its colour is the elements'.
    /// </summary>
    public class Control : Entity
    {
        #region Variables

        // Whether the pointer was down last frame, where the drag began and the ball's x then.
        private bool hold;
        private float mouseX;
        private float characterX;

        #endregion
        #region Getter

        /// <summary>
        /// Alpha is forced to 1, so the colour read from this node is opaque whatever its own
        /// transparency.
        /// </summary>
        public virtual Color GetColor()
        {
            Color color = Node_Color.GetColor(this);
            color.a = 1;

            return color;
        }

        public virtual float GetSpace()
        {
            // Twice the challenge settings' x spacing; with space.x 2, a full-width drag moves the
            // ball 4 units.
            return 2f * controller.controllers.challenges.settings.space.x;
        }

        #endregion
        #region Environments

        public virtual void OnMenu() { hold = false; }

        public virtual void OnGame() { }

        public virtual void OnFinish() { hold = false; }

        public virtual void OnRevive() { hold = false; }

        public virtual void OnStore() { }

        public virtual void OnRent() { }

        public virtual void OnMore() { }

        public virtual void OnWheel() { }

        public virtual void OnCapture() { }

        public virtual void OnPromotion() { }

        public virtual void OnLose() { hold = false; }

        #endregion
        #region Update

        /// <summary>
        /// Snapshots the pointer x and the ball x at the start of a drag; UpdateGame measures later
        /// movement from these values.
        /// </summary>
        protected virtual void OnPress()
        {
            mouseX = controller.GetMousePosition().x;
            characterX = controller.character.GetPositionX();
        }

        protected virtual void UpdateHold()
        {
            hold = controller.GetMouseState();
        }

        public virtual void UpdatePrepare()
        {
            if (controller.GetMouseState() && !hold)
            {
                OnPress();
                // Play starts through the prepare screen's hide, so the GAME state begins only
                // when the hide action fires.
                controller.screens.prepare.Hide(() => { controller.ChangeState(Controller.State.GAME); });
            }

            UpdateHold();
        }

        public virtual void UpdateGame()
        {
            // Pausing counts as a release, so after resuming the next touch takes a fresh snapshot
            // and the ball does not jump.
            bool pressed = controller.GetMouseState() && !controller.IsPause();

            if (pressed && !hold)
            {
                OnPress();
            }
            else if (pressed)
            {
                // Example: with width 1080 and space 4, a drag from x 200 to x 470 moves the ball
                // 270 / 1080 * 4 = 1 unit from its starting x.
                controller.character.SetPositionX(characterX + (controller.GetMousePosition().x - mouseX) / controller.GetWidth() * GetSpace());
            }

            hold = pressed;
        }

        public virtual void UpdateMenu() { UpdateHold(); }

        public virtual void UpdateFinish() { UpdateHold(); }

        public virtual void UpdateRevive() { UpdateHold(); }

        public virtual void UpdateStore() { UpdateHold(); }

        public virtual void UpdateRent() { UpdateHold(); }

        public virtual void UpdateMore() { UpdateHold(); }

        public virtual void UpdateWheel() { UpdateHold(); }

        public virtual void UpdateCapture() { UpdateHold(); }

        public virtual void UpdatePromotion() { UpdateHold(); }

        #endregion
    }
}
