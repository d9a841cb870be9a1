/*
 * Shows one translated tip chosen at random in the attached UILabel.
 */
using UnityEngine;

public class SetLabelRandomTip : MonoBehaviour {

    const int tipsCount = 18;

    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

	// Use this for initialization
	void Start () {
        // The integer Random.Range excludes its maximum, so the IDs run from TID_TIP_1 to
        // TID_TIP_18.
        label.text = LanguagePack.GetTranslatedString("TID_TIP_" + UnityEngine.Random.Range(1, tipsCount + 1));
	}
}
