namespace Joker.Droid.Utils
{
	/// <summary>
	/// Views import this namespace for Android helpers; none are called yet.
	/// </summary>
	internal static class NamespaceMarker
	{
	}
}
