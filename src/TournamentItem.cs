/*
 * A ScriptableObject asset holding one tournament's data: group and semi-final player lists,
 * finals, winner, level range, group caps, images, names, a SaveFile reference and Dominated
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class TournamentItem : ScriptableObject
{  
    public List<LeaguePlayers> SemiFinalsA = new List<LeaguePlayers>();
    public List<LeaguePlayers> SemiFinalsB = new List<LeaguePlayers>();
    public LeaguePlayers[] Finals;
    public LeaguePlayers Winner;

    public int Hierarchy;

    public float minLevel, maxLevel;
    public float maxGroupA, maxGroupB;

    public List<LeaguePlayers> GroupA_Players;
    public List<LeaguePlayers> GroupB_Players;

    public Sprite EnemyImage;
    public Sprite PlayerImage;

    public string TournamentCountryName;
    public string TournamentName;

    public SaveFile LocalCopyOfData;
    public bool[] Dominated;
    
    /// <summary>
    /// Unity does not call Start or Update on a ScriptableObject, so these empty methods never run.
    /// </summary>
    void Start()
    {

    }

    void Update()
    {
    
     }

}
