/*
 * Reactive holder for the local player's PlayerControl. Lv needs prop to be set first, which
 * MainPlayer.Init does.
 */
using UnityEngine;
using UniRx;


[CreateAssetMenu(fileName = "LocalPlayerValue", menuName = "Data/LocalPlayerValue", order = 0)]
public class LocalPlayerValue : ScriptableObject
{
    public ReactiveProperty<PlayerControl> prop = new ReactiveProperty<PlayerControl>();

    public int Lv()
    {
        return prop.Value.cfgCtrl.playerLevel.Value;
    }
}
