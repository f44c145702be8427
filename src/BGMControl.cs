/*
 * Picks a clip from a weighted list and plays it on a given AudioSource at that entry's volume.
 * BGMControl only holds a reference to a background-music source.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Audio;

[Serializable]
public class AudioCfgWeight
{
    public AudioClip clip;
    public int weight;
    public float volume;
}

[CreateAssetMenu(menuName = "Data/AudioWithVolume")]
public class AudioClipVolume : ScriptableObject
{
    public AudioCfgWeight[] clips;
    public void Play(AudioSource source)
    {
        var item = GetRandomItem();
        source.clip = item.clip;
        source.volume = item.volume;
        source.Play();
    }

    /// <summary>
    /// Picks an entry with odds in proportion to its weight. For example, weights 1 and 3 give sum
    /// 4 and d in 0..3, so d=0 picks the first entry and 1–3 pick the second. If every weight is 0,
    /// the range is empty and clips[0] is returned.
    /// </summary>
    public AudioCfgWeight GetRandomItem()
    {
        var sum = 0;
        for (var i = 0; i < clips.Length; i++)
        {
            sum += clips[i].weight;
        }

        var d = UnityEngine.Random.Range(0, sum);
        var weight = 0;
        for (var i = 0; i < clips.Length; i++)
        {
            weight += clips[i].weight;
            if (d < weight)
            {
                return clips[i];
            }
        }

        return clips[0];
    }
}

public class BGMControl : MonoBehaviour
{
    public AudioSource BgmAudioSource;
}
