namespace Common.Utils
{
	/// <summary>
	/// The curves Easing.Ease knows; Linear is the default of an unset field.
	/// </summary>
	public enum EaseType
	{
		Linear,
		OutBack
	}
}
