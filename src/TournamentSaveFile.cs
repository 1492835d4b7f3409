/*
 * Serializable data classes for tournament progress with no logic of their own. SaveFile records
 * one tournament's bracket as LeaguePlayers entries for the semi-finals, finals and winner, along
 * with its completed, disqualified and domination flags. UnlockedTournaments records how far
 * unlocking has reached.
 */
using System.Collections.Generic;

[System.Serializable]
public class UnlockedTournaments
{
    public int maximumUnlocked;
}

[System.Serializable]
public class SaveFile
{
    public List<LeaguePlayers> SemiFinalsA;
    public List<LeaguePlayers> SemiFinalsB;
    public LeaguePlayers[] Finals;
    public LeaguePlayers Winner;
    public float minLevel;
    public float maxLevel;
    public float maxGroupA, maxGroupB;
    public int Hierarchy;
    public string Enemyname;
    public int Position;
    public int TournamentID;
    public bool isCompleted;
    public bool isDisqualified;
    public bool[] TournamentDominated;
}

[System.Serializable]
public class LeaguePlayers
{
    public enum Type
    {
        None, Enemy, Player
    };

    public enum Groups
    {
        GroupA, GroupB, SemiFinalA, SemiFinalB, Finals, Winner
    };

    public Type NodeType;
    public string EnemyName;
    public string ImageID;
    public float Level;
    /// <summary>
    /// The bracket stage this entry is in, from the group stage through to Winner.
    /// </summary>
    public Groups CurrentGroup;
    public int Position;
}
