using CnControls;
using UnityEngine;

/// <summary>
/// Copies a stick's two axes into a shared axis asset and, with pressValue set, whether the stick is
/// held.
/// </summary>
public class JoystickInput : MonoBehaviour
{
    public string horizontalAxis = "Horizontal";
    public string verticalAxis = "Vertical";
    public Vector2Value axisValue;
    public BoolValue pressValue;

    Vector2 last;

    void Update()
    {
        var v = new Vector2(CnInputManager.GetAxis(horizontalAxis), CnInputManager.GetAxis(verticalAxis));
        // Only a change of the stick is written, so a value set elsewhere, such as AdDoor walking
        // the player in, stands until the stick moves.
        if (v != last)
        {
            last = v;
            axisValue.prop.Value = v;
            if (pressValue != null)
            {
                pressValue.prop.Value = v != Vector2.zero;
            }
        }
    }
}
