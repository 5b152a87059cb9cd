/*
 * Leaves a video for the next scene: when the VideoPlayer reaches its end point, or when Skip is
 * called, Scene is loaded through TreeLevelLoader.
 */
using Torvoto.Validations;
using UnityEngine;
using UnityEngine.Video;

public class VideoPlay : MonoBehaviour
{
	public VideoPlayer VideoPlayer;
	public string Scene = "main_menu";

    void Awake()
    {
        // Subscribed in Awake, so VideoPlayer must be assigned before this object wakes.
        VideoPlayer.loopPointReached += VideoPlayer_loopPointReached;
    }

    void OnValidate() {
        Check.IsTrue(VideoPlayer, this, "请设置VideoPlayer");
        Check.IsTrue(!string.IsNullOrEmpty(Scene), this, "请设置Scene");
    }

    void LoadScene() {
        TreeLevelLoader.Ins.Load(Scene);
    }

    public void Skip() {
        LoadScene();
    }

    void Play() {

    }

    void VideoPlayer_loopPointReached(VideoPlayer source)
    {
        LoadScene();
    }
}
