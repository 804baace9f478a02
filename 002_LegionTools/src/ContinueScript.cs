/*
 * Turns a left click anywhere outside the skip button's rectangle into a scenario "next" trigger,
 * sent on the following frame rather than at once. The static flags are shared by every instance
 * and by other scripts: ClickingOnMenu is cleared after each unpaused frame in which the scenario
 * can continue, and ActionTrigerred, when set, cancels the pending continue instead of sending it.
 * Regaining focus disables input handling until the end of that frame.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class ContinueScript : MonoBehaviour
{
    private Camera mCamera;
    public static bool ActionTrigerred;
    public static bool ClickingOnMenu;
    public static bool ContinueOnNextFrame = false;
    private Rect mSkipButtonBound = new Rect();

    private bool IsEnable = true;

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            base.StartCoroutine(this.delayAction());
        }
    }

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void OnButtonClicked()
    {
        if (!PauseManager.Instance().IsPauseActivated())
        {
            ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.NextButtonClicked());
        }
    }

    public void SetSkipButtonBound(Rect bound)
    {
        this.mSkipButtonBound = bound;
    }

    private void Start()
    {
        this.mCamera = GameObject.Find("AutoAdjustingCamera").GetComponent<Camera>();
    }

    private void Update()
    {
        if (!IsEnable)
            return;

        // A continue queued by a click in an earlier frame is sent here, unless ActionTrigerred
        // was set in between; either way the flag pair is reset so only one trigger results.
        if (ContinueOnNextFrame)
        {
            if (!ActionTrigerred)
            {
                ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.NextButtonClicked());
            }
            else
            {
                ActionTrigerred = false;
            }
            ContinueOnNextFrame = false;
        }

        if (!PauseManager.Instance().IsPauseActivated() && ScenarioManager.ScenarioCanContinue)
        {
            if (!ClickingOnMenu && Input.GetMouseButtonDown(0))
            {
                Vector3 clickPoint = this.mCamera.ScreenToWorldPoint(Input.mousePosition);
                // The click counts unless it lies inside x..x+width and y-height..y. For example,
                // with bound x=100, width=50, y=-20, height=30, a click at (120,-30) is ignored
                // and one at (160,-30) queues a continue.
                if (clickPoint.x < this.mSkipButtonBound.x || clickPoint.x > (this.mSkipButtonBound.x + this.mSkipButtonBound.width))
                {
                    ContinueScript.ContinueOnNextFrame = true;
                }
                else if (clickPoint.y > this.mSkipButtonBound.y || clickPoint.y < (this.mSkipButtonBound.y - this.mSkipButtonBound.height))
                {
                    ContinueScript.ContinueOnNextFrame = true;
                }
            }
            ClickingOnMenu = false;
        }
    }

    private Vector2 GetMouseToScreenPosition()
    {
        Camera main = Camera.main;
        // The screen point is unprojected at the near clip plane and its y is negated, giving the
        // y-down convention of the bound that ScenarioDisplay passes in.
        Vector2 worldPoint = main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, main.nearClipPlane));
        return new Vector2(worldPoint.x, -worldPoint.y);
    }

    private IEnumerator delayAction()
    {
        this.IsEnable = false;
        yield return new WaitForEndOfFrame();
        this.IsEnable = true;
    }
}
