/*
 * Reads and writes Node.poolIndex, the index Node.Destroy hands back to the pool; SetPoolIndex
 * returns the value it stored.
 */
namespace Telretor
{
  public static class Node_Pool
  {
    public static int SetPoolIndex(this Node node, int index) {
      return node.poolIndex = index;
    }

    public static int GetPoolIndex(this Node node) {
      return node.poolIndex;
    }
  }
}
