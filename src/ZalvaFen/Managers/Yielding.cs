/*
 * Caches coroutine yield instructions so that repeated waits reuse one object: a shared
 * end-of-frame wait, a shared fixed-update wait, and one WaitForSeconds per distinct duration,
 * created on first request.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaFen.Managers
{
    public static class Yielding
    {
        public static WaitForEndOfFrame EndOfFrame { get; } = new WaitForEndOfFrame();

        public static WaitForFixedUpdate FixedUpdate { get; } = new WaitForFixedUpdate();
        /// <summary>
        /// Keys compare exactly, so 0.3f and 0.30001f get separate entries; 100 is only the
        /// starting capacity.
        /// </summary>
        private static readonly Dictionary<float, WaitForSeconds> TimeInterval = new Dictionary<float, WaitForSeconds>(100);
        public static WaitForSeconds Get(float seconds)
        {
            if (!TimeInterval.ContainsKey(seconds))
            {
                TimeInterval.Add(seconds, new WaitForSeconds(seconds));
            }

            return TimeInterval[seconds];
        }
    }
}
