// Stand-in for UnityEngine's audio: clips are blank and a source keeps its settings; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Resources makes a blank one for each placeholder asset.
        private AudioClip()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private float playEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        // A looping clip plays until stopped; any other ends after a short fixed time.
        public bool isPlaying
        {
            get { return playing && (loop || Time.time < playEnd); }
        }

        public void Play()
        {
            playing = clip != null;
            playEnd = Time.time + Animation.PlayTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
