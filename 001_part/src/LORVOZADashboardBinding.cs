/*
 * A single static Init call with an empty body, so calling it has no effect.
 */
using UnityEngine;

public class LORVOZADashboardBinding
{
    public static void Init() { }
}
