/*
 * Map root that also runs in edit mode. GenerateMap runs InitPutPts directly, or, with a
 * levelGenerator, after it reports AfterRenderMap. InitPutPts finds every active IPutable child
 * once and places it on this map. The cached array is cleared on Restart so the next generation
 * places them again. AfterEnter notifies IAfterEnter children on each entry.
 */
using UnityEngine;
using UniRx;



[RequireComponent(typeof(Grid))]
[ExecuteInEditMode]
public class MapManager : MonoBehaviour
{
    public Transform bornPt;

    [HideInInspector]
    public Vector3 enterPos;
    public MapCfg cfg;

    IPutable[] pts;

    System.IDisposable cancel;

    public LevelGenerator levelGenerator;

    private void Start()
    {
        MessageBroker.Default.Receive<GameState>()
            .Where(s => s == GameState.Restart)
            .Subscribe(_ => OnRestart()).AddTo(this);
    }

    private void OnRestart()
    {
        this.pts = null;
        if(this.cancel != null)
        {
            cancel.Dispose();
        }
    }
    
    public void GenerateMap()
    {
        if (levelGenerator != null)
        {
            // Logs every generation state with real time since startup.
            levelGenerator.GenerateState()
                    .Subscribe(s => Debug.Log($"{s} {Time.realtimeSinceStartup}"))
                    .AddTo(this);

            levelGenerator.GenerateMap();

            // First takes only the first AfterRenderMap; an error from the stream is ignored and
            // no placement happens.
            levelGenerator.GenerateState()
                .Where(s => s == MapGenerateState.AfterRenderMap)
                .First()
                .Subscribe(
                    (s) => {
                        InitPutPts();
                    },
                    (ex) => {
                    }
                    ).AddTo(this);
        }
        else
        {
            this.InitPutPts();
        }
    }

    private void InitPutPts()
    {
        // The null check makes placement run once per map until a Restart clears pts.
        if (this.pts == null)
        {
            this.pts = this.GetComponentsInChildren<IPutable>();
            for(int i = 0; i < this.pts.Length; ++ i)
            {
                this.pts[i].PutOn(this);
            }
        }
    }

    public void AfterEnter()
    {
        // Searched on each entry; by default GetComponentsInChildren skips inactive children, so
        // hooks under hidden objects are not called.
        var afterEnter = this.GetComponentsInChildren<IAfterEnter>();
        for(int i = 0; i < afterEnter.Length; ++ i)
        {
            afterEnter[i].AfterEnter(this);
        }
    }
}
