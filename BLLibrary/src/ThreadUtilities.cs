/*
 * Starts, stops and counts worker threads. AvviaThread waits in 100 ms steps for a previous thread
 * in the same slot to end, then creates and starts a new thread. The SincroThread variant first
 * gives the holder a fresh cancellation source and event, then passes the holder to the thread as
 * its argument. ResettaThread stops a live thread by cancelling and signalling that holder, or by
 * Abort when no holder is given, then interrupts it every half second until it has ended. A static
 * table keeps the names of threads that are still closing.
 */
using System;
using System.Collections;
using System.Threading;

namespace BLLibrary
{
    internal class ThreadUtilities
    {
        #region Public
        /// <summary>
        /// Passed to the worker as its start argument, so the caller can cancel the worker and wake
        /// it while it waits.
        /// </summary>
        public class SincroThread
        {
            public CancellationTokenSource cTokenSource { get; set; }
            public AutoResetEvent AutoResEvent { get; set; }

            public string NameThread { get; set; } = string.Empty;
        }
        /// <summary>
        /// Does nothing unless the thread is alive, and returns only after Join sees the thread
        /// end.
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
                    // Without a holder, the thread is aborted instead of being cancelled.
                    t.Abort();
                }
                // Interrupt also wakes the thread if it is blocked in a wait, a sleep or a join. It
                // goes only to a thread still running half a second after the cancel: a thread that
                // had already reached its end would have it raised as it finishes. It is repeated
                // every half second until the thread ends, as a worker may swallow it and wait again
                // (a polling handler waiting for the tree that this caller's own thread frees).
                while (!t.Join(500))
                {
                    t.Interrupt();
                }
            }
        }
        /// <summary>
        /// Disposes the holder's source and event and sets them to null; AvviaThread creates new
        /// ones on the next start. A worker calls it as it ends, when ResettaThread's interrupt may
        /// still be pending on it: that interrupt has done its work and is dropped here.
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

        public static  void AvviaThread(ref Thread t, SincroThread s, ParameterizedThreadStart function, String name, ThreadPriority pr = ThreadPriority.Normal)
        {
            try
            {
                // Polls every 100 ms until the earlier thread in this slot ends, so it never
                // returns while that thread keeps running.
                while (t != null && t.IsAlive)
                {
                    using (AutoResetEvent ev = new AutoResetEvent(false))
                    {
                        ev.WaitOne(100);
                    }
                }
            
                // A new source and event are made for each start, because a source that has been
                // cancelled stays cancelled.
                s.cTokenSource = new CancellationTokenSource();
                s.AutoResEvent = new AutoResetEvent(false);

                s.NameThread = name;

                t = new Thread(function);
                t.Name = name;
                // Priority is set only when a value other than Normal is requested.
                if (pr != ThreadPriority.Normal)
                {
                    t.Priority = pr;
                }
                // The holder itself is the argument passed to the thread function.
                t.Start(s);

            }
            catch (Exception)
            {
            }
        }  
        public static  void AvviaThread(ref Thread t, ThreadStart function, String name, ThreadPriority pr = ThreadPriority.Normal)
        {
            try
            {
                while (t != null && t.IsAlive)
                {
                    using (AutoResetEvent ev = new AutoResetEvent(false))
                    {
                        ev.WaitOne(100);
                    }
                }

                t = new Thread(function);
                t.Name = name;
                if (pr != ThreadPriority.Normal)
                {
                    t.Priority = pr;
                }
                t.Start();

            }
            catch (Exception)
            {
            }
        }

        public static void ResetQueueThreadOnClose()
        {
            _threadOnClosing.Clear();
        }
        /// <summary>
        /// A name already present is not added again, so the count is the number of distinct names.
        /// </summary>
        public static void AddThreadOnClose(string sName)
        {
            if (!_threadOnClosing.ContainsKey(sName))
            {
                _threadOnClosing.Add(sName, sName);
            }
        }
        /// <summary>
        /// Removing a name that is not present does nothing.
        /// </summary>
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
        #endregion
        #region private
        /// <summary>
        /// Static and shared by every caller; each entry uses the thread name as both key and
        /// value.
        /// </summary>
        private static Hashtable _threadOnClosing = new Hashtable();
        #endregion

    }
}
