/*
 * Tracks chapter progress. mapLevel always follows chapterNum through a clamped lookup, and each
 * chapter change resets travelBossCount. Init must run before mapLevel is read.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "LevelModel", menuName = "Player/LevelModel", order = 0)]
public class LevelModel : ScriptableObject
{
    public IntReactiveProperty chapterNum;
    public IntReactiveProperty travelBossCount;
    public OneLevel[] levels;
    public ReactiveProperty<OneLevel> mapLevel;

    public void Init()
    {
        mapLevel = chapterNum.Select(n => GetLevel(n)).ToReactiveProperty();
        chapterNum.Subscribe(c=> OnChapterChange(c));
        // Forcing the notify fires both subscriptions even when the chapter is already 0, so
        // mapLevel is set and the travel count is reset.
        chapterNum.SetValueAndForceNotify(0);
    }

    private void OnChapterChange(int n)
    {
        travelBossCount.Value = 0;
    }

    OneLevel GetLevel(int chapter)
    {
        // With 3 levels, chapter 5 still reads levels[2]; IsEnd tells such chapters apart.
        int index = Mathf.Clamp(chapter, 0, levels.Length - 1);
        return levels[index];
    }

    public bool IsEnd()
    {
        return this.chapterNum.Value >= levels.Length;
    }

    public void ChangeTravelTime()
    {
        travelBossCount.Value += 1;
        // Once the count reaches the level's door count, the chapter advances and OnChapterChange
        // resets the count to 0.
        if (mapLevel.Value.IsNextChapter(travelBossCount.Value))
        {
            chapterNum.Value += 1;
        }
    }

    public MapManager GetGameMap()
    {
        int travelTime = this.travelBossCount.Value;
        var mapCfg = this.mapLevel.Value.GetMapDoorCfg(travelTime);
        return mapCfg.RandomMap();
    }
}
