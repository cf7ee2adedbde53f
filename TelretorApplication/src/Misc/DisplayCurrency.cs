/*
 * Currency display whose OnClick opens the shop popup, except while the controller is in its GAME
 * state, where clicks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Telretor.Entities;
using Text = Telretor.Entities.Text;
using Button = Telretor.Entities.Button;
using Entity = Telretor.Application.Entities.Entity;

namespace Telretor.Application.Misc
{
    public class DisplayCurrency : Entity
    {
        [Header("DisplayCurrency references")]
        public Node icon;
        public Text text;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void OnClick()
        {
            if (controller.state != Controller.State.GAME)
            {
                controller.popups.shop.Show();
            }
        }
    }
}
