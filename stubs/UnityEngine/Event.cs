// Stand-in for the Unity engine: a GUI event. No key events reach the GUI here: the current event is
// always blank.
namespace UnityEngine
{
    public class Event
    {
        private readonly string key;

        private Event(string key)
        {
            this.key = key;
        }

        public static Event current
        {
            get { return new Event(null); }
        }

        public static Event KeyboardEvent(string key)
        {
            return new Event(key);
        }

        public override bool Equals(object other)
        {
            return other is Event && ((Event)other).key == key;
        }

        public override int GetHashCode()
        {
            return key == null ? 0 : key.GetHashCode();
        }
    }
}
