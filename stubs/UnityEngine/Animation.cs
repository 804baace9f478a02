// Stand-in for the Unity engine: legacy animation; the clip that is asked to play is remembered.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool playAutomatically = true;
        public string playing;

        public bool isPlaying
        {
            get { return playing != null; }
        }

        public bool Play()
        {
            playing = name;
            return true;
        }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void Stop()
        {
            playing = null;
        }
    }
}
