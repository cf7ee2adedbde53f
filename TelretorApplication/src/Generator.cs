using System;
using UnityEngine;
using Telretor.Application.Entities;

namespace Telretor.Application
{
    /// <summary>
    /// Lays out the current level's board: its plate component creates plates while the next one
    /// is within distance ahead of the ball. Elements left behind go by themselves (Element.Update).
    /// </summary>
    public class Generator : Entity
    {
        #region Variables

        [Serializable]
        public struct ComponentGroup
        {
            public Generators.Plate plate;
        }

        [Header("Generator references")]
        public new ComponentGroup components;

        [Header("Generator settings")]
        public float distance = 40;

        #endregion
        #region Logic

        /// <summary>
        /// Clears the board and starts the current level again from its first plate.
        /// </summary>
        public virtual void Reset()
        {
            controller.elements.Clear();
            components.plate.Reset();
        }

        protected virtual void UpdatePlates()
        {
            while (components.plate.State())
            {
                components.plate.Create();
            }
        }

        #endregion
        #region Environments

        public virtual void OnMenu() { UpdatePlates(); }

        public virtual void OnPrepare() { UpdatePlates(); }

        public virtual void OnGame() { UpdatePlates(); }

        public virtual void OnFinish() { }

        public virtual void OnRevive() { }

        public virtual void OnStore() { }

        public virtual void OnRent() { }

        public virtual void OnMore() { }

        public virtual void OnWheel() { }

        public virtual void OnCapture() { }

        public virtual void OnPromotion() { }

        #endregion
        #region Update

        public virtual void UpdateMenu() { UpdatePlates(); }

        public virtual void UpdatePrepare() { UpdatePlates(); }

        public virtual void UpdateGame() { UpdatePlates(); }

        public virtual void UpdateFinish() { }

        public virtual void UpdateRevive() { }

        public virtual void UpdateStore() { }

        public virtual void UpdateRent() { }

        public virtual void UpdateMore() { }

        public virtual void UpdateWheel() { }

        public virtual void UpdateCapture() { }

        public virtual void UpdatePromotion() { }

        #endregion
    }
}
