// Stand-in for Cinemachine (Unity's camera rig package): the virtual camera's settings as plain data; nothing
// here drives the Camera.
using System;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        [SerializeField] Transform m_Follow;
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 10f };

        public Transform Follow { get => m_Follow; set => m_Follow = value; }

        // The pipeline components sit on the camera's own object here.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
    }

    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public NoiseSettings m_NoiseProfile;
    }

    [Serializable]
    public struct NoiseParams
    {
        public float Frequency;
        public float Amplitude;
    }

    [Serializable]
    public struct TransformNoiseParams
    {
        public NoiseParams X, Y;
    }

    public class NoiseSettings : ScriptableObject
    {
        public TransformNoiseParams[] PositionNoise = new TransformNoiseParams[0];
    }
}
