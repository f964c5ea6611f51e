/*
 * Receives exceptions thrown inside a processing job's loading functions.
 */
using System;

namespace Joker.Job
{
    public interface IOnErrorHandler
    {
        void OnError(System.Exception exception);
    }
}
