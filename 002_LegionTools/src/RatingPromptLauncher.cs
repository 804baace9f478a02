/*
 * Shows the rating prompt when progress code set the static flag and neither config value shows a
 * declined or current-version rating, then clears the flag so it shows only once.
 */
using UnityEngine;

public class RatingPromptLauncher : MonoBehaviour {
	public static bool ShowPromptRatingOnNextWorldMap = false;
	
	public static void ShowRatingPrompt()
    {
        if (ShowPromptRatingOnNextWorldMap 
            && !LORVOZAConfig.GetBool("kbfgRatingDeclinedToRate", false)
            && !LORVOZAConfig.GetBool("kbfgRatingRatedCurrentVersion", false))
        {
			LORVOZARatingBinding.Immediate();
            ShowPromptRatingOnNextWorldMap = false;
        }
	}
}
