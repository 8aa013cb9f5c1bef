/*
 * Carries the same seven serialized int fields as StoneDataData (Level, Hp, Mp, Dex, Mprecover,
 * Sword and Gold) with trivial get/set properties. The two classes are unrelated types, so moving
 * values between them means copying each property.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StoneGoldData
{
    /// <summary>
    /// SerializeField makes Unity store these private fields, and it matches saved data by field
    /// name, so renaming a field loses its stored value.
    /// </summary>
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
