using System;
using UnityEngine;

/// <summary>
/// One prize a login day, day 0 first: gold, or one more weapon frame.
/// </summary>
[CreateAssetMenu(fileName = "LoginPrizeCfg", menuName = "Data/LoginPrizeCfg", order = 0)]
public class LoginPrizeCfg : ScriptableObject
{
    public LoginPrize[] prizes;
    public int initWeaponFrame = 2;

    /// <summary>
    /// Frames after n login days: the initial ones plus a frame for each frame prize among the first n.
    /// </summary>
    public int GetInitWeaponFrameNum(int n)
    {
        int num = initWeaponFrame;
        for (int i = 0; i < Mathf.Min(n, prizes.Length); i++)
        {
            if (prizes[i].weaponFrame)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// The 0-based day that gives the k-th extra frame (k from 1), or 0 when no day does.
    /// </summary>
    public int GetFrameCfg(int k)
    {
        for (int i = 0; i < prizes.Length; i++)
        {
            if (prizes[i].weaponFrame && --k == 0)
            {
                return i;
            }
        }
        return 0;
    }
}

[Serializable]
public class LoginPrize
{
    public int gold;
    public bool weaponFrame;
}
