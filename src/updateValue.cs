/*
 * Shows a slider's value as a whole number ten times larger, so 0.46 becomes "5".
 */
using UnityEngine.UI;
using UnityEngine;

public class updateValue : MonoBehaviour {

    public Text text;
    public void value_toText(float f)
    {
        text.text = (f * 10).ToString("F0");
    }

}
