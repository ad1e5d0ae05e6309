using UnityEngine;

namespace Tapjoy
{
    /// <summary>
    /// Shows Tapjoy offer placements.
    /// </summary>
    public class TapjoyMng : MonoBehaviour
    {
        public const string FREE_CREDITS_BTN_PLACEMENT = "free_credits_btn";

        private static TapjoyMng _instance;

        /// <summary>
        /// The last placement that answered it had no content.
        /// </summary>
        public string noContentPlacement;

        public static TapjoyMng Instance
        {
            get { return _instance; }
        }

        private void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Requests the placement's content; a placement without content shows nothing.
        /// </summary>
        public void ShowContent(string placementName)
        {
            TJPlacement placement = TJPlacement.CreatePlacement(placementName);
            placement.OnContentNotAvailable += p =>
            {
                noContentPlacement = p.Name;
                Debug.Log("No Tapjoy content for " + p.Name);
            };
            placement.RequestContent();
        }
    }
}
