using UnityEngine;

namespace Telretor.Application.Screens
{
    public class Capture : Screen
    {
        [Header("Capture references")]
        public Node preview;

        public override void OnShow()
        {
            base.OnShow();
            preview.Create();
        }

        public override void OnHide()
        {
            base.OnHide();
            preview.Destroy();
        }

        public virtual void OnClose()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.FINISH);
            });
        }
    }
}
