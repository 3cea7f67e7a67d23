/*
 * Keeps a list of IAdsListener objects and forwards the closed, failed-to-load and opened events
 * to each of them, in the order they were added.
 */
using System.Collections.Generic;

namespace ServiceManager
{
    /// <summary>
    /// Passes a network's events on to every listener.
    /// </summary>
    public class IAdsListenerManager
    {
        private readonly List<IAdsListener> listeners = new List<IAdsListener>();

        public void AddListener(IAdsListener listener)
        {
            // Adding the same listener twice has no effect, so it is called once per event.
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public void RemoveListener(IAdsListener listener)
        {
            listeners.Remove(listener);
        }

        public void ClearListener()
        {
            listeners.Clear();
        }

        public void OnClosed(IAdsType type)
        {
            // The loop runs over a copy, so a listener may add or remove listeners inside its
            // callback without breaking it.
            foreach (IAdsListener listener in listeners.ToArray())
            {
                listener.OnClosed(type);
            }
        }

        public void OnAdFailedToLoad(IAdsType type, string message)
        {
            foreach (IAdsListener listener in listeners.ToArray())
            {
                listener.OnAdFailedToLoad(type, message);
            }
        }

        public void OnOpened(IAdsType type)
        {
            foreach (IAdsListener listener in listeners.ToArray())
            {
                listener.OnOpened(type);
            }
        }
    }
}
