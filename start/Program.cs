using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: boots the game on the engine stand-in as Unity would, from the first scene's Bootstrap
/// to the Lobby, and prints the scenes loaded, the engine log and the player's state.
/// </summary>
public static class Program
{
    public static int Main()
    {
        GameBoot.boot();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name + " (" + mode + ")");
        bool reached = GameBoot.runToLobby();
        Console.WriteLine("engine log:");
        foreach (string line in EngineHost.log) Console.WriteLine("  " + line);
        if (!reached)
        {
            Console.WriteLine("the Lobby was not reached");
            return 1;
        }
        Console.WriteLine("player: level " + (GameBean.playerLv + 1) + ", exp " + GameBean.playerExp
            + ", gold " + GameBean.playerGolds + ", gems " + GameBean.playerGems
            + ", props " + string.Join("/", GameBean.playerProp));
        for (int i = 0; i < GameBean.shopBeans.Length; i++)
        {
            ShopBean shop = GameBean.shopBeans[i];
            Console.WriteLine("shop " + i + ": state " + shop.shopState + ", stars " + shop.getLevelAllStar());
        }
        return 0;
    }
}
