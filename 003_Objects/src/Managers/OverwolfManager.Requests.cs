using System;
using System.Threading.Tasks;
using Objects;
using UnityEngine;

namespace Managers
{
    public abstract partial class OverwolfManager
    {
        private static OverwolfManager instance;

        /// <summary>
        /// The overlay reporter in the scene; where the overlay isn't present the reporter that sends
        /// nothing stands in, so callers use the same calls either way.
        /// </summary>
        public static OverwolfManager I
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<OverwolfManager>();
                    if (instance == null)
                        instance = new GameObject(nameof(FakeOverwolfManager)).AddComponent<FakeOverwolfManager>();
                }

                return instance;
            }
        }

        /// <summary>
        /// Awaits a request and wraps its answer; a request that throws is logged and comes back
        /// faulted instead of reaching the caller.
        /// </summary>
        public async Task<RequestResponse<T>> TryCatchRequestAsync<T>(Task<T> request)
        {
            try
            {
                return new RequestResponse<T>(await request);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return new RequestResponse<T> { isFaulted = true };
            }
        }
    }
}
