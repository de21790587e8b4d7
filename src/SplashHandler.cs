using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads one splash scene at Start: the extra splash when the application configuration asks for
/// it, otherwise the developer splash. If any reference is missing, an error is logged and nothing
/// loads.
/// </summary>
public class SplashHandler : MonoBehaviour
{
	public MainConfiguration MainConfigurationData;
	public SceneHandler SH;
	public string DeveloperSplashSceneName = "DeveloperSplash";
	public string ExtraSplashSceneName = "SponsorSplash";

	void Start()
	{
		// If main configuration asset is valid.
		if (MainConfigurationData)
		{
			// If application configuration asset is valid.
			if (MainConfigurationData.ApplicationConfigurationData)
			{
				// If scene handler component is valid, based on the configuration, simply load splash scene name accordingly to show splash progress.
				if (SH)
				{
					// We use developer splash scene name as default.
					string SplashSceneName = DeveloperSplashSceneName;

					// If the configuration is to show extra splash, we simply switch to extra splash scene name accordingly.
					if (MainConfigurationData.ApplicationConfigurationData.IsShowingExtraSplashScreen)
					{
						SplashSceneName = ExtraSplashSceneName;
					}

					// Now load the splash scene name for actual splash progress.
					SH.LoadScene(SplashSceneName);
				}

				// Otherwise, log an error messsage.
				else
				{
					Debug.LogError("Scene handler component is not assigned");
				}
			}

			// Otherwise, log an error messsage.
			else
			{
				Debug.LogError("Applicaton configuration asset is not assigned");
			}
		}

		// Otherwise, log an error messsage.
		else
		{
			Debug.LogError("Main configuration asset is not assigned");
		}
	}
}
