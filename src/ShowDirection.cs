/*
 * Turns this object in the XY plane so its local X axis follows the player's move axis each time
 * that value changes.
 */
using UniRx;
using UnityEngine;

public class ShowDirection : MonoBehaviour
{
    public Vector2Value playerMoveAxis;

    void Start()
    {
        playerMoveAxis.prop.Subscribe(v =>
        {
            OnAxis(v);
        }).AddTo(this);
    }

    private void OnAxis(Vector2 v)
    {
        // For v=(x,y), the cross product is (-y,x,0), so v=(1,0) gives up=(0,1,0) and no turn.
        var n = Vector3.Cross(Vector3.forward, v);
        transform.localRotation = Quaternion.LookRotation(Vector3.forward, n);
    }
}
