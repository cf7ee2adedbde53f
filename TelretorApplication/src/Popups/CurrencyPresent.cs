/*
 * Show(Type) picks the amount by the enum's position, so FIRST pays amounts[0], which is 50 unless
 * the inspector sets it.
 */
namespace Telretor.Application.Popups
{
    // The gift of the present button.
    public class CurrencyPresent : CurrencyPromotion
    {
        public enum Type
        {
            FIRST
        }

        public int[] amounts = { 50 };

        public virtual void Show(Type type)
        {
            Show(amounts[(int)type]);
        }
    }
}
