/*
 * Uses the Image fillAmount as a progress value; without an Image, GetProgress returns 0 and
 * SetProgress does nothing.
 */
namespace Telretor
{
  public static class Node_Progress
  {
    public static float GetProgress(this Node node) {
      if(node.GetComponents().imageRenderer) return node.GetComponents().imageRenderer.fillAmount;
      return 0.0f;
    }

    public static void SetProgress(this Node node, double value) {
      if(node.GetComponents().imageRenderer) node.GetComponents().imageRenderer.fillAmount = (float) value;
    }
  }
}
