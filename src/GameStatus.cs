/*
 * Holds the current GameState as a reactive property. Init builds streams that tick every Update
 * or FixedUpdate only while InLevel, and republishes each state change on MessageBroker.
 * GameManager and MapManager hear Restart through that broker message. Until Init runs, the stream
 * fields are null.
 */
using System;
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "GameStatus", menuName = "Data/GameStatus", order = 0)]
public class GameStatus : ScriptableObject
{
    public ReactiveProperty<GameState> gameState 
        = new ReactiveProperty<GameState>(GameState.BeforeGame);

    public IObservable<long> stayStream;
    public IObservable<long> fixStayStream;
    public IObservable<GameState> restartState;

    public void Init()
    {
        stayStream = Observable.EveryUpdate()
            .Where(_ => gameState.Value == GameState.InLevel);
        fixStayStream = Observable.EveryFixedUpdate()
            .Where(_ => gameState.Value == GameState.InLevel);
        restartState = gameState.Where(s => s == GameState.Restart);
        // ReactiveProperty emits its current value on subscribe, so the state at Init time is
        // published at once.
        gameState.Subscribe(s => OnStateChange(s));
    }

    void OnStateChange(GameState s)
    {
        MessageBroker.Default.Publish(s);
    }
}
