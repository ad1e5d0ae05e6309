/*
 * Answers the Tapjoy runtime's Fyber user ID request with an empty string.
 */
using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId ()
        {
            return string.Empty;
        }
    }
}
