/*
 * Holds five int values, Level, Fireball, Fireball2, Giantfireball and Rageblast, as private
 * fields that Unity serializes, and other code reads and writes them through get/set properties
 * that only return or assign the field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SkillDataData
{
    /// <summary>
    /// Unity matches stored values to fields by field name, so renaming any of these fields drops
    /// the values already saved under the old name.
    /// </summary>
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
