/*
 * Keeps one combined delegate per notification type. AddListener and RemoveListener add a listener
 * to that delegate or take it out, and Send invokes every listener registered for exactly
 * typeof(T). Because the lookup uses that exact type, listeners of a base type don't hear
 * subclasses.
 */
using System;
using System.Collections.Generic;
namespace DallaVo.NotificationManagement
{
	/// <summary>
	/// Hands each notification sent to the listeners of its type.
	/// </summary>
	public static class NotificationManager
	{
		static readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

		public static void AddListener<T>(Action<T> listener) where T : BaseNotification
		{
			Delegate current;
			listeners.TryGetValue(typeof(T), out current);
			listeners[typeof(T)] = Delegate.Combine(current, listener);
		}

		public static void RemoveListener<T>(Action<T> listener) where T : BaseNotification
		{
			Delegate current;
			if (listeners.TryGetValue(typeof(T), out current))
			{
				// Removing the last listener leaves a null entry, which Send skips.
				listeners[typeof(T)] = Delegate.Remove(current, listener);
			}
		}

		public static void Send<T>(T notification) where T : BaseNotification
		{
			Delegate current;
			if (listeners.TryGetValue(typeof(T), out current) && current != null)
			{
				((Action<T>)current)(notification);
			}
		}
	}
}
