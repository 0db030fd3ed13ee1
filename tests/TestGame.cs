using System;
using System.IO;
using Xunit;

/// <summary>What every test starts from: a fresh engine and its own PlayerPrefs file.</summary>
public static class TestGame
{
    public static string newPrefsPath()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
    }

    /// <summary>Boots a new game to the Lobby; returns its PlayerPrefs file.</summary>
    public static string boot()
    {
        string prefs = newPrefsPath();
        Assert.True(GameBoot.bootToLobby(prefs));
        return prefs;
    }
}
