/*
 * Click action kinds numbered 0 to 7; None is 0, so it is the enum's default value.
 */
namespace Quatetro.ViewModels
{
    public enum ClickActionTypes
    {
        None = 0,
        Homepage = 1,
        Email = 2,
        Address = 3,
        Phone = 4,
        Member = 5,
        Animal = 6,
        Premium = 7
    }
}
