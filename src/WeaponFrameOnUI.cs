/*
 * Sets the text label of one weapon frame slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponFrameOnUI : MonoBehaviour
{
    public Text txt;

    public void Init(string textStr)
    {
        txt.text = textStr;
    }
}
