using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Utils;
using UnityEngine;
using UnityEngine.UI;

// 各种盒子
public class RandomBox : Box
{
    
   
}
