/*
 * Holds seven int values, Level, Hp, Mp, Dex, Mprecover, Sword and Gold, each in a
 * Unity-serialized private field behind a property that passes the value straight through.
 * StoneGoldData declares identical fields, so the two share a shape but not a type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StoneDataData
{
    [SerializeField]
    private int level;
    [SerializeField]
    private int hp;
    [SerializeField]
    private int mp;
    [SerializeField]
    private int dex;
    [SerializeField]
    private int mprecover;
    [SerializeField]
    private int sword;
    [SerializeField]
    private int gold;

    [ExposeProperty]
    public int Level
    {
      get { return level; }
      set { level = value; }
    }

    /// <summary>
    /// There is no clamping: Hp and the other values store whatever int is assigned, zero or
    /// negative included.
    /// </summary>
    [ExposeProperty]
    public int Hp
    {
      get { return hp; }
      set { hp = value; }
    }

    [ExposeProperty]
    public int Mp
    {
      get { return mp; }
      set { mp = value; }
    }

    [ExposeProperty]
    public int Dex
    {
      get { return dex; }
      set { dex = value; }
    }

    [ExposeProperty]
    public int Mprecover
    {
      get { return mprecover; }
      set { mprecover = value; }
    }

    [ExposeProperty]
    public int Sword
    {
      get { return this.sword; }
      set { this.sword = value; }
    }

    [ExposeProperty]
    public int Gold
    {
      get { return gold; }
      set { gold = value; }
    }
}
