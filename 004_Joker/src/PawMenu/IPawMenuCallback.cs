/*
 * Receives the action type of a menu entry when it is clicked.
 */
namespace Joker.PawMenu
{
    public interface IPawMenuCallback
    {
        void OnPawItemClicked(PawMenuType type);
    }
}
