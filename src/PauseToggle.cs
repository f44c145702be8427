/*
 * Mirrors the game state onto two buttons, Time.timeScale and the audio mixer: entering
 * InLevelPause stops time and moves to the pause snapshot, while entering InLevel restores time
 * and the normal snapshot, with each snapshot change taking one second.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Audio;

public class PauseToggle : MonoBehaviour
{
    public GameStatus gameStatus;
    public GameObject pauseBtn, playBtn;
    public AudioMixerSnapshot nomalSnapshot;
    public AudioMixerSnapshot pauseSnapshot;
    public void PauseSound()
    {
        pauseSnapshot.TransitionTo(1f);
    }
    public void NormalSound()
    {
        nomalSnapshot.TransitionTo(1f);
    }
    void Start()
    {
        gameStatus.gameState.Select(v => v == GameState.InLevelPause).Subscribe(b => {
            OnPause(b);
        }).AddTo(this);

        gameStatus.gameState.Select(v => v == GameState.InLevel).Subscribe(b => {
            OnInLevel(b);
        }).AddTo(this);
    }
    /// <summary>
    /// Leaving the paused state only hides pauseBtn; time and sound are set back by OnInLevel when
    /// InLevel is entered.
    /// </summary>
    void OnPause(bool b)
    {
        pauseBtn.SetActive(b);
        if(b)
        {
            Time.timeScale = 0f;
            PauseSound();
        }
    }
    void OnInLevel(bool b)
    {
        playBtn.SetActive(b);
        if(b)
        {
            Time.timeScale = 1f;
            NormalSound();
        }
    }
}
