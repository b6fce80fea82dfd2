/// <summary>
/// Enumerations naming base owners, pause state, troop sides, and troop or base kinds.
/// </summary>
public enum baseSide {neutral, captured, enemy, outlander}
public enum Page {PLAY, PAUSE}
public enum troopSide {player, enemy, outlander}
public enum troopType {ground, aerial}
public enum baseType {ground, aerial}
