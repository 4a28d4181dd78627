/*
 * Shows a status message on the loading overlay's text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour {

    public Text messageText;
	
	public void ShowLoadingPanelMessage(string mesgText)
    {
        messageText.text = mesgText;
    }
}
