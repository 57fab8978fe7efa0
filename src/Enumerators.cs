/// <summary>
/// Small state enums for sizing, pathfinding, danger kinds and behaviour states.
/// </summary>
public enum SizedStates {
    NORMAL,
    FADING,
    STILL,
    DEAD
}

public enum PathfinderType {
    GridBased,
    WaypointBased
}

public enum DangerStates {
    FOOD,
    FIGHT,
    KILLER
}

public enum State {
    ROAM,
    ATTACK,
    FLEE,
    DEAD
}
