/*
 * Holds a Stage number, eleven more int values named Treeman1, Treeman2, Treeman3, Archer, Sword,
 * Magic, Troll, Magic3, Magic2, Troll2 and Kingflag, and a Location string. Each is a private
 * field that Unity serializes, with a get/set property that only returns or assigns it. Nothing
 * relates one value to another, so the class stores data and enforces nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StagesMonsterData
{
    [SerializeField]
    private int stage;
    [SerializeField]
    private int treeman1;
    [SerializeField]
    private int treeman2;
    [SerializeField]
    private int treeman3;
    [SerializeField]
    private int archer;
    [SerializeField]
    private int sword;
    [SerializeField]
    private int magic;
    [SerializeField]
    private int troll;
    /// <summary>
    /// The fields are declared magic3 before magic2. Unity matches serialized data by field name,
    /// not by order, so reordering them is harmless but renaming them is not.
    /// </summary>
    [SerializeField]
    private int magic3;
    [SerializeField]
    private int magic2;
    [SerializeField]
    private int troll2;
    [SerializeField]
    private int kingflag;
    /// <summary>
    /// Location is the only reference-typed member. An instance built with new has it null until it
    /// is assigned, while every int starts at zero, so code that reads it should handle null.
    /// </summary>
    [SerializeField]
    private string location;

    [ExposeProperty]
    public int Stage
    {
      get { return stage; }
      set { stage = value; }
    }

    [ExposeProperty]
    public int Treeman1
    {
      get { return this.treeman1; }
      set { this.treeman1 = value; }
    }

    [ExposeProperty]
    public int Treeman2
    {
      get { return this.treeman2; }
      set { this.treeman2 = value; }
    }

    [ExposeProperty]
    public int Treeman3
    {
      get { return this.treeman3; }
      set { this.treeman3 = value; }
    }

    [ExposeProperty]
    public int Archer
    {
      get { return this.archer; }
      set { this.archer = value; }
    }

    [ExposeProperty]
    public int Sword
    {
      get { return this.sword; }
      set { this.sword = value; }
    }

    [ExposeProperty]
    public int Magic
    {
      get { return magic; }
      set { magic = value; }
    }

    [ExposeProperty]
    public int Troll
    {
      get { return troll; }
      set { troll = value; }
    }

    [ExposeProperty]
    public int Magic3
    {
      get { return this.magic3; }
      set { this.magic3 = value; }
    }

    [ExposeProperty]
    public int Magic2
    {
      get { return this.magic2; }
      set { this.magic2 = value; }
    }

    [ExposeProperty]
    public int Troll2
    {
      get { return this.troll2; }
      set { this.troll2 = value; }
    }

    [ExposeProperty]
    public int Kingflag
    {
      get { return kingflag; }
      set { kingflag = value; }
    }

    [ExposeProperty]
    public string Location
    {
      get { return location; }
      set { location = value; }
    }
}
