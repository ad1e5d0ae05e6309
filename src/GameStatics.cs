/// <summary>
/// Integer game state codes from -1 to 7; the values are unique but do not follow declaration
/// order, for example LOGIN is 5.
/// </summary>
public class GameStatics
{
	public const int	GAME_STATE_PREHISTORIC 		= -1;
	public const int	GAMESTATE_INIT 				= 0;
	public const int	GAMESTATE_LOGIN 				= 5;
	public const int	GAMESTATE_GAME_MENU 			= 1;
	public const int	GAMESTATE_BATTLE 			= 2;
	public const int 	GAMESTATE_DISCONNECTED		= 3;
	public const int 	GAMESTATE_RELAUNCH_BATTLE	= 4;
	public const int 	GAMESTATE_ARCADE_MENU 		= 6;
	public const int 	GAMESTATE_TUTO 		 	 	= 7;
}
