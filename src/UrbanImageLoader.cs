/// <summary>
/// Where the game's static pictures are served from.
/// </summary>
public class UrbanImageLoader
{
    /// <summary>
    /// The website's address without its trailing slash.
    /// </summary>
    public static string STATICS_HOST = GameConfig.WEBSITE_URL.TrimEnd('/');
}
