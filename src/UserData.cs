/*
 * Holds eight int values for a user: Level, Hp, Mp, Att, Dex, and three values named
 * Expfornextlevel, Expfornextlevel2 and Expintervalfornextlevel. Each is a Unity-serialized
 * private field behind a plain get/set property, so nothing here computes or checks any relation
 * between the values.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UserData
{
    [SerializeField]
    private int level;
    [SerializeField]
    private int hp;
    [SerializeField]
    private int mp;
    [SerializeField]
    private int att;
    [SerializeField]
    private int dex;
    /// <summary>
    /// The three exp fields are independent, and setting one never updates the others. Code that
    /// keeps them consistent must assign each one itself.
    /// </summary>
    [SerializeField]
    private int expfornextlevel;
    [SerializeField]
    private int expfornextlevel2;
    [SerializeField]
    private int expintervalfornextlevel;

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
    public int Expfornextlevel
    {
      get { return expfornextlevel; }
      set { expfornextlevel = value; }
    }

    [ExposeProperty]
    public int Expfornextlevel2
    {
      get { return expfornextlevel2; }
      set { expfornextlevel2 = value; }
    }

    [ExposeProperty]
    public int Expintervalfornextlevel
    {
      get { return expintervalfornextlevel; }
      set { expintervalfornextlevel = value; }
    }
}
