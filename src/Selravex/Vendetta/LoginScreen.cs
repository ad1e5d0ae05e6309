namespace Selravex.Vendetta
{
    using UnityEngine;

    // Login screen for the game
    public class LoginScreen : MonoBehaviour 
    {
        // ---------------------------
        // CLASS MEMBERS 
        // ---------------------------
        [Tooltip("Main popup screen")]
        public GameObject mainPopup;


        [Tooltip("Login popup, showned when click on connexion button")]
        public AbstractLoginPopup loginPopup;


        [Tooltip("Sign up popup, showned when click on signup button")]
        public AbstractLoginPopup signupPopup;

        // ---------------------------
        // UNITY CALLBACK 
        // ---------------------------
        private void Start()
        {
            SoundManager.Instance.PlayMusic(SoundManager.BackgroundMusic.HUB);    
        }

        // ---------------------------
        // CLASS METHODS
        // ---------------------------
        /// <summary>
        /// Event when click on main login button, display login popup
        /// </summary>
        public void OnMainLoginButton()
        {
            // Only shows the popup; the main popup stays active under it.
            this.loginPopup.gameObject.SetActive(true);
        }

        /// <summary>
        /// Event when click on main sign up button, display sign up popup
        /// </summary>
        public void OnMainSignUpButton()
        {
            this.signupPopup.gameObject.SetActive(true);
        }

        public void OnFBLogin()
        {
            FBMng.Instance.LoginWithFB();
        }

        public void OnBack()
        {
            // Leaves login without signing in and moves on to loading the hub data.
            UrbanGame.Instance.GoToState(GameState.LOADING_HUB_GAME_DATA);
        }
    } 
} // namespace Selravex.Vendetta
