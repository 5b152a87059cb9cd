/*
 * Opens and closes the loading screen in step with TreeLevelLoader's load begin and done events.
 * It subscribes in Start and unsubscribes in OnDestroy. Unlike Game, it starts no load of its own
 * and closes the screen as soon as loading is done.
 */
using Torvoto.Validations;
using UnityEngine;

public class GameLoader : MonoBehaviour
{
	public LoadingScreen LoadingScreen;

	public int MainMenuBuildIndex = 1;

    void OnValidate() {
        Check.IsTrue(LoadingScreen, this, "LoadingScreen");
    }

    void Start()
    {
        TreeLevelLoader.Ins.OnLoadBegin += TreeLevelLoader_Ins_OnLoadBegin;
        TreeLevelLoader.Ins.OnLoadDone += TreeLevelLoader_Ins_OnLoadDone;
    }

    void TreeLevelLoader_Ins_OnLoadDone()
    {
        LoadingScreen.Close();
    }

    void TreeLevelLoader_Ins_OnLoadBegin()
    {
        LoadingScreen.Open();
    }
    
    void OnDestroy() {
        TreeLevelLoader.Ins.OnLoadBegin -= TreeLevelLoader_Ins_OnLoadBegin;
        TreeLevelLoader.Ins.OnLoadDone -= TreeLevelLoader_Ins_OnLoadDone;
    }
}
