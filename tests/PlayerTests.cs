/*
 * One new game checks the level table, movement, healing and its pause, a hit from an enemy and
 * death. 10 experience takes level 0 to 1, raising hp and max hp from 100 to 120 and speed from 5
 * to 6.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : InRoom
{
    [Fact]
    public void LevelTableMoveHealHitAndDeath()
    {
        NewGameInRoom();
        var p = Player;
        Assert.Equal((100f, 100f, 5f, 120), (p.playerHP.Value, p.playerMaxHP.Value, p.m_MoveSpeed, p.playerMoney.Value)); // money 20 + login gold 100
        // The level-up effect object is switched off first, so seeing it active again shows that
        // the level-up played.
        var levelUp = p.GetComponentInChildren<LevelUpTrigger>().anim.gameObject;
        levelUp.SetActive(false);
        p.cfgCtrl.playerExp.Value = 10;
        Assert.Equal((1, 120f, 120f, 6f), (p.cfgCtrl.playerLevel.Value, p.playerHP.Value, p.playerMaxHP.Value, p.m_MoveSpeed));
        Assert.True(levelUp.activeSelf); // the first level-up plays
        Put(At(1, 1));
        Run("move 1 0", "wait 0.25", "move 0 0", "wait 0.1");
        // A quarter second at speed 6 is about 1.5 units, hence the range 1.2 to 1.8.
        Assert.InRange(p.transform.position.x - At(1, 1).x, 1.2f, 1.8f);

        p.playerHP.Value = 50;
        // Waits up to 1.2 s for one heal tick.
        for (int i = 0; i < 60 && p.playerHP.Value == 50; i++) Run("wait 0.02");
        Assert.Equal(52, p.playerHP.Value); // 2 a second
        Assets.gameStatus.gameState.Value = GameState.Pause; // as an ad door walks the player in
        Run("wait 1.1");
        Assert.Equal(52, p.playerHP.Value);
        Assets.gameStatus.gameState.Value = GameState.InLevel;

        p.playerHP.Value = 120;
        // Touching the enemy costs 10 hp, shows a "10" hurt text and raises the shake signal.
        Run("goto Enemy");
        Assert.Equal(110, p.playerHP.Value);
        Assert.Contains(Object.FindObjectsOfType<HurtText>(), t => t.text.text == "10");
        Assert.True(Assets.shakeSignal.prop.Value > 0);
        p.playerHP.Value = 0;
        Assert.Equal(GameState.EndLose, State);
    }
}
