/*
 * Holds eight serialized int values, Level, Hp, Att, Dex, Exp, Gold, Levelupgold and Score, behind
 * pass-through properties. treeman2Data and treeman3Data declare the same members as distinct
 * types, so code handling all three cannot work through one shared type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class treeman1Data
{
    [SerializeField]
    private int level;
    /// <summary>
    /// Hp holds any int assigned to it, with no clamping at zero or below.
    /// </summary>
    [SerializeField]
    private int hp;
    [SerializeField]
    private int att;
    [SerializeField]
    private int dex;
    [SerializeField]
    private int exp;
    [SerializeField]
    private int gold;
    [SerializeField]
    private int levelupgold;
    [SerializeField]
    private int score;

    [ExposeProperty]
    public int Level
    {
      get { return level; }
      set { level = value; }
    }

    [ExposeProperty]
    public int Hp
    {
      get { return hp; }
      set { hp = value; }
    }

    [ExposeProperty]
    public int Att
    {
      get { return att; }
      set { att = value; }
    }

    [ExposeProperty]
    public int Dex
    {
      get { return dex; }
      set { dex = value; }
    }

    [ExposeProperty]
    public int Exp
    {
      get { return exp; }
      set { exp = value; }
    }

    [ExposeProperty]
    public int Gold
    {
      get { return gold; }
      set { gold = value; }
    }

    [ExposeProperty]
    public int Levelupgold
    {
      get { return levelupgold; }
      set { levelupgold = value; }
    }

    [ExposeProperty]
    public int Score
    {
      get { return score; }
      set { score = value; }
    }
}
