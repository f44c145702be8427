using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Defeat screen; GameUI listens to its restart button.
/// </summary>
public class EndNote : MonoBehaviour
{
    public Button restartBtn;

    public IObservable<Unit> OnRestartClick()
    {
        return restartBtn.OnClickAsObservable();
    }
}
