/*
 * Shows a one-time reward badge on a social button, keyed by the storage flag named in index.
 * While that flag is unset, OnCreate drops the background badge in after a delay. The first click
 * sets the flag and animates the badge away. Half a second later it opens the promotion popup with
 * 50 currency and reports that income to the tracker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Telretor.Entities;

using Button = Telretor.Entities.Button;

namespace Telretor.Application.Misc.Buttons
{
    public class Social : Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("Social references")]
        public Node background;

        /// <summary>
        /// Storage key for this button's claimed flag; buttons sharing a key share one reward.
        /// </summary>
        [Header("SocialButton settings")]
        public string index;

        protected override void OnCreate()
        {
            base.OnCreate();

            if (!Storage.GetBool(index))
            { 
                background.Create();
                // The badge starts at y 35 and, after a 1 second delay, moves down by 100 with an
                // elastic ease, ending at y -65.
                background.SetPosition(0, 35);
                background.SetFade(0);
                background.Spawn
                (
                    background.Sequence
                    (
                        background.Delay(1),
                        Fade(background, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                    ),

                    background.Sequence
                    (
                        background.Delay(1),
                        MoveBy(background, 0.6, 0, -100).SetEase(Ease.OutElastic, 0, 0.6f)
                    )
                );
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            background.Destroy();
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            // The flag is set before the animations start, so a second click during the 0.6 exit
            // fails this check and cannot grant the reward twice.
            if (background.states.create && !Storage.GetBool(index))
            { 
                Storage.SetBool(index, true);

                background.Spawn
                (
                    background.Sequence
                    (
                        Fade(background, 0.6, 0).SetEase(Ease.InElastic, 0, 0.6f)
                    ),

                    background.Sequence
                    (
                        MoveBy(background, 0.6, 0, 100).SetEase(Ease.InElastic, 0, 0.6f),
                        background.Finish(() => 
                        {
                            background.Destroy();
                        })
                    )
                );

                // The 0.5 delay lets the badge exit play before the popup appears.
                Sequence
                (
                    Delay(0.5),
                    Finish(() =>
                    {
                        controller.popups.currency.promotion.Show(50);

                        Platform.Tracker.CurrencyIncome.Send(Platform.CurrencyIncomeType.FREE_CURRENCY, 50);
                    })
                );
            }
        }
    }
}
