/*
 * Holds one JSON result with an ident string, an integer error code, a complete flag and a mime
 * string, which Newtonsoft maps to the lowercase keys named in the attributes. Each property only
 * reads and writes its private backing field.
 */
namespace Quatetro.Services.Network.Upload
{
    public class IdentJsonResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("ident")]
        public string Ident
        {
            get
            {
                return _Ident;
            }
            set
            {
                _Ident = value;
            }
        }

        /// <summary>
        /// Error stays 0 and Complete stays false when the JSON omits them, since nothing here sets
        /// other defaults.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("error")]
        public int Error
        {
            get
            {
                return _Error;
            }
            set
            {
                _Error = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("complete")]
        public bool Complete
        {
            get
            {
                return _Complete;
            }
            set
            {
                _Complete = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("mime")]
        public string Mime
        {
            get
            {
                return _Mime;
            }
            set
            {
                _Mime = value;
            }
        }

        private string _Mime;
        private bool _Complete;
        private int _Error;
        private string _Ident;
    }
}
