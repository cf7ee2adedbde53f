namespace Telretor.Application.Popups
{
    // The gift of the present button.
    public class CurrencyPresent : CurrencyPromotion
    {
        public enum Type
        {
            FIRST,
            SECOND,
            THIRD
        }

        public int[] amounts = { 50, 100, 150 };

        public virtual void Show(Type type)
        {
            Show(amounts[(int)type]);
        }
    }
}
