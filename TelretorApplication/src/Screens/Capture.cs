/*
 * A Screen subtype that adds no members of its own.
 */
namespace Telretor.Application.Screens
{
    public class Capture : Screen
    {
    }
}
