/*
 * A debug overlay that needs a GUIText on the same object. Each frame it shows the frame count and
 * the LoadingScreen's progress to two decimals. The colour is red at 0 or below, yellow below 100
 * and green at 100 or above.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class ProgressTracker : MonoBehaviour
{
    private int nbframes;

    private LoadingScreen mLoadingScreen;

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void Awake()
    {
    }

    private void Start()
    {
        // Without a GUIText the component disables itself, so Update never runs.
        if (!base.guiText)
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            base.enabled = false;
            return;
        }
        // Needs a scene object named "LoadingScreen" with a LoadingScreen component. Otherwise the
        // lookup yields null and this line throws.
        this.mLoadingScreen = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
    }

    private void Update()
    {
        float progress = mLoadingScreen.GetProgress();
        nbframes++;
        // For example, frame 12 at progress 45.5 shows "12   45.50 %".
        string progressText = string.Format("{0:F2} %", progress);
        base.guiText.text = nbframes.ToString() + "   " + progressText;
        if (progress <= 0f)
        {
            base.guiText.material.color = Color.red;
        }
        else if (progress < 100f)
        {
            base.guiText.material.color = Color.yellow;
        }
        else
        {
            base.guiText.material.color = Color.green;
        }
    }
}
