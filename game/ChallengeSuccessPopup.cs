/*
 * Popup that shows a given message and destroys itself when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeSuccessPopup : MonoBehaviour {
	public Text text;

    public void Show(string txt) {
        text.text = txt;
    }

    public void BUTTON_CALLBACK_Close() {
        Destroy(gameObject);
    }
}
