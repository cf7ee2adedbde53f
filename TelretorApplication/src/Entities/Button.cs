/*
 * Application-side button that adds nothing to the Telretor button.
 */
namespace Telretor.Application.Entities
{
    public class Button : Telretor.Entities.Button
    {
    }
}
