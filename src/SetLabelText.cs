/*
 * Fills the attached UILabel with the translation of the string ID set in the inspector.
 */
using UnityEngine;

public class SetLabelText : MonoBehaviour {

    public string stringID;

    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    // Use this for initialization
    void Start() {
        label.text = LanguagePack.GetTranslatedString(stringID);
    }
}
