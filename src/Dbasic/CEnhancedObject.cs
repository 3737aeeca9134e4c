using System;
using System.Collections;
using System.Reflection;

namespace Dbasic
{
	/// <summary>
	/// Joins to the program the objects it makes at run time (the GameWindow, sprites, sounds): it
	/// keeps their names and hooks their events to the program's subs.
	/// </summary>
	public class CEnhancedObject
	{
		private b4p b4p;
		/// <summary>
		/// Object to name.
		/// </summary>
		public Hashtable htShemotAzamim = new Hashtable();

		public CEnhancedObject(b4p b4p)
		{
			this.b4p = b4p;
		}

		/// <summary>
		/// The control that a module calls name, registered as "__" + module + "_" + name in lower
		/// case; null when there is none.
		/// </summary>
		public object GetControlStringOrRef(string module, string name)
		{
			return b4p.htControls[("__" + module + "_" + name).ToLower()];
		}

		/// <summary>
		/// Hooks each public event of obj to the sub named name + "_" + the event's name, where the
		/// program has one.
		/// </summary>
		public void AddEventsForUnknownControls(object obj, string name)
		{
			foreach (EventInfo ei in obj.GetType().GetEvents())
				AddRunTimeEvent(obj, name, ei.Name, name + "_" + ei.Name);
		}

		/// <summary>
		/// Hooks one event of obj to one sub, both named in any case; when either is unknown nothing
		/// is hooked.
		/// </summary>
		public void AddRunTimeEvent(object obj, string name, string eventName, string subName)
		{
			EventInfo ei = obj.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			b4p.del0 sub = b4p.htSubs[subName.ToLower()] as b4p.del0;
			if (ei == null || sub == null)
				return;
			EventSub eventSub = new EventSub(b4p, name, sub);
			ei.AddEventHandler(obj, Delegate.CreateDelegate(ei.EventHandlerType, eventSub, typeof(EventSub).GetMethod("Raise")));
		}

		/// <summary>
		/// Calls a sub for an event, with the program's sender set to the name of the object that
		/// raised it. Raise takes the arguments of any event handler whose arguments are EventArgs.
		/// </summary>
		private class EventSub
		{
			private b4p b4p;
			private string name;
			private b4p.del0 sub;

			public EventSub(b4p b4p, string name, b4p.del0 sub)
			{
				this.b4p = b4p;
				this.name = name;
				this.sub = sub;
			}

			public void Raise(object sender, EventArgs e)
			{
				b4p.sender = name;
				sub();
			}
		}
	}
}
