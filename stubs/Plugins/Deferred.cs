// Shared by the SDK stand-ins in this folder (not an SDK type): an SDK answers a request on a later frame, as the
// real ones do from their native side, never inside the call that made it. Callbacks go through the engine's
// Engine.Later queue, so they run after Update on the next frame and a new Boot drops those still pending.
using System;

namespace StandIns
{
    internal static class Deferred
    {
        /// <summary>Runs the callback on the next frame; a null callback is ignored.</summary>
        internal static void Call(Action callback)
        {
            if (callback != null) UnityEngine.Engine.Later(callback);
        }
    }
}
