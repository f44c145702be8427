using UnityEngine;
using UniRx;

/// <summary>
/// Keeps this object on the position held in the shared position asset.
/// </summary>
public class FollowPosition : MonoBehaviour
{
    public PositionValue posStream;

    // Start is called before the first frame update
    void Start()
    {
        posStream.prop
            .Subscribe(p => transform.position = p)
            .AddTo(this);
    }
}
