using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class DataPrivacyOptInFlow
{
	/// <summary>
	/// 执行在场景之前
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void InitStepOne()
	{
		/* This code is called in the very first startup *BEFORE* the first scene is loaded  
		 * no game object is active yet and no variable or object is saved at that point.
		 * */

		Analytics.initializeOnStartup = false;
		// Analytics collection, device stats and performance reporting are all switched off before
		// any scene object starts.
		Analytics.enabled = false;
        Analytics.deviceStatsEnabled = false;
		PerformanceReporting.enabled = false;
        Debug.Log("关闭Unity分析功能");
	}
}
