/*
 * Starts a camera shake: raises a shared counter for shakeTime seconds and scales a runtime noise
 * profile by the shake direction. VCamSwitch activates its shake camera while its counter is above
 * zero.
 */
using System;
using UniRx;
using UnityEngine;
[CreateAssetMenu(fileName = "CameraShakeValue", menuName = "Data/CameraShakeValue")]
public class CameraShakeValue : ScriptableObject
{
    public Cinemachine.NoiseSettings RunTimeNoise;
    public Cinemachine.NoiseSettings noiseSettings;
    public IntValue shakeSignal;
    public float shakeTime = .2f;
    public void Shake(Vector3 dir)
    {
        // A counter, not a flag, so overlapping shakes stack. Two shakes 0.1 s apart keep it
        // positive for 0.3 s with the default 0.2 s.
        shakeSignal.prop.Value++;

        Observable.Timer(TimeSpan.FromSeconds(shakeTime)).Subscribe(_ =>
        {
            shakeSignal.prop.Value--;
        });

        // Amplitude follows the absolute direction, so dir (1,0) shakes only horizontally.
        // Frequencies are copied unchanged.
        RunTimeNoise.PositionNoise[0].X.Amplitude = noiseSettings.PositionNoise[0].X.Amplitude * Mathf.Abs(dir.x);
        RunTimeNoise.PositionNoise[0].X.Frequency = noiseSettings.PositionNoise[0].X.Frequency;
        RunTimeNoise.PositionNoise[0].Y.Amplitude = noiseSettings.PositionNoise[0].Y.Amplitude * Mathf.Abs(dir.y);
        RunTimeNoise.PositionNoise[0].Y.Frequency = noiseSettings.PositionNoise[0].Y.Frequency;
    }
}
