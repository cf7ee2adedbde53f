/*
 * Shows a popup that previews a platform skin texture and mesh for the current plate environment,
 * with its title and description set by an UnlockType. Show stores the close callback and the
 * unlock type, then calls base.Show. CustomShow works out the skin and platform index from the
 * environment and counter values, builds the texture path, swaps the element's mesh and picks the
 * texts. CustomHide plays exit tweens and, after 0.25 s, destroys the popup and calls OnHide,
 * which destroys the close button.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Popups
{
    using Misc;
    using Entities;
    using Audio;

    public class UnlockSkin : Popup
    {
        public enum UnlockType
        {
            NONE, UNLOCKED, NEXTSKIN
        }

        [Header("UnlockSkin references")]
        public Buttons buttons;
        public Texts texts;

        [Header("UnlockSkin references")]
        public Node background;
        public Node decoration;
        public Node element;

        [Header("UnlockSkin audio references")]
        public Audio audio;

        /// <summary>
        /// Show overwrites this on every call, since its parameter defaults to NONE, and CustomShow
        /// reads it both to pick the platform index and to pick the texts.
        /// </summary>
        private UnlockType unlockType = UnlockType.NONE;

        [Serializable]
        public struct Buttons
        {
            public Button close;
        }

        [Serializable]
        public struct Texts
        {
            public Text title;
            public Text desc;
        }

        [Serializable]
        public struct Audio
        {
            public AudioSource action;
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
            buttons.close.Destroy();
        }

        public virtual void Show(Action action, UnlockType unlockType = UnlockType.NONE)
        {
            hideAction = action;
            this.unlockType = unlockType;
            base.Show(null);
            Sound.Play(audio.action);
        }

        public override bool CustomShow()
        {
            Create();
            OnShow();

            // The skin index is environment.index.plate minus 2002, passed to Math.Range along
            // with bounds of 0 and the last index of settings.skins. For example, plate 2004 gives
            // 2.
            int skinIndex = Math.Range(0, controller.environment.index.plate - 2002, controller.environment.settings.skins.Length - 1);
            // The platform index wraps plateUnlockIndex by the skin's plate count. For example,
            // index 7 with 5 plates gives 2, and NEXTSKIN uses 8, which gives 3. A plate count of
            // 0 would throw DivideByZeroException.
            int platformIndex = controller.counter.values.plateUnlockIndex % controller.environment.GetSkin(skinIndex).plates;
            if(unlockType == UnlockType.NEXTSKIN)
            {
                platformIndex = (controller.counter.values.plateUnlockIndex + 1) % controller.environment.GetSkin(skinIndex).plates;
            }
            // For example, plate 2004 with platformIndex 3 gives "Platform/2004/3".
            string url = "Platform/" + controller.environment.index.plate + "/" + platformIndex;

            element.Create();
            element.SetTexture(url);
            element.SetScale(0);
            element.SetRotation(-45, -60, 0);
            element.SetColor(Color.white);
            // The element's mesh is replaced with the chosen skin's sharedMesh so that the preview
            // takes that skin's shape.
            element.GetComponent<MeshFilter>().mesh = controller.environment.GetSkin(skinIndex).meshFilter.sharedMesh;
            element.Spawn(element.Sequence(element.Delay(0.2), element.Scale(0.6, 150, 200, 150).SetEase(Ease.OutElastic, 0, 0.6f)), element.Sequence(element.Sequence(element.Rotate(3, -45, 60, 0), element.Rotate(3, -45, -60, 0), element.Loops(LoopType.Restart))));

            texts.title.Create();
            texts.title.SetFade(0);
            texts.title.SetPosition(0, -300);
            texts.title.Spawn(texts.title.Sequence(texts.title.MoveBy(0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)), texts.title.Sequence(texts.title.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f)));

            texts.desc.Create();
            texts.desc.SetFade(0);
            texts.desc.Sequence(texts.desc.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f));

            // This is the number of stages still to play. For example, a StageMax of 10 with a
            // stageCounter of 7 gives "3 stages left".
            int left = controller.counter.StageMax - controller.counter.values.stageCounter;
            switch(unlockType)
            {
                case UnlockType.NEXTSKIN:
                    texts.title.SetText("NEW SKIN");
                    texts.desc.SetText(left + " stages left to unlock this Skin");
                    break;
                case UnlockType.UNLOCKED:
                    texts.title.SetText("NEXT SKIN");
                    texts.desc.SetText(left + " stages left to use this Skin");
                    break;
                default:
                    texts.title.SetText("UNLOCK SKIN");
                    // This counts unlocked plates against GetCurrentSkin rather than the skinIndex
                    // computed above.
                    texts.desc.SetText((controller.counter.GetUnlockPlateCount()) + "/" + controller.environment.GetCurrentSkin().plates + " Skins " + controller.environment.GetSkinName() + " Unlocked");
                    break;
            }

            // The background is not recreated or reset here; it only fades to 0.8 over what
            // appears to be 0.25 s.
            background.Sequence(background.Fade(0.25, 0.8));

            decoration.Create();
            decoration.SetFade(0);
            decoration.SetScale(0);
            decoration.SetRotation(0);
            decoration.Spawn(decoration.Sequence(decoration.Delay(0.3), decoration.Fade(0.6, 0.4).SetEase(Ease.OutElastic, 0, 0.6f)), decoration.Sequence(decoration.Delay(0.3), decoration.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), decoration.Sequence(decoration.RotateBy(1, 0, 0, 10), decoration.Loops(LoopType.Incremental)));

            buttons.close.Create();
            buttons.close.SetFade(0);
            buttons.close.SetScale(1);
            buttons.close.SetPosition(0, 300);
            buttons.close.SetInteractions(true);
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(1), buttons.close.Fade(0.6).SetEase(Ease.OutElastic, 0, 0.6f)), buttons.close.Sequence(buttons.close.Delay(1), buttons.close.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)));

            return true;
        }

        /// <summary>
        /// This mirrors the entrance: tweens are stopped, the texts and element fade out and drop
        /// away, and the background fades last, after a 0.3 s delay.
        /// </summary>
        public override bool CustomHide()
        {
            background.Sequence(background.Delay(0.3), background.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            decoration.StopTweens(false);
            decoration.Sequence(decoration.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            texts.desc.StopTweens(false);
            texts.desc.Sequence(texts.desc.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));
            texts.title.StopTweens(false);
            texts.title.Spawn(texts.title.Sequence(texts.title.MoveBy(0.2, 0, 800).SetEase(Ease.InElastic, 0, 0.6f)), texts.title.Sequence(texts.title.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));

            element.StopTweens(false);
            element.Spawn(element.Sequence(element.Delay(0.2), element.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)), element.Sequence(element.Delay(0.2), element.Scale(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));
            
            // The close button is disabled before it animates out, so a second tap during the exit
            // does nothing.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens(false);
            buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(0), buttons.close.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)), buttons.close.Sequence(buttons.close.Delay(0), buttons.close.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)));
            // After 0.25 s the popup is destroyed, and OnHide then removes the close button.
            this.Sequence(this.Delay(0.25), this.Finish(() =>
            {
                this.Destroy();
                OnHide();
            }));

            return true;
        }

        public virtual void OnClose()
        {
            // Hands Hide the callback that Show stored.
            Hide(hideAction);
        }
    }
}
