// Stand-in for Unity's sound and video (AudioClip, AudioSource, VideoClip, VideoPlayer) and the
// UnityWebRequest calls that load a clip from a file: URI: only the members that src/ and
// player/ call. There is no device: a clip "plays" for its real length in game time.
using System;
using System.IO;

namespace UnityEngine
{
    public enum AudioType
    {
        MPEG
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private float playStart;
        private float pausedAt;
        private bool playing;
        private bool paused;

        public AudioClip clip { get; set; }

        /// <summary>
        /// From Play until the clip's length has played; paused time does not count.
        /// </summary>
        public bool isPlaying => playing && !paused && clip != null && Time.time - playStart < clip.length;

        public void Play()
        {
            playing = true;
            paused = false;
            playStart = Time.time;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                paused = true;
                pausedAt = Time.time;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                playStart += Time.time - pausedAt;
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        internal override string Describe()
        {
            float played = paused ? pausedAt - playStart : Time.time - playStart;
            return $"audio: {clip?.name ?? "none"} {(isPlaying ? "playing" : paused ? "paused" : "stopped")} {Math.Min(played, clip?.length ?? 0):0.0}/{clip?.length ?? 0:0.0}s";
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; internal set; }
    }

    /// <summary>
    /// Plays at 30 frames a second of game time.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        /// <summary>
        /// The same rate for every clip, where Unity counts frames at the clip's own frame rate.
        /// </summary>
        private const float FRAME_RATE = 30;
        private float playStart;

        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }

        public long frame
        {
            get
            {
                double played = Time.time - playStart;
                double length = clip?.length ?? 0;
                played = isLooping && length > 0 ? played % length : Math.Min(played, length);
                return (long)(played * FRAME_RATE);
            }
        }

        public void Play()
        {
            playStart = Time.time;
        }

        internal override string Describe()
        {
            return $"video: {clip?.name ?? "none"}{(isLooping ? " looping" : "")}";
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        internal AudioClip audioClip;

        /// <summary>
        /// Stored but unused: the clip is read whole.
        /// </summary>
        public bool streamAudio { get; set; }

        public static AudioClip GetContent(UnityWebRequest request)
        {
            return ((DownloadHandlerAudioClip)request.downloadHandler).audioClip;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        /// <summary>
        /// Reads the file of the request's file: URI; a missing file is a connection error.
        /// </summary>
        internal override void Finish()
        {
            string file = request.uri.LocalPath;
            if (!File.Exists(file))
            {
                request.result = UnityWebRequest.Result.ConnectionError;
                request.error = "Cannot connect to destination host";
                return;
            }

            ((DownloadHandlerAudioClip)request.downloadHandler).audioClip = (AudioClip)AssetFiles.Load(file, typeof(AudioClip));
            request.result = UnityWebRequest.Result.Success;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError
        }

        internal Uri uri;

        public DownloadHandler downloadHandler { get; internal set; }
        public Result result { get; internal set; }
        public string error { get; internal set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(Uri uri, AudioType audioType)
        {
            // audioType is ignored here, where Unity uses it to decode the clip.
            return new UnityWebRequest { uri = uri, downloadHandler = new DownloadHandlerAudioClip() };
        }
    }
}
