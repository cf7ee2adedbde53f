using System.Collections.Generic;
using UnityEngine;

namespace Telretor
{
  /// <summary>
  /// Copies of one prefab. A destroyed node hands its slot back and is reused by the next Create.
  /// </summary>
  public class Pool : MonoBehaviour
  {
    [Header("Pool settings")]
    public Node      prefab;
    /// <summary>
    /// Where the copies go; null means under the pool itself.
    /// </summary>
    public Transform parent;

    protected List<Node> elements = new List<Node>();
    protected List<bool> used     = new List<bool>();

    public Node Create() {
      int index = used.IndexOf(false);
      if(index < 0) {
        Node node = Instantiate(prefab, parent == null ? transform : parent);
        node.pool   = this;
        node.states = new Node.States { pool = true };
        index = Node_Pool.SetPoolIndex(node, elements.Count);
        elements.Add(node);
        used.Add(false);
      }
      used[index] = true;
      return elements[index].Create();
    }

    /// <summary>
    /// Called by Node.Destroy: the slot is free again.
    /// </summary>
    public void Destroy(int index) {
      used[index] = false;
    }

    public List<Node> GetElements() {
      return elements.FindAll(node => used[Node_Pool.GetPoolIndex(node)]);
    }

    public void Clear() {
      foreach(Node node in GetElements()) node.Destroy();
    }

    public void Pause() {
      foreach(Node node in GetElements()) node.Pause();
    }

    public void Resume() {
      foreach(Node node in GetElements()) node.Resume();
    }
  }
}
