namespace Quatetro.Domains
{
    /// <summary>
    /// A plain latitude/longitude pair, built locally (see BreedPlanning.Geolocation); it is
    /// neither read from JSON nor stored.
    /// </summary>
    public class Location2d
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
