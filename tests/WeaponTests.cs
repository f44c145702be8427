/*
 * InRoom starts a new game with the ad door hidden and gives positions relative to the current
 * map's born point. The weapon tests use it to check picking up, switching, throwing and the
 * boomerang's return, auto-aim against hand focus, how the fire axis is packed into two bytes, and
 * the bow's spread of bullets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start room of a new game: 4 cells or more each way from the born point; its ad door taken away.</summary>
public abstract class InRoom : Play
{
    protected static void NewGameInRoom()
    {
        NewGame();
        Find("AdDoor")?.SetActive(false);
    }

    /// <summary>
    /// Offsets are taken from the born point of the map on top of the dispatch stack.
    /// </summary>
    protected static Vector3 At(float x, float y) => GameManager.Instance.mapDispatch.mapStack.Peek().bornPt.position + new Vector3(x, y);

    /// <summary>
    /// The Rigidbody2D is moved as well, so the body starts its next physics step at the new point.
    /// </summary>
    protected static void Put(Vector3 at)
    {
        Player.transform.position = at;
        Player.GetComponent<Rigidbody2D>().position = at;
    }
}

public class WeaponTests : InRoom
{
    [Fact]
    public void PickUpSwitchThrowAndBoomerangComesBack()
    {
        NewGameInRoom();
        Put(At(1.5f, 2));
        var wm = Player.weaponManager;
        // A second gun raises the one the game starts with to 2.
        wm.AddWeapon(Assets.gun, 1);
        Assert.Equal(2, wm.weapon.Value.num.Value);
        wm.AddWeapon(Assets.trident, 1);
        Run("click WeaponSlot2");
        Assert.Same(Assets.trident, wm.weapon.Value.cfg);
        // With the trident selected, the boomerang takes its slot, leaving Gun and Boomerang, and
        // the trident is dropped on the map.
        wm.AddWeapon(Assets.boomerang, 1);
        Assert.Equal(new[] { "Gun", "Boomerang" }, wm.weaponList.Select(w => w.cfg.name));
        Assert.Same(Assets.boomerang, wm.weapon.Value.cfg);
        Assert.Contains(Object.FindObjectsOfType<ItemOnMap>(), i => i.cfg == Assets.trident);

        Assets.handFocus.prop.Value = true;
        // Aiming right and then letting go throws the boomerang, which 0.45 s later must be over 4
        // units to the right.
        Run("wait 0.3", "aim 1 0", "aim 0 0", "wait 0.45");
        var b = Object.FindObjectOfType<BoomerangBullet>();
        Assert.True(b.transform.position.x > Player.transform.position.x + 4);
        Run("wait 1.3"); // back before its 2 s vanish time
        Assert.False(b.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false, 5f)]
    [InlineData(true, 10f)]
    public void AutoAimShootsTheNearestEnemyUnlessHandFocus(bool hand, float hp)
    {
        NewGameInRoom();
        // The enemy is 3 units to the right while the aim points up. Auto-aim hits it, taking 10
        // hp to 5, and with hand focus the shot goes up into a wall.
        Assets.handFocus.prop.Value = hand;
        Put(At(0.5f, 2));
        var enemy = Object.Instantiate(Assets.enemy.enemyPrefab, At(3.5f, 2), Quaternion.identity);
        Run("aim 0 1", "wait 0.3", "aim 0 0");
        bool wall = false;
        // The wall hit is looked for every 0.02 s for 0.8 s, in case its effect does not stay
        // long.
        for (int i = 0; i < 40; i++) { Run("wait 0.02"); wall |= Find("HitWall") != null; }
        Assert.Equal(hp, enemy.hp);
        Assert.Equal(hand, wall);
    }

    [Theory]
    [InlineData(0.5f, -1f, 0.5f, -1f)]
    [InlineData(0.333f, 0.127f, 0.33f, 0.13f)]
    [InlineData(1.5f, 0f, -1.06f, 0f)]
    public void FireAxisIsPackedIntoTwoBytes(float x, float y, float ex, float ey)
    {
        Start();
        Assets.fireAxis.prop.Value = new Vector2(x, y);
        Assert.Equal(new Vector2(ex, ey), Player.weaponManager._FireAxis.Value);
    }

    [Theory]
    [InlineData(3, 15f, new[] { -15f, 0f, 15f })]
    [InlineData(2, 10f, new[] { -5f, 5f })]
    [InlineData(1, 15f, new[] { 0f })]
    public void BowFiresAFanCentredOnTheAim(int n, float angle, float[] angles)
    {
        NewGame();
        // These edit the shared trident asset. n bullets are spread angle degrees apart around the
        // aim: 3 at 15 gives -15, 0 and 15, and 2 at 10 gives -5 and 5.
        Assets.trident.numPerFire = n;
        Assets.trident.angleBetweenBullet = angle;
        Assets.handFocus.prop.Value = true;
        Player.weaponManager.AddWeapon(Assets.trident, 1);
        Run("click WeaponSlot2", "wait 0.3", "aim 1 0", "aim 0 0");
        // DeltaAngle maps each z rotation into the range -180 to 180, so that -15 is not read as
        // 345.
        Assert.Equal(angles, Object.FindObjectsOfType<PlayerBullet>().Where(b => b.name.StartsWith("Trident"))
            .Select(b => Mathf.Round(Mathf.DeltaAngle(0, b.transform.eulerAngles.z))).OrderBy(a => a));
    }
}
