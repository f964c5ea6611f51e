using Joker.Utils;

namespace Quatetro.Services
{
    /// <summary>
    /// Delivers the list of results of a finished operation.
    /// </summary>
    public delegate void ResultEventHandler<T>(object sender, ResultEventArgs<T> e);

    /// <summary>
    /// Reports the progress of a running operation.
    /// </summary>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    /// <summary>
    /// Delivers a single value, such as one finished file or a busy flag.
    /// </summary>
    public delegate void TypeEventHandler<T>(object sender, TypeEventArgs<T> e);

    /// <summary>
    /// Reports the exception that stopped an operation.
    /// </summary>
    public delegate void ErrorEventHandler(object sender, ExceptionEventArgs e);
}
