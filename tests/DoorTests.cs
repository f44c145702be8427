/*
 * Tests of the level doors: the exit door's pause and walk to the next door, how doors advance the
 * travel count and chapter and when they save, the multiplayer level model, and the bounds that
 * map a chapter and travel count to a level and a door.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DoorTests : Play
{
    static LevelModel Levels => Assets.levelModel;

    [Fact]
    public void ExitDoorShowsTheAdThenWalksThePlayerToTheNextDoor()
    {
        NewGame();
        Run("goto Exit", "e");
        // Right after e the game is paused with a move input set; 5.5 s later the travel count is
        // 1 and the cut scene reads 1 - 2.
        Assert.Equal(GameState.Pause, State);
        Assert.NotEqual(Vector2.zero, Assets.moveAxis.prop.Value);
        Run("wait 5.5");
        Assert.Equal(1, Levels.travelBossCount.Value);
        Assert.Equal("1 - 2", Object.FindObjectOfType<CutSceneManager>().levelText.text);
    }

    [Fact]
    public void DoorsCountChaptersSaveOnANewOneAndEndAfterTheLast()
    {
        NewGame();
        // Each door is taken from a game map: its cut scene has ended and the next map is in play.
        void Door(bool repeat) { MainManager.Instance.EnterSceneDoor(repeat); Run("wait 4"); }
        // A repeat door keeps travel at 0; the next door makes it 1 without saving; the one after
        // that moves to chapter 1, resets travel and saves chapter 1; two more doors reach the End
        // scene with the player hidden.
        Door(true);
        Assert.Equal(0, Levels.travelBossCount.Value);
        Door(false);
        Assert.Equal(1, Levels.travelBossCount.Value);
        Assert.Equal(0, DataStore.Instance.chapterNum);
        Door(false);
        Assert.Equal(1, Levels.chapterNum.Value);
        Assert.Equal(0, Levels.travelBossCount.Value);
        Assert.Equal(1, DataStore.Instance.chapterNum);
        Door(false);
        Door(false);
        Assert.Equal("End", SceneManager.GetActiveScene().name);
        Assert.False(Player.gameObject.activeSelf);
    }

    [Fact]
    public void MultiplayerDoorsCountOnTheMultiLevelModel()
    {
        NewGame();
        Assets.isSingleMode.prop.Value = false;
        MainManager.Instance.EnterSceneDoor(false);
        Assert.Equal(1, Assets.multiLevelModel.chapterNum.Value);
        Assert.Equal(0, Levels.travelBossCount.Value);
    }

    [Theory]
    [InlineData(0, -1, 0, false)]
    [InlineData(0, 1, 1, false)]
    [InlineData(0, 2, 1, true)]
    [InlineData(1, 9, 1, true)]
    [InlineData(2, 0, 0, false)]
    public void LevelBoundsClampTheDoorAndTheChapter(int chapter, int travel, int door, bool nextChapter)
    {
        NewGame();
        Levels.chapterNum.Value = chapter;
        // Chapters above 1 use the second level entry. Travel below 0 picks door 0 and travel past
        // the last door picks the last one, so travel 9 in chapter 1 gives door 1 and starts the
        // next chapter.
        var level = Levels.levels[Mathf.Min(chapter, 1)];
        Assert.Same(level, Levels.mapLevel.Value);
        Assert.Same(level.MapDoors[door], level.GetMapDoorCfg(travel));
        Assert.Equal(nextChapter, level.IsNextChapter(travel));
        Assert.Equal(chapter >= 2, Levels.IsEnd());
    }
}
