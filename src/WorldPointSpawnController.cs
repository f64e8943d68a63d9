using System.Xml.Serialization;
using UnityEngine;

public class WorldPointSpawnController : SpawnController
{
   
    //this determines what kind of world point to use and how to register it
    public WorldPointType worldPointType = WorldPointType.StageCenter; 

    //this determines how to compute the target world point
    public enum WorldPointTargetType
    {
        [XmlEnum(Name = "attacker_team")]
        AttackerTeam,
        [XmlEnum(Name = "enemy_team")]
        EnemyTeam,
        [XmlEnum(Name = "stage_center")]
        StageCenter,
        [XmlEnum(Name = "none")]
        None
    }

    //this is what the world point type is
    public enum WorldPointType
    {
        PlayerTeam, //the player's team center
        OpponentTeam, //the opponents center
        StageCenter, //the stage center, updated per stage begin
        RunReference, //the reference point of the run, for the whole run
        None //did not resolve or not applicable

    }

    //resolve world point type given a world point target type
    public static WorldPointType worldPointTypeFromWorldPointTargetType(WorldPointTargetType targetType, Character attacker)
    {
        switch (targetType)
        {
            case WorldPointTargetType.None:
                return WorldPointType.None;
            case WorldPointTargetType.AttackerTeam:
                // Attacker-relative: a player-side attacker maps to PlayerTeam, any other side to
                // OpponentTeam. Needs a non-null attacker.
                return Character.IsSameTeam(attacker.teamType, Team.TeamType.Player) ? WorldPointType.PlayerTeam : WorldPointType.OpponentTeam;
            case WorldPointTargetType.EnemyTeam:
                // The mirror of AttackerTeam: a player-side attacker gets the opponent center,
                // anyone else gets the player center.
                return Character.IsSameTeam(attacker.teamType, Team.TeamType.Player) ? WorldPointType.OpponentTeam : WorldPointType.PlayerTeam;
            case WorldPointTargetType.StageCenter:
                return WorldPointType.StageCenter;

        }

        //if you see this, its an error
        RxLog.Warning("worldPointTypeFromWorldPointTargetType didn't return anything, so defaulting to StageCenter ", RxLog.ReportingMethod.LocalOnly);
        // Only reached for a target type with no case above; the caller still gets a usable point
        // rather than None.
        return WorldPointType.StageCenter;
    }


    /// <summary>
    /// Registration happens in setup(), so the point is ready before any Start() that looks up
    /// spawners.
    /// </summary>
    private void Awake()
    {
        setup();
    }

}
