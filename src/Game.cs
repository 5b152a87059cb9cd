/*
 * Scene-wide singleton that starts the first scene load and shows the loading screen around the
 * loads that TreeLevelLoader reports. Start subscribes to the loader's begin and done events
 * before it calls Load, so the events of that first load are caught. OnDestroy removes the same
 * two handlers. Other scripts reach the shared playlist controller through Ins.
 */
using DarkTonic.MasterAudio;
using Torvoto.Validations;
using UnityEngine;

public class Game : MonoBehaviour
{
	public string Scene = "main_menu";
    public PlaylistController PlaylistController;
    public LoadingScreen LoadingScreen;

    private static Game _ins;

    public static Game Ins {
        get { return _ins; }
    }

    void OnValidate() {
        Check.IsTrue(PlaylistController, this, "请设置PlaylistController");
        Check.IsTrue(LoadingScreen, this, "LoadingScreen");
        Check.IsTrue(!string.IsNullOrEmpty(Scene), this, "请设置Scene");
    }

    void Awake() {
        // A second instance only logs an error here; _ins is still overwritten with the newest
        // instance.
        Check.IsTrue(_ins == null, this, "不要有两个Game");
        _ins = this;
    }

    void Start() {
        TreeLevelLoader.Ins.OnLoadBegin += TreeLevelLoader_Ins_OnLoadBegin;
        TreeLevelLoader.Ins.OnLoadDone += TreeLevelLoader_Ins_OnLoadDone;
		TreeLevelLoader.Ins.Load(Scene);
	}

    void CloseLoadingScreen() {
        LoadingScreen.Close();
    }

    void TreeLevelLoader_Ins_OnLoadDone()
    {
        // The screen closes half a second after loading ends. Invoke finds the method by its name
        // string, so renaming CloseLoadingScreen breaks this without any compile error.
        Invoke("CloseLoadingScreen", 0.5f);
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
