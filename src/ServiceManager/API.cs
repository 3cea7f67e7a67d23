/*
 * Builds the Parse REST request headers and class endpoint URLs once, when the type is first
 * initialized, from APISettings.Instance; later changes to those settings don't reach these static
 * values.
 */
using System.Collections.Generic;

namespace ServiceManager
{
    public class API
    {
        static readonly Dictionary<string, string> parseHeaders = new Dictionary<string, string>()
        {
            { "X-Parse-Application-Id", APISettings.Instance.ParseApplicationID},
            { "X-Parse-REST-API-Key", APISettings.Instance.ParseRestAPIKey },
        };        

        /// <summary>
        /// Refers to the same dictionary object as parseHeaders, not a separate one.
        /// </summary>
        public static readonly Dictionary<string, string> ParseHeaders = parseHeaders;

		public static readonly string GET_SETTINGS_URL = APISettings.Instance.ParseServerUrl + "classes/Settings/";	     
		public static readonly string USER_DATA_URL = APISettings.Instance.ParseServerUrl + "classes/UserData/";	     
        public static readonly string PURCHASED_DATA_URL = APISettings.Instance.ParseServerUrl + "classes/IAP/";  

    }
}
