/*
 * Runs one shared one-second timer that calls registered parameterless callbacks every given
 * number of ticks, holding only weak references to their targets. Register adds an entry to a
 * shared list. Each tick copies that list under a lock and calls each entry's Invoke, which counts
 * ticks and calls the method by reflection once the count reaches its frequency. Entries whose
 * target has been collected are dropped on their next due tick or during Unregister. Every access
 * to the list is locked, but callbacks run outside the lock on the timer's thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;

namespace Lantedor.Mobile.Windows.Controls.Timers
{
    public static class GlobalTimer
    {
        static GlobalTimer()
        {
            // Static field initializers run before this body, so Interval already holds one second
            // here; the first tick comes one interval after type initialization.
            _timer = new Timer(OnTimerTick, null, Interval, Interval);
            _registrees = new List<Registree>();
        }

        //
        // Public Methods
        //

        public static void Register(Action callback, int frequency)
        {
            lock (_registrees)
            {
                // There is no duplicate check: registering the same callback twice adds two
                // entries that each count their own ticks.
                _registrees.Add(new Registree(callback, frequency));
            }
        }

        public static void Unregister(Action callback)
        {
            Registree[] registrees;
            lock (_registrees)
            {
                registrees = _registrees.ToArray();
            }

            // Walking a snapshot lets entries be removed without disturbing enumeration; every
            // entry matching the callback is removed, and entries with collected targets are
            // pruned along the way.
            foreach (var registree in registrees)
            {
                if (registree.Equals(callback) || !registree.IsAlive)
                {
                    lock (_registrees)
                    {
                        _registrees.Remove(registree);
                    }
                }
            }
        }

        //
        // Private Methods
        //

        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types", Justification = "we want to catch them all")]
        private static void OnTimerTick(object state)
        {
            Registree[] registrees;
            lock (_registrees)
            {
                registrees = _registrees.ToArray();
            }

            // One failing callback does not stop the others; all failures are collected and
            // reported together after the loop.
            var exceptions = new List<Exception>();
            foreach (var registree in registrees)
            {
                try
                {
                    // Invoke returns false only on a due tick whose target has already been
                    // collected.
                    if (!registree.Invoke())
                    {
                        // remove registree
                        lock (_registrees)
                        {
                            _registrees.Remove(registree);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions thrown by a callback arrive here wrapped by reflection in a
                    // TargetInvocationException.
                    exceptions.Add(e);
                }
            }

            if (exceptions.Count > 0)
            {
                Debug.WriteLine(new AggregateException("Errors occured while invoking GlobalTimer registree", exceptions).ToString());
            }
        }

        //
        // Private Classs
        //

        private sealed class Registree
        {
            public Registree(Action callback, int frequency)
            {
                // Only a weak reference to the target is kept, so registering does not keep the
                // owner alive; for a static method Target is null and no target is needed.
                _weakTarget = new WeakReference(callback.Target);
                _isStatic = callback.Target == null;
                _methodInfo = callback.Method;
                Frequency = frequency;
            }

            public bool IsAlive
            {
                // A static callback has no target to lose, so it never counts as dead.
                get { return _isStatic || _weakTarget.IsAlive; }
            }

            private int Frequency { get; }

            public bool Invoke()
            {
                var alive = true;
                // avoid the modulo operation on each timer interval
                _increment++;
                // With frequency 3 the counter goes 1, 2, 3; on 3 the callback runs and the
                // counter drops back to 0, so it fires on every third one-second tick.
                if (_increment % Frequency == 0)
                {
                    _increment = 0;//  reset counter

                    if (_isStatic)
                    {
                        _methodInfo.Invoke(null, null);
                    }
                    else if (_weakTarget.IsAlive)
                    {
                        // keep a hard reference just until we have called the method
                        var target = _weakTarget.Target;
                        // The target can be collected between the IsAlive check and reading
                        // Target; a null then skips the call but still reports alive, so removal
                        // waits for the next due tick.
                        if (target != null)
                        {
                            _methodInfo.Invoke(target, null);
                        }
                    }
                    else
                    {
                        alive = false;
                    }
                }

                return alive;
            }

            public bool Equals(Action callback)
            {
                var equals = false;
                if (_isStatic)
                {
                    // A static entry matches on method alone; an instance entry needs the same
                    // target reference and method, and a collected target never matches.
                    equals = callback.Target == null && _methodInfo == callback.Method;
                }
                else if (_weakTarget.IsAlive)
                {
                    var target = _weakTarget.Target;
                    if (target != null)
                    {
                        equals = target == callback.Target && _methodInfo == callback.Method;
                    }
                }

                return equals;
            }

            //
            // Private Fields
            //

            private readonly WeakReference _weakTarget;
            private readonly MethodInfo _methodInfo;
            private readonly bool _isStatic;
            private volatile int _increment;
        }

        private static readonly TimeSpan Interval = TimeSpan.FromSeconds(1);
        private static readonly Timer _timer;
        private static readonly List<Registree> _registrees;
    }
}
