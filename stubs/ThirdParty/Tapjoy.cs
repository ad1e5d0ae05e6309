// Stands in for the Tapjoy SDK: the runtime callbacks base and content placements, which never have content here.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public abstract class TapjoyRuntimeCallbacks : MonoBehaviour
    {
        public abstract string GetFyberUserId();
    }
}

namespace Tapjoy
{
    /// <summary>
    /// An offer placement. There is no ad network here: a request answers, on the next frame, that
    /// no content is available.
    /// </summary>
    public sealed class TJPlacement
    {
        public string Name { get; private set; }

        /// <summary>
        /// Raised when a request finds no content to show.
        /// </summary>
        public event Action<TJPlacement> OnContentNotAvailable;

        public static TJPlacement CreatePlacement(string placementName)
        {
            return new TJPlacement { Name = placementName };
        }

        public void RequestContent()
        {
            SdkHost.NextFrame(() =>
            {
                if (OnContentNotAvailable != null)
                {
                    OnContentNotAvailable(this);
                }
            });
        }
    }
}
