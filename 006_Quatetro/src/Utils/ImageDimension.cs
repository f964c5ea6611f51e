namespace Quatetro.Utils
{
    /// <summary>
    /// Image sizes the web service can deliver, sent as the "dim" query value. The name is width
    /// "x" height in pixels, with a lower-case suffix when the type has one: DIM_640_480 gives
    /// "640x480", DIM_205_205_MIN gives "205x205_min".
    /// </summary>
    public static class ImageDimension
    {
        public enum DIM_Types
        {
            DIM_40_40,
            DIM_200_150,
            DIM_205_205_MIN,
            DIM_250_188,
            DIM_300_400,
            DIM_350_250,
            DIM_400_300,
            DIM_640_480,
            DIM_680_500
        }

        public static string Get_DimType_Name(DIM_Types dimType)
        {
            // Built from the member name: "DIM", width, height and an optional suffix.
            string[] parts = dimType.ToString().Split('_');
            string name = $"{parts[1]}x{parts[2]}";

            return parts.Length > 3 ? $"{name}_{parts[3].ToLowerInvariant()}" : name;
        }
    }
}
