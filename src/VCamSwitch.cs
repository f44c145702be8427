/*
 * Switches between a main and a shake virtual camera, keeping the shake camera active while
 * shakeSignal is above zero. Awake resets the counter, subscribes to it, and publishes this object
 * as the static Instance.
 */
using System;
using Cinemachine;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class VCamSwitch : MonoBehaviour
{
    public static VCamSwitch Instance;
    public CinemachineVirtualCamera mainVcam;
    public CinemachineVirtualCamera ShakeVcam;
    public IntValue shakeSignal;
    void Awake()
    {
        Instance = this;
        shakeSignal.prop.Value = 0;
        shakeSignal.prop
            .Select(j => j > 0)
            .DistinctUntilChanged()
            .Subscribe(t =>
            {
                SwitchShakeCam(t);
            })
            .AddTo(this);

    }
    public void BindPlayer(Transform target)
    {
        mainVcam.Follow = target;
        ShakeVcam.Follow = target;
    }
    public void SwitchShakeCam(bool t)
    {
        mainVcam.gameObject.SetActive(!t);
        ShakeVcam.gameObject.SetActive(t);
    }
}
