/*
 * Keeps a list of change listeners, each wrapped with a run-once flag, and calls them on
 * broadcast. Listeners whose target is gone are dropped instead of called, both by broadcast and
 * by clear.
 */
using System;
using System.Collections.Generic;
using garnotix.units;

namespace com.spring.paohuzi.domain
{
	public class DataBase
	{
		List<Listener> listeners = new List<Listener>();

		public void addListener(Action listener)
		{
			// Duplicates, judged by delegate equality (same method and target), are refused with a
			// warning.
			if(indexOf(listener) != -1)
			{
				LogManager.warn(this.GetType().ToString() + " 重复注册listener");
				return;
			}
			listeners.Add(new Listener(){listener = listener});
		}

		public void addListenerOnce(Action listener)
		{
			if(indexOf(listener) != -1)
			{
				LogManager.warn(this.GetType().ToString() + " 重复注册listener");
				return;
			}
			listeners.Add(new Listener(){listener = listener, runOnce = true});
		}

		public void removeListener(Action listener)
		{
			int i = indexOf(listener);
			if(i != -1)
			{
				listeners.RemoveAt(i);
			}
		}

		public void broadcast()
		{
			// Walks a copy backwards, so a listener that removes itself or another one during the
			// loop shifts nothing; one removed before its turn is skipped.
			Listener[] copy = listeners.ToArray();
			for(int i=copy.Length-1; i>=0; --i)
			{
				Listener l = copy[i];
				if( !listeners.Contains(l) )
				{
					continue;
				}
				if( l.isAction )
				{
					l.listener();
					// Run-once listeners are removed after their single call.
					if(l.runOnce)
					{
						listeners.Remove(l);
					}
				}
				else
				{
					listeners.Remove(l);
				}
			}
		}

		public void clear()
		{
			// Removes only dead listeners; live ones stay.
			for(int i=listeners.Count-1; i>=0; --i)
			{
				if( !listeners[i].isAction )
				{
					listeners.RemoveAt(i);
				}
			}
		}

		int indexOf(Action listener)
		{
			for(int i=0; i<listeners.Count; ++i)
			{
				if(listeners[i].listener.Equals(listener))
				{
					return i;
				}
			}
			return -1;
		}
		private class Listener
		{
			public Action listener;
			public bool runOnce;
			/// <summary>
			/// False when the delegate has no target or its target is a destroyed Unity object
			/// (whose bool conversion is false); true for any other target.
			/// </summary>
			public bool isAction { get { return (listener.Target == null) ? false : (listener.Target is UnityEngine.Object) ? (bool)(UnityEngine.Object)listener.Target : true;} }
		}
	}
}
