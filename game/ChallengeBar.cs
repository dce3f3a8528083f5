/*
 * Controls the in-game challenge bar. Init shows it either as a fill bar or as a text message in
 * place of the bar, and the setters update the fill, the label and the look.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeBar : MonoBehaviour {
    public GameObject bar;
    public Text textFull;
    public GameObject imageKill;
    public Image imageBar;
    public Text textBar;

    public void Init(bool showImageKill = false, string strFullText = "") {
        gameObject.SetActive(true);
        // An empty strFullText shows the bar; any other text replaces the bar with that text.
        bar.SetActive(strFullText == string.Empty);
        textFull.gameObject.SetActive(strFullText != string.Empty);
        imageKill.SetActive(showImageKill);
        textFull.text = strFullText;
        imageBar.fillAmount = 0;
    }

    public void SetBar(float pc) {
        imageBar.fillAmount = pc;
    }

    public void SetBarText(string str) {
        textBar.text = str;
    }

    public void SetColor(Color color, Sprite sprite) {
        imageBar.color = color;
        imageBar.sprite = sprite;
    }

    public void Desactive() {
        gameObject.SetActive(false);
    }
}
