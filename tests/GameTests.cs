/*
 * Drives the example's scenes through the engine frame by frame and checks the game from the
 * outside: the intro and its loading screen, the main menu and its options, the opening sequence,
 * and the demo scene's explosion picker, XML log and viewport camera. Each test starts from the
 * reset engine that EngineTest sets up. It then moves time with Start, Wait, Key and Click, each
 * of which ends in at least one Engine.Frame of 1/60 s, so every assertion sees the state after a
 * frame. Timings are checked on both sides of the expected moment, for example after 2.9 s and
 * again 0.2 s later.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : EngineTest
{
    [Fact]
    public void BootLoadsTheIntroBehindTheLoadingScreen()
    {
        // Start builds scene 0 at the end of its single frame, so the loading screen object
        // already exists but is still inactive.
        Start(0);
        var screen = Named<UIElement>("LoadingScreen");
        var bar = Named<Image>("ProgressView");
        Assert.False(screen.gameObject.activeSelf);

        // Each further frame advances the load by one visible step: the screen shows, then the bar
        // reaches 0.5, then 1 with the Video object present.
        Engine.Frame(FrameLength);
        Assert.True(screen.gameObject.activeSelf && screen.IsVisible);
        Engine.Frame(FrameLength);
        Assert.Equal(0.5f, bar.fillAmount);
        Engine.Frame(FrameLength);
        Assert.NotNull(GameObject.Find("Video"));
        Assert.Equal(1f, bar.fillAmount);

        // The screen stays up for a while after the bar is full: it is still visible after 0.45 s
        // of frames and hidden after another 0.1 s, so the hide falls between those two points.
        Wait(0.45f);
        Assert.True(screen.IsVisible);
        Wait(0.1f);
        Assert.False(screen.IsVisible);
    }

    [Fact]
    public void GameLoaderClosesTheScreenWhenTheLoadIsDone()
    {
        // Waits a second so the intro's own load has finished before a separate GameLoader is
        // attached.
        Start(0);
        Wait(1);
        // Destroys the scene's Game object before a fresh GameLoader takes over the loading
        // screen.
        Object.Destroy(Named("Game"));
        var loader = new GameObject("GameLoader").AddComponent<GameLoader>();
        loader.LoadingScreen = Named<LoadingScreen>("LoadingScreen");
        // One frame lets the new loader start up before any load is requested.
        Engine.Frame(FrameLength);

        // The screen must already be visible when Load returns, before any frame has run.
        TreeLevelLoader.Ins.Load("main_menu");
        Assert.True(loader.LoadingScreen.UIElement.IsVisible);
        while (GameObject.Find("MainMenu") == null) Engine.Frame(FrameLength);
        // One frame after MainMenu appears, the screen must be hidden.
        Engine.Frame(FrameLength);
        Assert.False(loader.LoadingScreen.UIElement.IsVisible);
    }

    [Fact]
    public void IntroLoadsTheMenuWhenTheVideoEndsOrOnSkip()
    {
        // Without input the menu is absent after about 2.9 s (plus Start's frame) and present by
        // about 3.1 s, and the Video object is gone by then.
        Start(0);
        Wait(2.9f);
        Assert.Null(GameObject.Find("MainMenu"));
        Wait(0.2f);
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Null(GameObject.Find("Video"));

        // Boot resets the engine so the Skip case runs as a fresh start, and Skip after one second
        // must reach the menu within 0.1 s.
        Boot();
        Start(0);
        Wait(1);
        Click("Skip");
        Wait(0.1f);
        Assert.NotNull(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void MainMenuButtons()
    {
        // On arrival the menu's playlist must be main_menu and playing.
        BootToMenu();
        var playlist = Named<PlaylistController>("MasterAudio");
        Assert.Equal("main_menu", playlist.CurrentPlaylist);
        Assert.True(playlist.IsPlaying);

        // Each panel opens from its menu button and closes from its own close button, and Click
        // runs a frame after each invoke.
        Click("ButtonCredits");
        Assert.True(Named<UIElement>("Credits").IsVisible);
        Click("CreditsClose");
        Assert.False(Named<UIElement>("Credits").IsVisible);
        Click("ButtonOptions");
        Assert.True(Named<UIElement>("Options").IsVisible);
        Click("OptionsClose");
        Assert.False(Named<UIElement>("Options").IsVisible);

        // Quit is observed through the Application.quitting event.
        var quit = false;
        Application.quitting += () => quit = true;
        Click("ButtonQuit");
        Assert.True(quit);

        // Start leads to the runner: after 0.2 s the player object rootguy exists and the menu is
        // gone.
        Click("ButtonStart");
        Wait(0.2f);
        Assert.NotNull(GameObject.Find("rootguy"));
        Assert.Null(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void OptionsSlidersSetAndShowTheVolumes()
    {
        BootToMenu();
        var playlist = Named<PlaylistController>("MasterAudio");
        // The volume is set before the panel opens, so the slider's 0.3 can only have come from
        // the playlist when the panel opened.
        playlist.PlaylistVolume = 0.3f;
        Click("ButtonOptions");
        Assert.Equal(0.3f, Named<Slider>("SliderMusic").value);

        // Moving the sliders must write back to the playlist volume and to the sfx bus after one
        // frame.
        Named<Slider>("SliderMusic").value = 0.6f;
        Named<Slider>("SliderSFX").value = 0.2f;
        Engine.Frame(FrameLength);
        Assert.Equal(0.6f, playlist.PlaylistVolume);
        Assert.Equal(0.2f, MasterAudio.GrabBusByName("sfx").volume);
    }

    [Fact]
    public void OptionsWithAMissingBusLogAndLeaveTheSfxAlone()
    {
        BootToMenu();
        // Pointing the options at the bus name music makes opening log an error, and the sfx bus
        // must then stay at 1 when its slider moves.
        Named<OptionsView>("Options").SFXBusName = "music";
        Click("ButtonOptions");
        Assert.Contains("Error: bus music 不存在", Log.ToString());

        Named<Slider>("SliderSFX").value = 0.2f;
        Engine.Frame(FrameLength);
        Assert.Equal(1f, MasterAudio.GrabBusByName("sfx").volume);
    }

    [Fact]
    public void OpeningShowsItsPartsInTurnThenLoadsTheRunner()
    {
        // Scene 1 shows its parts one second apart: nothing after the first frames, bg01 after one
        // second, bg02 and www01 after two, bg03 and www02 after three, and still no www03.
        Start(1);
        Engine.Frame(FrameLength);
        Assert.Null(GameObject.Find("bg01"));
        Wait(1);
        Assert.NotNull(GameObject.Find("bg01"));
        Assert.Null(GameObject.Find("bg02"));
        Wait(1);
        Assert.NotNull(GameObject.Find("bg02"));
        Assert.NotNull(GameObject.Find("www01"));
        Wait(1);
        Assert.NotNull(GameObject.Find("bg03"));
        Assert.NotNull(GameObject.Find("www02"));
        Assert.Null(GameObject.Find("www03"));

        // The walker has moved past z 7 by now; when placed at 29.79, two frames later it is at
        // 29.83 to three decimals.
        var walker = GameObject.Find("walker").transform;
        Assert.True(walker.position.z > 7);
        walker.position = new Vector3(0, 0, 29.79f);
        Engine.Frame(FrameLength);
        Engine.Frame(FrameLength);
        Assert.Equal(29.83f, walker.position.z, 3);

        // One more second replaces the walker with the runner's rootguy.
        Wait(1);
        Assert.NotNull(GameObject.Find("rootguy"));
        Assert.Null(GameObject.Find("walker"));
    }

    [Fact]
    public void DemoGuiMakesTheClickedExplosion()
    {
        // Two clicks, each followed by a frame, must leave exactly two clones: Explosion2 at (0,
        // 2, 0) and Explosion3.
        Start(6);
        Engine.Click(50, Screen.height - 45);
        Engine.Frame(FrameLength);
        Engine.Click(700, Screen.height - 15);
        Engine.Frame(FrameLength);
        // The vectors are compared by their printed forms, not by exact float values.
        Assert.Equal(new Vector3(0, 2, 0).ToString(), GameObject.Find("Explosion2(Clone)").transform.position.ToString());
        Assert.NotNull(GameObject.Find("Explosion3(Clone)"));
        Assert.Equal(2, Engine.Objects.Count(o => o.name.EndsWith("(Clone)")));
    }

    [Fact]
    public void XmlDemoLogsEachEntryOfTheWebFile()
    {
        // After one more frame the log must hold each entry as number--name description, one per
        // line.
        Start(6);
        Engine.Frame(FrameLength);
        Assert.Contains("1--Home The front page\n2--Scores The best runs\n3--Help How to play\n", Log.ToString());
    }

    [Fact]
    public void ViewportCameraFollowsItsCorners()
    {
        // The camera rect is the corner box divided by the 800 by 600 screen: a box at (100, 200)
        // sized 200 by 300 gives x 0.125, y 0.333, width 0.25 and height 0.5.
        Start(6);
        Engine.Frame(FrameLength);
        var camera = GameObject.Find("Camera").GetComponent<Camera>();
        Assert.Equal(new Rect(100f / 800, 200f / 600, 200f / 800, 300f / 600), camera.rect);
        Assert.Equal(0.5f, camera.orthographicSize);

        // Moving BottomRight to x 500 widens the box to 400 pixels, which is width 0.5;
        // deactivating TopLeft disables the camera.
        GameObject.Find("BottomRight").transform.position = new Vector3(500, 200, 0);
        Engine.Frame(FrameLength);
        Assert.Equal(400f / 800, camera.rect.width);
        GameObject.Find("TopLeft").SetActive(false);
        Engine.Frame(FrameLength);
        Assert.False(camera.enabled);
    }
}
