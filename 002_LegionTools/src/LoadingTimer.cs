/*
 * Enforces a minimum time on screen for loading. Each frame it reports elapsed-time progress to
 * the sibling LoadingScreenWaitableObject and marks it done once the minimum has passed.
 */
using UnityEngine;

[RequireComponent(typeof(LoadingScreenWaitableObject))]
public class LoadingTimer : MonoBehaviour
{
    /// <summary>
    /// Defaults to 2.5 seconds. Start lowers it to 2 seconds for cinematics and to 0 under SVN
    /// loading, the level editor or the Unity editor.
    /// </summary>
    private float mMinLoadingTime = 2.5f;

    private Timer mTimer = new Timer();

    private void Start()
    {
        if (GameObject.Find("CinematicParamObject") != null)
        {
            this.mMinLoadingTime = 2f;
        }
        if (ConfigSwitcher.IsLoadFromSVN || ConfigSwitcher.IsLevelEditor || ConfigSwitcher.IsUnityEditor)
        {
            this.mMinLoadingTime = 0f;
        }
        this.mTimer.resetTime();
        this.mTimer.startTime();
    }

    private void Update()
    {
        this.mTimer.Update();
        // Done needs the elapsed time to strictly exceed the minimum; from then on progress is
        // pinned at 100.
        if (this.mTimer.getTime() > this.mMinLoadingTime)
        {
            base.GetComponent<LoadingScreenWaitableObject>().SetProgress(100f);
            base.GetComponent<LoadingScreenWaitableObject>().SetDoneLoaded(true);
        }
        else
        {
            // Progress is the share of the minimum elapsed, as a percentage. For example, 1.25 s
            // out of 2.5 s gives 50.
            base.GetComponent<LoadingScreenWaitableObject>().SetProgress(this.mTimer.getTime() / this.mMinLoadingTime * 100f);
        }
    }
}
