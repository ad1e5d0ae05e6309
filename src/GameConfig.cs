/*
 * Static, assignable base addresses for the game's API and website.
 */
using UnityEngine;

public class GameConfig {

    public static string API_URL = "http://api.game-server.example/api/";
    public static string WEBSITE_URL = "http://api.game-server.example/";

}
