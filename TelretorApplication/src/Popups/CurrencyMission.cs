namespace Telretor.Application.Popups
{
    // The reward of the completed mission; closing it goes on to the finish screen.
    public class CurrencyMission : CurrencyPromotion
    {
        public virtual void Show()
        {
            Show(controller.controllers.mission.GetCurrentMission().reward);
        }

        public override void OnClose()
        {
            Hide(() => controller.ChangeState(Controller.State.FINISH));
        }
    }
}
