/*
 * Holds public country and language code fields with preset values that callers can read or
 * overwrite.
 */
namespace ODataTestFrameworkCore.shared
{
    public class ParameterResolver
    {
        public string DefaultCountry = "AU";

        public string DefaultLanguage = "EN-EN";

        public string OUSCountry = "AU";

        public string OUSLanguage = "IT-IT";

        public ParameterResolver(string TestConfigurationFileName)
        {

        }
    }
}
