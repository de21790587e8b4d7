using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
	public MainConfiguration MainConfigurationData;
	public string TextID = string.Empty;
	public bool UseExtraFont;
	public bool CheckExternalModifications;

	void Start()
	{
		// Localize the text.
		LocalizeText();
	}

	/// <summary>
	/// When this is on, text and font are rewritten every frame, replacing any text set by other
	/// code.
	/// </summary>
	void Update()
	{
		// If we check about external modifications from code.
		if (CheckExternalModifications)
		{
			// Localize the text every frame.
			LocalizeText();
		}
	}

	/// <summary>
	/// The Text component is looked up on each call. If it is missing, an error is logged on every
	/// call, including every frame when checking is on.
	/// </summary>
	private void LocalizeText()
	{
		// Get the text component from this particular gameobject
		Text TextComponent = GetComponent<Text>();

		// If text component is valid.
		if (TextComponent)
		{
			// Set text through localization manager, to simplify localization process.
			TextComponent.text = LocalizationManager.Instance.GetLocalizedText(TextID, GameStateManager.GD.Language, true);

			// Get localized font before we apply the font to text component.
			Font LocalizedFont = LocalizationManager.Instance.GetLocalizedFont(GameStateManager.GD.Language, UseExtraFont);

			// If localized font is valid.
			if (LocalizedFont)
			{
				// Apply the font to text component.
				TextComponent.font = LocalizedFont;
			}
		}

		// Otherwise, log an error messsage.
		else
		{
			Debug.LogError("Text component was not found, make sure the script is placed on UI Text element");
		}
	}
}
