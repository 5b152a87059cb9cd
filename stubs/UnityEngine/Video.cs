// A plain stand-in for the Unity engine, which these machines lack: a video player that plays for
// its length of game time and then reports the end.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        /// <summary>Seconds; set by the host, as the clip would.</summary>
        public double length;
        double _end;

        public bool isPlaying { get; private set; }

        void OnEnable()
        {
            _end = Engine.now + length;
            isPlaying = true;
        }

        void OnDisable()
        {
            isPlaying = false;
        }

        void Update()
        {
            if (!isPlaying || !Engine.Due(_end)) return;
            isPlaying = false;
            if (loopPointReached != null) loopPointReached(this);
        }
    }
}
