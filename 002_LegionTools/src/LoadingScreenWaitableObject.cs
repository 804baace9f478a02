/*
 * Shared flag-and-progress holder: producers such as LoadingTimer set done and progress, and a
 * loading screen polls them. It computes nothing itself.
 */
using UnityEngine;

public class LoadingScreenWaitableObject : MonoBehaviour
{
    private bool mIsDoneLoading;

    private float mProgress;

    public bool IsDoneLoading()
    {
        return mIsDoneLoading;
    }

    public float GetProgress()
    {
        return mProgress;
    }

    public void SetDoneLoaded(bool isDone)
    {
        mIsDoneLoading = isDone;
    }

    public void SetProgress(float progress)
    {
        mProgress = progress;
    }
}
