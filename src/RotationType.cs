/// <summary>
/// The two steering modes that Rotation chooses between.
/// </summary>
public enum RotationType { Gyro, Touch }
