/*
 * Lists the icons a menu entry can show; Unknown is the zero value, so it is the default.
 */
namespace Joker.PawMenu
{
    public enum PawMenuIcon
    {
        Unknown,

        Plus,
        Check,
        Cross,
        Back,
        Edit,
        Flag,
        Envelope,
        Images,
        People,
        Question,
        ManWithDog,
        Trash,
        Camera,
        Photo
    }
}
