/*
 * Stores the same five int fields as SkillDataData (Level, Fireball, Fireball2, Giantfireball and
 * Rageblast) in a separate serializable type, so moving values from one to the other means copying
 * each property.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SkillGoldData
{
    [SerializeField]
    private int level;
    [SerializeField]
    private int fireball;
    [SerializeField]
    private int fireball2;
    [SerializeField]
    private int giantfireball;
    [SerializeField]
    private int rageblast;

    /// <summary>
    /// Setters accept any int, including zero and negatives; no range is enforced here, so callers
    /// must check any limits.
    /// </summary>
    [ExposeProperty]
    public int Level
    {
      get { return level; }
      set { level = value; }
    }

    [ExposeProperty]
    public int Fireball
    {
      get { return fireball; }
      set { fireball = value; }
    }

    [ExposeProperty]
    public int Fireball2
    {
      get { return fireball2; }
      set { fireball2 = value; }
    }

    [ExposeProperty]
    public int Giantfireball
    {
      get { return giantfireball; }
      set { giantfireball = value; }
    }

    [ExposeProperty]
    public int Rageblast
    {
      get { return rageblast; }
      set { rageblast = value; }
    }
}
