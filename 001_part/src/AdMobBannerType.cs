/*
 * Lists phone and tablet banner sizes, named by pixel dimensions, numbered zero to three.
 */
using UnityEngine;


public enum AdMobBannerType {
    iPhone_320x50 = 0,
    iPad_728x90 = 1,
    iPad_468x60 = 2,
    iPad_320x250 = 3
}
