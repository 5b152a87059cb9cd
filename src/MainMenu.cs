/*
 * Wires the main menu's four buttons to actions. Start loads StartLevel through TreeLevelLoader,
 * Options and Credits open their panels, and Quit exits the application. The click handlers are
 * attached in Awake, so the buttons must already be assigned by then. Start then switches the
 * music to the menu playlist through Game.
 */
using Torvoto.UI;
using Torvoto.Validations;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	public ButtonView ButtonStart;
	public ButtonView ButtonCredits;
    public ButtonView ButtonOptions;
    public ButtonView ButtonQuit;
    public OptionsView Options;
	public CreditsView Credits;

	/// <summary>
	/// Scene name passed unchanged to TreeLevelLoader.Load when the start button is clicked.
	/// </summary>
	public string StartLevel = "level1";
    public string Playlist = "main_menu";

    void OnValidate() {
        Check.IsTrue(ButtonStart, this, "请设置ButtonStart");
        Check.IsTrue(ButtonCredits, this, "请设置ButtonCredits");
        Check.IsTrue(ButtonOptions, this, "请设置ButtonOptions");
        Check.IsTrue(ButtonQuit, this, "请设置ButtonQuit");
        Check.IsTrue(Options, this, "请设置Options");
        Check.IsTrue(Credits, this, "请设置Credits");
        Check.IsTrue(!string.IsNullOrEmpty(Playlist), this, "请设置Playlist");
    }

    void Awake() {
        ButtonStart.OnClick += ButtonStart_OnClick;
        ButtonCredits.OnClick += ButtonCredits_OnClick;
        ButtonOptions.OnClick += ButtonOptions_OnClick;
        ButtonQuit.OnClick += ButtonQuit_OnClick;
    }

    void Start() {
        // Same call as in GamePlay, but with this menu's playlist name; OnValidate checks that
        // name is non-empty only in the editor.
        Game.Ins.PlaylistController.ChangePlaylist(Playlist, true);
    }

    void ButtonQuit_OnClick()
    {
        Application.Quit();
    }

    void ButtonOptions_OnClick()
    {
        Options.Open();
    }

    void ButtonCredits_OnClick()
    {
        Credits.Open();
    }

    void ButtonStart_OnClick()
    {
        TreeLevelLoader.Ins.Load(StartLevel);
    }
}
