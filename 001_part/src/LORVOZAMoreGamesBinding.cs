/*
 * Static Display and Init calls, both with empty bodies, so neither has any effect.
 */
using UnityEngine;

public class LORVOZAMoreGamesBinding
{
    public static void Display() { }
    
    public static void Init() { }
}
