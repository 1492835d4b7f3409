/*
 * Holds a league player type and a group pair as two public fields.
 */
using System;

public class Serializer
{
    public LeaguePlayers.Type newType;
    public LeaguePlayers.Groups newGroups;
}
