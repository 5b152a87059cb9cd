/*
 * Per-scene singleton for gameplay that, in Start, switches the music to its own playlist through
 * Game's playlist controller.
 */
using Torvoto.Validations;
using UnityEngine;

public class GamePlay : MonoBehaviour
{
	private static GamePlay _ins;
    public string Playlist = "game_play";

    public static GamePlay Ins {
        get { return _ins; }
    }
    
    void Awake() {
        Check.IsTrue(_ins == null, this, "不要有两个GamePlay");
        _ins = this;
    }

	void Start () {
        // Relies on Game.Ins already being set, so a Game must have run its Awake before this
        // Start.
        Game.Ins.PlaylistController.ChangePlaylist(Playlist, true);
    }
    
    void OnValidate() {
        Check.IsTrue(!string.IsNullOrEmpty(Playlist), this, "请设置Playlist");
    }
}
