/*
 * Fills the attached UILabel with the translated credits string at start.
 */
using UnityEngine;

public class SetCreditsText : MonoBehaviour {

    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    // Use this for initialization
    void Start() {
        label.text = LanguagePack.GetTranslatedString("TID_CREDITS_ANDROID");
    }
}
