namespace Joker.ViewModels
{
    /// <summary>
    /// Marks the parameter a view model is prepared with when it is navigated to.
    /// </summary>
    public interface IInitParameter
    {
    }
}
