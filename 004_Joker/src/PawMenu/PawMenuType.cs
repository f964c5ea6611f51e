/*
 * Lists menu actions; Unknown is the zero value, so an unset Type reads as Unknown.
 */
namespace Joker.PawMenu
{
    public enum PawMenuType
    {
        Unknown,

        New,
        Delete,
        Deny,
        Add,
        Change,

        Accept,
        Update,
        Edit,
        Send
    }
}
