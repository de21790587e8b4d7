/*
 * Share looks up the subject and message text by their IDs in GameStateManager.GD.Language,
 * appends StoreURL on a new line, and sends both with no attachment through AppMessageManager.
 */
using UnityEngine;

public class ShareGameHandler : MonoBehaviour {

	public string SubjectTextID = string.Empty;
	public string MessageTextID = string.Empty;
	public string StoreURL = string.Empty;
	
	public MainConfiguration MainConfigurationData;
	

	public void Share () {
		string Subject = LocalizationManager.Instance.GetLocalizedText(SubjectTextID, GameStateManager.GD.Language);
		string Message = LocalizationManager.Instance.GetLocalizedText(MessageTextID, GameStateManager.GD.Language) + "\n" + StoreURL;
		AppMessageManager.Send(Subject, Message, string.Empty, string.Empty);
	}
}
