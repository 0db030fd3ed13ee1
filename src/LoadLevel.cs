/*
 * Wraps Unity's SceneManager with static helpers that remember the last requested scene in
 * sceneName. loadSceneLoadingHUD stores the target and an optional extra scene name, then switches
 * to the LoadingHUD scene; the parameterless loadNewScene later loads whatever name is stored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadLevel {
    public enum SceneName
    {
        StartHUD,
        LoadingHUD,
        Logo,
        CG,
        Cover,
        Lobby,
        SelectLevel,
        MapHUD,
        Game,
        GameHUD,
        DebugHUD,
        Pause,
        Win,
        Fail,

        ShopInforHUD,

        Awheel,
    }

    public static string sceneName
    {
        get; protected set;
    }

    public static string addSceneName;

    public static void loadNewScene(string name)
    {
        sceneName = name;
        SceneManager.LoadScene(name);
    }

    public static void loadNewScene()
    {
        // Logs an error instead of loading when no name has been stored yet.
        if (sceneName != null)
        {
            SceneManager.LoadScene(sceneName); 
        }
        else
        {
            Debug.LogError("Err SceneName is Null!");
        }
    }

    public static void loadSceneLoadingHUD(string name, string addName = null)
    {
        Debug.Log("Load Scene Name: " + name);
        sceneName = name;
        addSceneName = addName;
        SceneManager.LoadScene("LoadingHUD");
    }

    public static void loadSceneAdd(string name)
    {
        // Additive loads leave sceneName unchanged.
        SceneManager.LoadScene(name, LoadSceneMode.Additive);
    }

    public static AsyncOperation loadSceneAsync(string name)
    {
        Debug.Log("Load SceneAsync Name: " + name);
        sceneName = name;
        return SceneManager.LoadSceneAsync(name);
    }

    public static void unLoadSceneAsync(string name)
    {
        SceneManager.UnloadSceneAsync(name);  
    }
}
