/// <summary>
/// The ways to die; their order indexes DeathPostcard.postcards.
/// </summary>
public enum CauseOfDeath { Flood, Seagull, Urchin }
