/*
 * Player component kept across scene loads. Awake registers Instance, hooks playerPos to this
 * object and clears the E button. Init resets the player: it wires the move-axis and skill-signal
 * streams into PlayerControl, binds the camera, sets level and exp, and publishes the player into
 * localPlayer.
 */
using UnityEngine;
using UniRx;

[RequireComponent(typeof(PlayerControl))]
public class MainPlayer : MonoBehaviour
{
    public static MainPlayer Instance;
    public PositionValue playerPos;
    public PlayerControl player;
    public BoolValue playerEButton;
    public Vector2Value playerMoveAxis;
    public Vector2Value playerFireAxis;
    public UnitValue playerSkillSignal;
    public LocalPlayerValue localPlayer;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
        player = GetComponent<PlayerControl>();
        playerPos.Init(player.gameObject);
        playerEButton.prop.Value = false;
    }

    public void Init(int lv, int exp)
    {
        // The E button is cleared again on each Init, so a press from the previous run does not
        // carry over.
        playerEButton.prop.Value = false;
        player._MoveAxis = this.playerMoveAxis.prop;
        player._SkillSignal = this.playerSkillSignal.prop;
        VCamSwitch.Instance.BindPlayer(this.transform);
        player.Init(lv, exp);
        this.localPlayer.prop.Value = player;
    }
}
