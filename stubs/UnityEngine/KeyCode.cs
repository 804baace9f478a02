// Stand-in for the Unity engine: the keys the game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        E = 101,
        Q = 113,
        W = 119,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow
    }
}
