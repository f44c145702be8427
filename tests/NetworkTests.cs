/*
 * Hosts a network game from the menu and checks that the networked player replaces the main
 * player, is followed by the camera, starts with the gun and 100 hp, takes move and aim input, and
 * alone drives the player position signal, even after a second player copy is spawned.
 */
using UnityEngine;
using Xunit;

public class NetworkTests : Play
{
    [Fact]
    public void HostPlayerTakesInputThroughTheNetwork()
    {
        Start();
        Run("wait 0.5", "click Multi", "host", "wait 0.1");
        var p = Player;
        Assert.NotSame(MainPlayer.Instance.player, p);
        Assert.False(MainPlayer.Instance.gameObject.activeSelf);
        Assert.True(p.isLocalPlayer);
        Assert.Same(p.transform, VCamSwitch.Instance.mainVcam.Follow);
        Assert.Equal(Assets.gun, p.weaponManager.weapon.Value.cfg);
        Assert.Equal(100, p.playerHP.Value);
        // Aiming sets both the fire axis and the fire press.
        Run("move 0.5 -1", "aim 1 0.25");
        Assert.Equal(new Vector2(0.5f, -1f), p._MoveAxis.Value);
        Assert.Equal(new Vector2(1f, 0.25f), p.weaponManager._FireAxis.Value);
        Assert.True(p.weaponManager._FirePress.Value);
        Run("move 0 0", "wait 0.1");
        Assert.Equal(Vector2.zero, p._MoveAxis.Value);
        Assert.Equal(p.transform.position, Assets.playerPos.prop.Value);
        var network = Object.FindObjectOfType<MyNetworkManager>();
        Object.Instantiate(network.playerPrefab, new Vector3(9, 9, 0), Quaternion.identity); // another player's copy
        Run("wait 0.1");
        // The copy at (9,9) must not take over the position signal.
        Assert.Equal(p.transform.position, Assets.playerPos.prop.Value);
    }
}
