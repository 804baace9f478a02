/*
 * Names four directions, left, right, top and bottom, numbered zero to three.
 */
using UnityEngine;


public enum AnimationSubtype {
    FromLeft = 0,
    FromRight = 1,
    FromTop = 2,
    FromBottom = 3
}
