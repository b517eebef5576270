/*
 * Keeps a process-wide table of observers keyed by any object and calls them when that key is
 * notified. Two kinds of observer live in separate maps: Action observers, reached by
 * NotifyObservers with only a key, and EventCallback observers, which receive the object[] data.
 * Each kind has a persistent map and a one-shot map whose entry is dropped after its first
 * notification. Registering combines delegates into one multicast per key, and removing strips
 * them again, deleting the key once no delegate is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Torteria
{
    public class Event : Singleton<Event>
    {
        // void 用
        private Dictionary<object, Action> VoidEventMap = new Dictionary<object, Action>();
        /// <summary>
        /// One-shot observers for the same keys; NotifyObservers clears a key here after calling it
        /// once.
        /// </summary>
        private Dictionary<object, Action> VoidEventMapOnce = new Dictionary<object, Action>();

        // 引数がobject[]による汎用delegate
        public delegate void EventCallback(params object[] data);

        // object 用
        private Dictionary<object, EventCallback> MultyObjEventMap = new Dictionary<object, EventCallback>();
        /// <summary>
        /// Persistent and one-shot maps for EventCallback observers, kept apart from the Action
        /// maps, so an observer of one kind never hears notifications sent to the other.
        /// </summary>
        private Dictionary<object, EventCallback> MultyObjEventMapOnce = new Dictionary<object, EventCallback>();


        /// <summary>
        /// 通知を送る
        /// </summary>
        /// <param name="event_"></param>
        public void NotifyObservers(object event_)
        {
            // VoidEvent
            if (VoidEventMap.ContainsKey(event_))
            {
                // Persistent observers run before one-shot ones, and the combined delegate calls
                // them in registration order.
                VoidEventMap[event_]();
            }

            // VoidEventOnce
            if (VoidEventMapOnce.ContainsKey(event_))
            {
                Action once = VoidEventMapOnce[event_];
                // Removal comes before the call, so a one-shot observer added for this key while
                // it runs is kept for the next notification.
                VoidEventMapOnce.Remove(event_);
                once();
            }
        }

        /// <summary>
        /// 通知を受け取る処理を登録
        /// </summary>
        ///<param name="event_"></param>
        ///<param name="observer"></param>
        public void RegisterObserver(object event_, Action observer, bool onceFlag = false)
        {
            if (onceFlag)
            {
                // The first observer for a key is stored directly and later ones are combined, so
                // registering the same delegate twice makes it run twice per notification.
                if (!VoidEventMapOnce.ContainsKey(event_))
                {
                    VoidEventMapOnce.Add(event_, observer);
                }
                else
                {
                    VoidEventMapOnce[event_] = (Action)Delegate.Combine(VoidEventMapOnce[event_], observer);
                }
            }
            else
            {
                if (!VoidEventMap.ContainsKey(event_))
                {
                    VoidEventMap.Add(event_, observer);
                }
                else
                {
                    VoidEventMap[event_] = (Action)Delegate.Combine(VoidEventMap[event_], observer);
                }
            }
        }

        /// <summary>
        /// 通知を受け取る処理を解除
        /// </summary>
        ///<param name="event_"></param>
        ///<param name="observer"></param>
        public void RemoveObserver(object event_, Action observer)
        {
            if (VoidEventMap.ContainsKey(event_))
            {
                // Delegate.Remove takes out only the last matching entry, so a delegate registered
                // twice needs two removals.
                VoidEventMap[event_] = (Action)Delegate.Remove(VoidEventMap[event_], observer);

                {
                    if (VoidEventMap[event_] == null)
                    {
                        // An emptied invocation list becomes null; dropping the key keeps
                        // ContainsKey meaning there is something to call.
                        VoidEventMap.Remove(event_);
                    }
                }
            }

            // The same observer is also taken out of the one-shot map, so one call cancels both
            // kinds of registration.
            if (VoidEventMapOnce.ContainsKey(event_))
            {
                VoidEventMapOnce[event_] = (Action)Delegate.Remove(VoidEventMapOnce[event_], observer);

                {
                    if (VoidEventMapOnce[event_] == null)
                    {
                        VoidEventMapOnce.Remove(event_);
                    }
                }
            }
        }

        /// <summary>
        /// 通知を送る
        /// </summary>
        /// <param name="event_"></param>
        public void NotifyObservers(object event_, params object[] data)
        {
            // A call with only a key binds to the Action overload, because C# prefers the
            // non-params form; this one runs when at least one data argument or an explicit array
            // is passed, and hands that array to the observers.
            if (MultyObjEventMap.ContainsKey(event_))
            {
                MultyObjEventMap[event_](data);
            }

            // MultyEvent
            if (MultyObjEventMapOnce.ContainsKey(event_))
            {
                EventCallback once = MultyObjEventMapOnce[event_];
                MultyObjEventMapOnce.Remove(event_);
                once(data);
            }
        }

        /// <summary>
        /// 通知を受け取る処理を登録
        /// </summary>
        ///<param name="event_"></param>
        ///<param name="observer"></param>
        public void RegisterObserver(object event_, EventCallback observer, bool onceFlag = false)
        {
            // Same add-or-combine logic as the Action overload, applied to the EventCallback maps.
            if (onceFlag)
            {
                if (!MultyObjEventMapOnce.ContainsKey(event_))
                {
                    MultyObjEventMapOnce.Add(event_, observer);
                }
                else
                {
                    MultyObjEventMapOnce[event_] = (EventCallback)Delegate.Combine(MultyObjEventMapOnce[event_], observer);
                }
            }
            else
            {
                if (!MultyObjEventMap.ContainsKey(event_))
                {
                    MultyObjEventMap.Add(event_, observer);
                }
                else
                {
                    MultyObjEventMap[event_] = (EventCallback)Delegate.Combine(MultyObjEventMap[event_], observer);
                }
            }

        }

        /// <summary>
        /// 通知を受け取る処理を解除
        /// </summary>
        ///<param name="event_"></param>
        ///<param name="observer"></param>
        public void RemoveObserver(object event_, EventCallback observer)
        {
            if (MultyObjEventMap.ContainsKey(event_))
            {
                MultyObjEventMap[event_] = (EventCallback)Delegate.Remove(MultyObjEventMap[event_], observer);

                {
                    if (MultyObjEventMap[event_] == null)
                    {
                        MultyObjEventMap.Remove(event_);
                    }
                }
            }

            if (MultyObjEventMapOnce.ContainsKey(event_))
            {
                MultyObjEventMapOnce[event_] = (EventCallback)Delegate.Remove(MultyObjEventMapOnce[event_], observer);

                {
                    if (MultyObjEventMapOnce[event_] == null)
                    {
                        MultyObjEventMapOnce.Remove(event_);
                    }
                }
            }
        }
    }
}
