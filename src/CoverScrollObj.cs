using UnityEngine;
using UniRx;

public class CoverScrollObj : PoolableBase
{
    float speedRatio = 1;
    float speed = 1;

    /// <summary>
    /// The speed is the camera speed times the ratio, so layers with smaller ratios scroll slower.
    /// </summary>
    public void Init(float aspeedRatio)
    {
        speedRatio = aspeedRatio;
        speed = CoverManager.Instance.camSpeed.Value * speedRatio;
    }

    public override void OnBeforeRent()
    {
        // Each rent adds a subscription that ends when the object is returned (disabled) or destroyed.
        CoverManager.Instance.camSpeed.TakeUntilDisable(this).Subscribe(s => { OnCamSpeedChange(s); })
        .AddTo(this);
    }
    public override void OnBeforeReturn()
    {
    }
    void OnCamSpeedChange(float s)
    {
        speed = CoverManager.Instance.camSpeed.Value * speedRatio;
    }
    void Update()
    {
        // Moves left, which is opposite to the camera's direction.
        transform.Translate(-Vector3.right * speed * Time.deltaTime);
    }

}
