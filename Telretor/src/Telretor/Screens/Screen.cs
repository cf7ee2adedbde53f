using System;

namespace Telretor.Screens
{
  /// <summary>
  /// A screen that fades itself in and out unless CustomShow/CustomHide animate it and return true;
  /// those then call OnShow/OnHide themselves. OnShow runs the show action, OnHide the hide action.
  /// </summary>
  public class Screen : Node
  {
    protected Action showAction;
    protected Action hideAction;

    public virtual void Show(Action action = null) {
      showAction = action;
      Create();
      if(!CustomShow()) {
        this.SetFade(0);
        Sequence(this.Fade(0.3, 1), Finish(OnShow));
      }
    }

    public virtual void Hide(Action action = null) {
      hideAction = action;
      if(!CustomHide()) {
        Sequence(this.Fade(0.3, 0), Finish(delegate {
          Destroy(true);
          OnHide();
        }));
      }
    }

    public virtual bool CustomShow() {
      return false;
    }

    public virtual bool CustomHide() {
      return false;
    }

    public virtual void OnShow() {
      Action action = showAction;
      showAction = null;
      if(action != null) action();
    }

    public virtual void OnHide() {
      Action action = hideAction;
      hideAction = null;
      if(action != null) action();
    }
  }
}
