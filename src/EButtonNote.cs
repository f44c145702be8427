/*
 * Sets a shared bool while a "Player"-tagged collider is inside this 2D trigger and clears it on
 * exit, for showing a button hint. Box requires this component, so every box has it.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class EButtonNote : MonoBehaviour
{

    public BoolValue showNoteStream;
    // Use this for initialization
    void Start()
    {
        this.gameObject
            .OnTriggerEnter2DAsObservable()
            .Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => showNoteStream.prop.Value = true)
            .AddTo(this);
        this.gameObject
            .OnTriggerExit2DAsObservable()
            .Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => showNoteStream.prop.Value = false)
            .AddTo(this);
    }
}
