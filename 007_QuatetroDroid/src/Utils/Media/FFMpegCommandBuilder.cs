/*
 * Declares a builder class with only an empty constructor, holding no state.
 */
namespace Quatetro.Droid.Utils.Media
{
    public class FFMpegCommandBuilder
    {
        public FFMpegCommandBuilder()
        {
        }
    }
}
