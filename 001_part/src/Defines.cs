/*
 * Holds define strings; the array starts empty rather than null.
 */
using UnityEngine;

public class Defines : MonoBehaviour
{
    public string[] defines = new string[0];
}
