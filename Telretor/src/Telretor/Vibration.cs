using UnityEngine;

namespace Telretor
{
  /// <summary>
  /// Device vibration, switched on or off by the player; the state is kept in Storage.
  /// </summary>
  public static class Vibration
  {
    public enum State
    {
      ENABLED,
      DISABLED
    }

    public enum Style
    {
      Heavy,
      PUSH,
      POP
    }

    public static State state = (State) Storage.GetInt("states.vibration");

    public static State ChangeState() {
      state = state == State.ENABLED ? State.DISABLED : State.ENABLED;
      Storage.SetInt("states.vibration", (int) state);
      Storage.Save();
      return state;
    }

    public static void Vibrate(Style style) {
      if(state == State.ENABLED) Debug.Log("Vibration: " + style);
    }

    public static bool Support() {
      return true;
    }
  }
}
