/*
 * Holds a mission's outcome, with winner defaulting to true.
 */
using UnityEngine;

public class MissionCompleteData {
    public bool winner = true;
}
