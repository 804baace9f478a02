/*
 * Holds two inspector flags for the text and binary conversion directions, with no logic of its
 * own.
 */
using UnityEngine;

public class BinaryConfig : MonoBehaviour
{
    public bool TxtToBinary;
    public bool BinaryToTxt;
}
