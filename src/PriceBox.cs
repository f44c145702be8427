/*
 * Box subclass that adds nothing of its own.
 */
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Utils;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PriceBox : Box
{

}
