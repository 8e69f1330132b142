/*
 * Rewrites query URLs with mapping actions read once from configuration. The static constructor
 * caches the action nodes, and ApplyConfigMappingActions runs each one through a reflection-based
 * string helper. It then tidies the ampersands. Every test factory passes its query URL through
 * here before adding a test.
 */
using System;
using System.Linq;
using System.Xml;

namespace ODataRegression.Framework.Core.Shared
{
    /// <summary>
    /// applys URL mapping action to the URL
    /// </summary>
    public static class URLMappers
    {
        /// <summary>
        /// contains list of action to be performed on the URL
        /// </summary>
        static System.Xml.XmlNodeList urlMappingActions;

        #region Public Methods
        /// <summary>
        /// Loads the url mapping actions from the config file
        /// </summary>
        static URLMappers()
        {
            // A static constructor runs once per application domain, so later changes to the
            // configuration are not seen.
            urlMappingActions = ODataRegression.Framework.Core.Shared.TestConfigReader.UrlMapperActions;
        }

        /// <summary>
        /// performs the URL mapping actions on the URL 
        /// </summary>
        /// <param name="url">URL to changed</param>
        /// <returns>Returns the updated URL</returns>   
        public static string ApplyConfigMappingActions(string url)
        {
                // Actions run in configuration order, and each one receives the URL produced by
                // the one before it.
                foreach (XmlNode action in urlMappingActions)
                {
                    url = ODataRegression.Framework.Core.Shared.StringHelpers.ExecuteStringFunctionViaReflection(action, url);
                }

                // For example, "Orders?$select=A&&$top=1&" becomes "Orders?$select=A&$top=1". A
                // single Replace pass turns "&&&" into "&&", not "&".
                url = url.Replace("&&", "&");
                if (url.EndsWith("&"))
                {
                    url = url.Substring(0, url.Length - 1);
                }

                return url;
        }

        #endregion
    }
}
