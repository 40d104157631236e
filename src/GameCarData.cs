using System;

/// <summary>
/// A car's driving values, read from the same entries of the car list.
/// </summary>
[Serializable]
public class GameCarData
{
	public string Car_ID;
	public float Move_Speed;
	public float Turn_Speed;
	public int Max_Health;
	public float Max_AccelPower;
}
