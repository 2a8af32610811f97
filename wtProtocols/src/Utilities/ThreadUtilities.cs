/*
 * Starts named worker threads, stops them, and counts names registered as closing. A thread
 * started with a SincroThread gets that object as its start argument, holding a new
 * CancellationTokenSource and AutoResetEvent. ResettaThread signals both so the worker can exit
 * and waits for it to end, and ResettaSincroThread then disposes both. Starting always waits until
 * any earlier thread held in the same reference has ended. A static name table, shared by all
 * callers, tracks threads registered for closing.
 */
using System;
using System.Threading;
using System.Collections;

namespace wtProtocols.Utilities
{
    class ThreadUtilities
    {

        /// <summary>
        /// Used as a set of names: key and value are the same string, so Count is the number of
        /// distinct names.
        /// </summary>
        static Hashtable _threadOnClosing = new Hashtable();

        public class SincroThread
        {
            public CancellationTokenSource cTokenSource { get; set; }
            public AutoResetEvent AutoResEvent { get; set; }
            public string NameThread { get; set; } = string.Empty;
        }

        /// <summary>
        /// With a SincroThread the token is cancelled and the event set so the worker can leave on
        /// its own; without one the thread is aborted. Interrupt then wakes a thread still blocked in
        /// Sleep, Wait or Join half a second later (one that had already reached its end would have
        /// it raised as it finishes), and Join blocks the caller until the thread ends. Does nothing
        /// when the thread is null or has already ended.
        /// </summary>
        public static void ResettaThread(Thread t, SincroThread cts)
        {
            if (t != null && t.IsAlive)
            {
                if (cts != null)
                {
                    if (cts.cTokenSource != null)
                    {
                        cts.cTokenSource.Cancel();
                    }

                    // The thread may dispose and null its event as soon as it sees the cancel.
                    AutoResetEvent ev = cts.AutoResEvent;
                    if (ev != null)
                    {
                        try { ev.Set(); } catch (ObjectDisposedException) { }
                    }
                }
                else
                {
                    t.Abort();
                }
                if (!t.Join(500))
                {
                    t.Interrupt();
                }
                t.Join();
            }
        }

        /// <summary>
        /// Call once the thread has stopped; both members are disposed and set to null so the next
        /// AvviaThread creates new ones. A worker calls it as it ends, when ResettaThread's
        /// interrupt may still be pending on it: that interrupt has done its work and is dropped
        /// here.
        /// </summary>
        public static void ResettaSincroThread(SincroThread cts)
        {
            if (cts != null)
            {
                try
                {
                    if (cts.cTokenSource != null)
                    {
                        cts.cTokenSource.Dispose();
                        cts.cTokenSource = null;
                    }

                    if (cts.AutoResEvent != null)
                    {
                        cts.AutoResEvent.Dispose();
                        cts.AutoResEvent = null;
                    }                     
                }
                catch (ThreadInterruptedException) { }
            }
        }

        public static void AvviaThread(ref Thread t, SincroThread s, ParameterizedThreadStart function, string name, ThreadPriority pr = ThreadPriority.Normal)
        {
            // Polls every 100 ms until the thread already in t has ended, so only one thread
            // runs per reference; the call blocks for as long as that thread runs.
            while ((t != null) && t.IsAlive)
            {
                Thread.Sleep(100);
            }

            s.cTokenSource = new CancellationTokenSource();
            s.AutoResEvent = new AutoResetEvent(false);
            s.NameThread = name;

            t = new Thread(function);
            t.Name = name;
            if (pr != ThreadPriority.Normal)
            {
                t.Priority = pr;
            }
            // The worker gets s as its argument and reads the token and the event from it.
            t.Start(s);
        }

        public static void AvviaThread(ref Thread t, ThreadStart function, string name, ThreadPriority pr = ThreadPriority.Normal)
        {
            while ((t != null) && t.IsAlive)
            {
                Thread.Sleep(100);
            }

            t = new Thread(function);
            t.Name = name;
            if (pr != ThreadPriority.Normal)
            {
                t.Priority = pr;
            }
            t.Start();
        }

        public static void ResetQueueThreadOnClose()
        {
            _threadOnClosing.Clear();
        }

        /// <summary>
        /// A name already present is ignored, so adding it twice still counts once.
        /// </summary>
        public static void AddThreadOnClose(string sName)
        {
            if (!_threadOnClosing.ContainsKey(sName))
            {
                _threadOnClosing.Add(sName, sName);
            }
        }
        
        public static void RemoveFromThreadOnClose(string sName)
        {
            if (_threadOnClosing.ContainsKey(sName))
            {
                _threadOnClosing.Remove(sName);
            }
        }

        public static int GetThreadOnClose()
        {
            return _threadOnClosing.Count;
        }
    }
}
