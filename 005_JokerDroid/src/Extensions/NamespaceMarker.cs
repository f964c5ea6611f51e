namespace Joker.Droid.Extensions
{
	/// <summary>
	/// Views import this namespace for Android extension methods; none are called yet.
	/// </summary>
	internal static class NamespaceMarker
	{
	}
}
