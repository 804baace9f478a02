/*
 * Static Init, Start and Stop calls with empty bodies, so each one has no effect.
 */
using UnityEngine;

public class LORVOZAAdBinding
{
    public static void Init() { }
    
    public static void Start() { }

    public static void Stop() { }
}
