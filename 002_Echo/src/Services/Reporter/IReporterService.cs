namespace Echo.Services.Reporter
{
    /// <summary>
    /// An IReporterService provides the possibility to attach a reporter which is used to represent what is happening in the system.
    /// </summary>
    public interface IReporterService
    {
        /// <summary>
        /// Attach the specified reporter to the serivce.
        /// </summary>
        /// <param name="reporter">Reporter.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        void Attach<T>(T reporter);

        /// <summary>
        /// Provide the specified reporter from the serivce.
        /// </summary>
        /// <returns>The provide.</returns>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        T Provide<T>();
    }
}
