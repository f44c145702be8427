/*
 * Coordinates one game scene. Awake registers the static Instance, finds the camera, UI and audio
 * source, and listens for Restart messages. Only when no MainManager exists does it initialise the
 * data assets itself; in that case Start also builds the scene's map and player. Otherwise
 * MainManager calls StartWith after each scene load. Both paths end in Init, which binds the UI to
 * the local player, enters the map through mapDispatch and sets the state to InLevel.
 */
using UnityEngine;
using UniRx;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public MapDispatch mapDispatch;
    public GameStatus gameStatus;
    public ItemDic itemDic;
    public ItemDic WeaponDic;
    public I18n i18nDic;
    public LocalPlayerValue localPlayer;
    public LevelModel levelModel;
    [HideInInspector]
    public GameUI gameUI;
    private AudioSource audioSource;
    public AudioClip explodeClip;
    public CompositeDisposable disposables = new CompositeDisposable();
    [HideInInspector]
    public MapManager initMap;
    [HideInInspector]
    public Camera mainCam;

    /// <summary>
    /// Cover doors hand control to MainManager, and do nothing more when it is absent. Other doors
    /// push the target map, entered one direction step back: position (5,2,0) with direction
    /// (1,0,0) enters at (4,2,0).
    /// </summary>
    public void EnterDoor(MapManager target, Vector3 position, MapDoorCfg cfg)
    {
        if (cfg.isCover)
        {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.OnLeaveMap();
            }
            if (MainManager.Instance != null)
            {
                MainManager.Instance.EnterSceneDoor(cfg.isRepeat);
            }
            return;
        }
        this.mapDispatch.EnterMap(target, position - cfg.direction);
    }

    public void OnRestart()
    {
        disposables.Clear();
        // Standalone runs rebuild in place; under MainManager a restart returns to the menu
        // instead.
        if (MainManager.Instance == null)
        {
            mapDispatch.Reset();
            Init();
        }
        else
        {
            MainManager.Instance.SwitchMenu();
        }
    }

    public void PlayAudioClip(AudioClip audioClip)
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(audioClip);
        }
    }

    #region /////////////////////////////////////////
    void Awake()
    {
        Instance = this;
        if(MainManager.Instance == null)
        {
            this.gameStatus.Init();
            this.itemDic.Init();
            this.WeaponDic.Init();
            this.i18nDic.Init();
            this.levelModel.Init();
        }

        mainCam = Camera.main;
        gameUI = FindObjectOfType<GameUI>();
        audioSource = FindObjectOfType<AudioSource>();

        // The one-frame delay lets undelayed Restart subscribers, such as MapManager.OnRestart,
        // run before OnRestart clears state and re-enters the map.
        MessageBroker.Default.Receive<GameState>()
            .Where(s => s == GameState.Restart)
            .DelayFrame(1)
            .Subscribe(s => OnRestart()).AddTo(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (MainManager.Instance == null)
        {
            initMap = FindObjectOfType<MapManager>();
            initMap.GenerateMap();

            MainPlayer.Instance.Init(0, 0);
            MainPlayer.Instance.player.ChangeTo(initMap.cfg.playerMoveType);
            MainPlayer.Instance.transform.position = initMap.bornPt.position;
            localPlayer.prop.Value = MainPlayer.Instance.player;
            
            Init();
        }
    }
    #endregion

    public void StartWith(MapManager nextMap)
    {
        // The game UI is shown only on maps whose player moves on foot.
        gameUI.gameObject.SetActive(nextMap.cfg.playerMoveType == PlayerMoveType.onFoot);
        initMap = nextMap;
        localPlayer.prop.Value.transform.position = initMap.bornPt.position;
        // Init runs one frame after the player is moved to the new map's born point.
        Observable.TimerFrame(1).Subscribe(_ => Init());
    }

    void Init()
    {
        gameUI.Init(localPlayer.prop.Value);
        this.mapDispatch.EnterMap(initMap, Vector3.zero);
        gameStatus.gameState.Value = GameState.InLevel;
    }

    public void PlayExplode()
    {
        PlayAudioClip(explodeClip);
    }

}
