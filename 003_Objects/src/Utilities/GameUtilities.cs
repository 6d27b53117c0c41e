using System;
using System.Collections;
using UnityEngine;

namespace Utilities
{
    /// <summary>Calls run later on the shared coroutine runner, counted in frames.</summary>
    public static class GameUtilities
    {
        /// <summary>Runs the callback after that many frames.</summary>
        public static Coroutine Wait(int frames, Action callback) => CoroutineHandler.Start(WaitFrames(frames, callback));

        /// <summary>Runs the callback the number of times, that many frames apart (the first at once), for the owner.</summary>
        public static Coroutine RepeatCallback(object owner, Action callback, int times, int framesApart) =>
            CoroutineHandler.Start(Repeat(callback, times, framesApart));

        private static IEnumerator WaitFrames(int frames, Action callback)
        {
            for (int i = 0; i < frames; i++)
                yield return null;
            callback();
        }

        private static IEnumerator Repeat(Action callback, int times, int framesApart)
        {
            for (int i = 0; i < times; i++)
            {
                if (i > 0)
                    for (int f = 0; f < framesApart; f++)
                        yield return null;
                callback();
            }
        }
    }
}
