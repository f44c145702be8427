/*
 * Scene singleton holding a reactive camera speed, starting at 1, for other scripts to read or
 * observe.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class CoverManager : MonoBehaviour {

    public static CoverManager Instance;
    public FloatReactiveProperty camSpeed = new FloatReactiveProperty(1);

    void Awake()
    {
        Instance = this;
    }
}
