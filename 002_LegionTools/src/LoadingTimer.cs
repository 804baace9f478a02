using UnityEngine;

[RequireComponent(typeof(LoadingScreenWaitableObject))]
public class LoadingTimer : MonoBehaviour
{
    /// <summary>
    /// Keeps the loading screen up at least this long: 2.5 s normally, 2 s for cinematics, and no
    /// minimum in editor or external-config builds.
    /// </summary>
    private float MIN_LOADING_TIME = 2.5f;

    private Timer mTimer = new Timer();

    private void Start()
    {
        GameObject gameObject = GameObject.Find("CinematicParamObject");
        if (gameObject != null)
        {
            this.MIN_LOADING_TIME = 2f;
        }
        if (ConfigSwitcher.IsLoadFromSVN || ConfigSwitcher.IsLevelEditor || ConfigSwitcher.IsUnityEditor)
        {
            this.MIN_LOADING_TIME = 0f;
        }
        this.mTimer.resetTime();
        this.mTimer.startTime();
    }

    private void Update()
    {
        this.mTimer.Update();
        if (this.mTimer.getTime() > this.MIN_LOADING_TIME)
        {
            base.GetComponent<LoadingScreenWaitableObject>().SetProgress(100f);
            base.GetComponent<LoadingScreenWaitableObject>().SetDoneLoaded(true);
        }
        else
        {
            base.GetComponent<LoadingScreenWaitableObject>().SetProgress(this.mTimer.getTime() / this.MIN_LOADING_TIME * 100f);
        }
    }
}
