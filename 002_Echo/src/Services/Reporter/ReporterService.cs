using System;
using System.Collections.Generic;
using System.Linq;


namespace Echo.Services.Reporter
{
    /// <summary>
    /// Holds one reporter per type name.
    /// </summary>
    public class ReporterService : IReporterService
    {
        public Dictionary<string, object> m_Reporters;

        public ReporterService()
        {
            m_Reporters = new Dictionary<string, object>();
        }

        /// <summary>
        /// Keyed by the static type argument, not the runtime type; attaching a second reporter
        /// under the same name throws.
        /// </summary>
        public void Attach<T>(T reporter)
        {
            m_Reporters.Add(typeof(T).Name, reporter);
        }

        public T Provide<T>()
        {
            try
            {
                string reporter_key = typeof(T).Name;
                // Picks the longest key contained in the requested type name, so
                // "IRequestReporterHandler" matches a key "RequestReporterHandler". Any failure,
                // including no match or a bad cast, returns default.
                KeyValuePair<string, object> reporter = m_Reporters.Where(x => reporter_key.Contains(x.Key)).OrderByDescending(x => x.Key.Length).First();
                return (T)reporter.Value;
            }
            catch(Exception)
            {

            }
            return default(T);
        }
    }
}
