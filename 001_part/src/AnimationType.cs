/*
 * Names four animation kinds, Fade, Reveal, MoveIn and Push, numbered zero to three.
 */
using UnityEngine;


public enum AnimationType {
    Fade = 0,
    Reveal = 1,
    MoveIn = 2,
    Push = 3
}
