/*
 * Lists four Android ad banner sizes, named by pixel dimensions, numbered from zero.
 */
using UnityEngine;


public enum AdMobAndroidAd {
    phone320x50 = 0,
    tablet300x250 = 1,
    tablet468x60 = 2,
    tablet728x90 = 3
}
