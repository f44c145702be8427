/*
 * Replaces the noise profile of the virtual camera's Perlin noise stage with the fire profile when
 * SetNoise is called.
 */
using Cinemachine;
using UniRx;
using UnityEngine;

public class VirtualCamraNoise : MonoBehaviour
{

    public CinemachineVirtualCamera vcam;

    public NoiseSettings fire;
    public void SetNoise()
    {
        // The camera needs a CinemachineBasicMultiChannelPerlin stage; without one this lookup
        // returns null.
        CinemachineBasicMultiChannelPerlin cinemachineBasicMultiChannelPerlin = vcam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        cinemachineBasicMultiChannelPerlin.m_NoiseProfile = fire;

    }
}
