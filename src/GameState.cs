/// <summary>
/// States UrbanGame can be asked to go to.
/// </summary>
public enum GameState
{
    LOADING_HUB_GAME_DATA
}
