namespace Joker.Droid.Controls.FAB
{
	/// <summary>
	/// Implementers are told only the direction, not how far the view scrolled.
	/// </summary>
	public interface IScrollDirectionListener
	{

		/**
		 * Invoked whenever the view is scrolled up
		 */
		void OnScrollUp();

		/**
		 * Invoked whenever the view is scrolled down
		 */
		void OnScrollDown();
	}
}
