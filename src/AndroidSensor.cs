	/// <summary>
	/// Enumerates Android sensor kinds; the only member is MAGNETIC_FIELD, at zero.
	/// </summary>
	public enum AndroidSensor
{
	MAGNETIC_FIELD
}
