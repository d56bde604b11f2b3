/// <summary>
/// The kinds of buff a pickup can grant, with None meaning none.
/// </summary>
public enum BuffPickupType { None, Speed, Googles, Knife }
