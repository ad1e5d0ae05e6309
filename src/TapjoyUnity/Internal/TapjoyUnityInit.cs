using UnityEngine;
using Tapjoy;
using TapjoyUnity;

namespace TapjoyUnity.Internal {
    public sealed class TapjoyUnityInit : MonoBehaviour {
        void Awake () {
#if UNITY_ANDROID
            ApiBindingAndroid.Install();
#endif
        }
    }
}
