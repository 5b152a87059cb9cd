// A small working replacement for MasterAudio, an outside package these machines lack: buses with
// a volume, looked up by name, and a playlist controller that switches and starts playlists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    [Serializable]
    public class GroupBus
    {
        public string name;
        public float volume = 1f;
    }

    public class MasterAudio : MonoBehaviour
    {
        static MasterAudio _instance;

        public List<GroupBus> GroupBuses = new List<GroupBus>();

        void Awake()
        {
            _instance = this;
        }

        /// <summary>The live MasterAudio's bus of that name, or null.</summary>
        public static GroupBus GrabBusByName(string busName)
        {
            return _instance == null ? null : _instance.GroupBuses.Find(b => b.name == busName);
        }
    }

    public class PlaylistController : MonoBehaviour
    {
        public float PlaylistVolume = 1f;

        public string CurrentPlaylist { get; private set; }
        public bool IsPlaying { get; private set; }

        /// <summary>Switches to the playlist, and plays it from its first clip when asked.</summary>
        public void ChangePlaylist(string playlistName, bool playFirstClip = true)
        {
            CurrentPlaylist = playlistName;
            IsPlaying = playFirstClip;
        }
    }
}
