/*
 * Application-side text that adds nothing to the Telretor text.
 */
namespace Telretor.Application.Entities
{
    public class Text : Telretor.Entities.Text
    {
    }
}
