/*
 * Two clock-driven toggles that read DateTime.Now only when IsSignalled is read. Pulser flips
 * every period, while DelayedPulser waits out an initial delay before it starts flipping. The
 * console uses one for its cursor blink and the other for backspace repeat.
 */
using System;

namespace Debugging
{
    public class Pulser
    {
        private bool signalled;
        private DateTime singnalledChanged;
        private TimeSpan frequency;

        public bool IsSignalled
        {
            get
            {
                // Flips at most once per read, however many periods have passed, then moves the
                // reference time forward by whole periods to the last boundary not after now. With
                // a 0.7 s period and 1.6 s gone, it advances 1.4 s, and the next flip comes 0.5 s
                // later.
                TimeSpan sinceLastChanged = DateTime.Now - singnalledChanged;
                if (sinceLastChanged > frequency)
                {
                    while (singnalledChanged + frequency <= DateTime.Now)
                        singnalledChanged += frequency;
                    signalled = !signalled;
                }
                return signalled;
            }
        }

        public Pulser(bool signalled, TimeSpan frequency)
        {
            this.signalled = signalled;
            this.frequency = frequency;
            singnalledChanged = DateTime.Now;
        }

        /// <summary>
        /// Restarts the period from now with the given state.
        /// </summary>
        public void Reset(bool signalled)
        {
            this.signalled = signalled;
            singnalledChanged = DateTime.Now;
        }
        public void Reset()
        {
            singnalledChanged = DateTime.Now;
        }
    }

    public class DelayedPulser
    {
        private bool signalled;
        private DateTime singnalledChanged;
        private TimeSpan frequency;
        private TimeSpan delay;
        private bool started;

        public bool IsSignalled
        {
            get
            {
                // Once the time since the last reset or flip exceeds delay, started stays true
                // until a reset clears it; from then on the pulser flips like Pulser.
                TimeSpan sinceLastChanged = DateTime.Now - singnalledChanged;
                if (sinceLastChanged > delay)
                    started = true;

                if (started && sinceLastChanged > frequency)
                {
                    while (singnalledChanged + frequency <= DateTime.Now)
                        singnalledChanged += frequency;
                    signalled = !signalled;
                }
                return signalled;
            }
        }

        public DelayedPulser(bool signalled, TimeSpan frequency, TimeSpan delay)
        {
            this.signalled = signalled;
            this.frequency = frequency;
            this.delay = delay;
            this.started = false;
            singnalledChanged = DateTime.Now;
        }

        /// <summary>
        /// With resetDelay false, the next flip comes after one period rather than after the delay.
        /// </summary>
        public void Reset(bool signalled, bool resetDelay)
        {
            this.signalled = signalled;
            singnalledChanged = DateTime.Now;
            if (resetDelay) started = false;
        }
        public void Reset()
        {
            this.started = false;
            singnalledChanged = DateTime.Now;
        }
    }
}
