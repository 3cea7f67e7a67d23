/*
 * Holds the Parse application id, REST key and server base URL that API reads.
 */
using ServiceManager;

namespace ServiceManager
{
    public class APISettings : Singleton<APISettings>
    {
        public string ParseApplicationID;

        public string ParseRestAPIKey;

        public string ParseServerUrl = "https://api.parse.com/1/";
    }
}
