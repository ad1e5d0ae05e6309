/// <summary>
/// The login screen's log-in and sign-up popups.
/// </summary>
public class LoginPopup : AbstractLoginPopup
{
}
