/*
 * Times named steps with one stopwatch per key, kept in a dictionary on a single lazily created
 * instance. Start creates a stopwatch for a new key, while Stop, Reset and Restart act only on
 * keys that exist and ignore any others. Readings come only from stopped timers: Contains and
 * ElapsedTime treat a running timer as absent or zero, and TotalElapsedTime adds up what
 * ElapsedTime returns. ClearAll resets every timer and then removes all keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL.MicroServices
{
    public class TimeRecordingService
    {
        Dictionary<string, Stopwatch> timersStopwatch = new Dictionary<string, Stopwatch>();

        private TimeRecordingService()
        {
        }
        static TimeRecordingService instance;
        public static TimeRecordingService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TimeRecordingService();
                }
                return instance;
            }
        }

        /// <summary>
        /// For a key that already exists, ignoreIfAlreadyStarted true returns at once; false calls
        /// Start again, which resumes a stopped timer and adds to its earlier time rather than
        /// starting from zero.
        /// </summary>
        public void Start(string key, bool ignoreIfAlreadyStarted)
        {
            if (!timersStopwatch.ContainsKey(key))
            {
                timersStopwatch[key] = new Stopwatch();
            }
            else if (ignoreIfAlreadyStarted)
            {
                return;
            }
            timersStopwatch[key].Start();
        }
        public void Stop(string key)
        {
            if (timersStopwatch.ContainsKey(key))
            {
                timersStopwatch[key].Stop();
            }
        }
        public void Reset(string key)
        {
            if (timersStopwatch.ContainsKey(key))
            {
                timersStopwatch[key].Reset();
            }
        }
        public void ResetAll()
        {
            // Reset changes only the stopwatch and not the dictionary, so enumerating Keys here
            // stays valid.
            foreach (string key in timersStopwatch.Keys)
            {
                Reset(key);
            }
        }
        public void Restart(string key)
        {
            if (timersStopwatch.ContainsKey(key))
            {
                timersStopwatch[key].Restart();
            }
        }
        public void RestartAll()
        {
            foreach (string key in timersStopwatch.Keys)
            {
                Restart(key);
            }
        }
        public void ClearAll()
        {
            ResetAll();
            timersStopwatch.Clear();
        }
        /// <summary>
        ///  Clear all only if it is incomplete
        /// </summary>
        public void ClearAll(bool onlyifIncomplete)
        {
            if (onlyifIncomplete)
            {
                // With onlyifIncomplete true, timers are cleared only when at least one is still
                // running; if all are stopped, nothing changes.
                bool onGoingTimer = timersStopwatch.Any(x => x.Value.IsRunning);
                if (onGoingTimer)
                {
                    ClearAll();
                }
            }
            else
            {
                ClearAll();
            }
        }
        public bool Contains(string key)
        {
            if (timersStopwatch.ContainsKey(key))
            {
                if (!timersStopwatch[key].IsRunning)
                {
                    return true;
                }
            }
            return false;
        }
        public TimeSpan ElapsedTime(string key)
        {
            if (timersStopwatch.ContainsKey(key))
            {
                if (!timersStopwatch[key].IsRunning)
                {
                    return timersStopwatch[key].Elapsed;
                }
            }
            return new TimeSpan(0);
        }
        public TimeSpan TotalElapsedTime()
        {
            TimeSpan totalTimeSpan = new TimeSpan();
            foreach (string key in timersStopwatch.Keys)
            {
                // A running timer adds zero, so the total counts stopped timers only: a stopped 2
                // s timer and a running 5 s timer give 2 s.
                totalTimeSpan = totalTimeSpan + ElapsedTime(key);
            }
            return totalTimeSpan;
        }
    }
}
