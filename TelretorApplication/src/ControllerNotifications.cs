/*
 * Shows one notification at a time: Show hides the current one first, and only in that hide
 * callback picks and shows the new one.
 */
using System;
using Telretor.Application.Entities;
using Telretor.Application.Popups;
using UnityEngine;

namespace Telretor.Application
{
    public class ControllerNotifications : Entity
    {
		[Header("Notifications Controller references")]
	    public Notification score;
	    public Notification color;
	    public Notification mission;
	    public Notification endless;

		protected Notification current;

	    public enum Type
	    {
		    NONE,
		    SCORE,
		    COLOR,
		    MISSION,
		    ENDLESS
	    }

	    public virtual void Show(Type type)
	    {
		    Hide(() =>
		    {
			    // NONE leaves current unchanged, so the previous notification shows again, or a
			    // NullReferenceException is thrown if none has been shown yet.
			    switch (type)
			    {
				    case Type.SCORE:
					    current = score;
					    break;
				    case Type.COLOR:
					    current = color;
					    break;
				    case Type.ENDLESS:
					    current = endless;
					    break;
				    case Type.MISSION:
					    current = mission;
					    break;
			    }
			    
			    current.Show();
		    });
	    }

	    public virtual void Hide(Action action)
	    {
		    // action runs at once when nothing is current or states.create is false; otherwise it
		    // waits for the hide to finish.
		    if (current != null && current.states.create)
		    {
			    current.Hide(() =>
			    {
				    action.Invoke();
			    });
		    }
			else
		    {
				action.Invoke();
		    }
	    } 
    }
}
