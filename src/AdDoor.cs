/*
 * A door that opens through a rewarded replayLevel ad. Entering the map offers the ad when a
 * provider is ready. A closed, rewarded ad pauses the game, opens the door and walks the player
 * toward targetPos. Half a second later the walk stops and the open trigger fires again, and 4.2
 * seconds after that GameManager takes the player through the door with cfg. Standing in the
 * trigger shows the door's name and description.
 */
using System;
using UnityEngine;
using UniRx;

public class AdDoor : EKeyDoor
{
    public MapDoorCfg cfg;
    public GameStatus gameStatus;
    public Animator anim;
    public Collider2D wallCol;
    public LocalPlayerValue localPlayer;
    public Transform targetPos;
    public Vector2Value moveAxis;

    public string nameKey;
    public string desKey;
    public ItemDesValue itemDes;

    public AudioClip clipEnter;
    public AudioClip clipEixt;


    protected override void Start()
    {
        base.Start();

        // Without an AdsManager in the scene the door never subscribes, so no ad result can open
        // it.
        if(AdsManager.Instance != null)
        {
            AdsManager.Instance.AdsStateResutOb(AdsType.replayLevel)
            .Subscribe(t => OnAdsStateChange(t.Item1, t.Item2))
            .AddTo(this);
        }

        playerInTrigger.Subscribe(b => OnPlayerInTrigger(b)).AddTo(this);
    }

    private void OnPlayerInTrigger(bool b)
    {
        if (b)
        {
            itemDes.OnClick(new ItemDes(nameKey, desKey));
        }
    }

    private void OnAdsStateChange(AdsState state, AdsResult result)
    {
        Debug.Log("OnAdsStateChange " + state + " " + result);

        if (state == AdsState.Closed)
        {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.AdFinish(AdsType.replayLevel);
            }
            if(result == AdsResult.Rewarded)
            {
                OnAdsRewarded();
            }
            else
            {
                OnNoReward();
            }
        }
    }

    void OnAdsRewarded()
    {
        gameStatus.gameState.Value = GameState.Pause;

        anim.SetTrigger("open");
        wallCol.enabled = false;
        // Points the player's move input from the player toward targetPos as a unit vector, and
        // AfterEnter later sets it back to zero. The z part is dropped when the Vector3 becomes a
        // Vector2.
        moveAxis.prop.Value = (targetPos.position - localPlayer.prop.Value.transform.position).normalized;

        Observable.Timer(System.TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
        {
            AfterEnter();
        });
    }

    void OnNoReward()
    {

    }

    protected override void EnterMap()
    {
        base.EnterMap();

        // The ad is shown only if some provider is ready; otherwise nothing follows base.EnterMap.
        if(AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.replayLevel))
        {
            AdsManager.Instance.ShowAd(AdsType.replayLevel);
        }
    }


    public void AfterEnter()
    {
        moveAxis.prop.Value = Vector2.zero;

        anim.SetTrigger("open");

        Observable.Timer(System.TimeSpan.FromSeconds(4.2f)).Subscribe(_ =>
        {
            AfterAnim();
        });
    }

    void AfterAnim()
    {
        GameManager.Instance.EnterDoor(null, transform.position, cfg);
    }

    public void PlayEnter()
    {
        GetComponent<AudioSource>().PlayOneShot(clipEnter);
    }
    public void PlayEixt()
    {
        GetComponent<AudioSource>().PlayOneShot(clipEixt);
    }
}
