/*
 * Loads an XML test configuration through Init and exposes its sections as static properties, each
 * built on first read and cached after that. Init has to run first, since every getter
 * dereferences configXML. Enum-keyed sections take each key from a child's local name, so a name
 * that is not an enum member throws in Enum.Parse.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace ODataRegression.Framework.Core.Shared
{
    public static class TestConfigReader
    {
        private static string testConfigFileName;

        private static XmlDocument configXML;

        private static XmlNodeList urlMapper;

        public static XmlNodeList UrlMapperActions
        {
            get
            {
                if (urlMapper == null)
                {
                    // ChildNodes is kept unfiltered, so comments under MappingActions are
                    // included; a missing section throws NullReferenceException.
                    urlMapper = configXML.DocumentElement.SelectSingleNode(xpathURLMapperActionList).ChildNodes;
                }

                return urlMapper;
            }
        }

        public static Dictionary<ODataTestNames, XmlAttributeCollection> RequestedODataTest
        {
            get
            {
                if (requestedODataTest == null)
                {
                    requestedODataTest = new Dictionary<ODataTestNames, XmlAttributeCollection>();

                    XmlNode testTypes = configXML.DocumentElement.SelectSingleNode(xpathTestTypeSettings);

                    foreach (XmlNode testType in testTypes.ChildNodes)
                    {
                        if (testType.NodeType == XmlNodeType.Element)
                        {
                            // Convert.ToBoolean accepts only true or false text, in any case:
                            // <OrderBy>true</OrderBy> adds key OrderBy with that element's
                            // attributes, <Filter>false</Filter> is left out, and text such as 1
                            // throws FormatException.
                            if (Convert.ToBoolean(testType.InnerText))
                            {
                                // This goes through the property, not the field, which works
                                // because the field is already assigned, so the getter hands back
                                // the same dictionary; a repeated element name makes Add throw.
                                RequestedODataTest.Add(
                                                        (ODataTestNames)Enum.Parse(typeof(ODataTestNames), testType.LocalName),
                                                        testType.Attributes);
                            }
                        }
                    }
                }
                return requestedODataTest;
            }
        }

        public static Dictionary<TestEngineSettingsTypes, string> TestEngineSettings
        {
            get
            {
                if (testEngineSettings == null)
                {
                    testEngineSettings = new Dictionary<TestEngineSettingsTypes, string>();


                    // A missing TestEngineSettings section leaves this null and the loop throws,
                    // whereas the result and iteration sections fall back to empty collections.
                    XmlNode engineSettingsNode = configXML.DocumentElement.SelectSingleNode(xpathTestEngineSettings);


                    foreach (XmlNode engineSetting in engineSettingsNode.ChildNodes)
                    {
                        if (engineSetting.NodeType == XmlNodeType.Element)
                        {
                            testEngineSettings.Add((TestEngineSettingsTypes)Enum.Parse(typeof(TestEngineSettingsTypes), engineSetting.LocalName), engineSetting.InnerText);
                        }

                    }

                }
                return testEngineSettings;
            }
        }



        public static XmlNodeList ServicesEndPoints
        {
            get
            {
                if (servicesEndPoints == null)
                {
                    servicesEndPoints = configXML.DocumentElement.SelectSingleNode(xpathServiceRoot).ChildNodes;
                }

                return servicesEndPoints;
            }
        }

        public static Dictionary<TestResultSettingsTypes, string> TestResultSettings
        {
            get
            {
                if (testResultSettings == null)
                {
                    testResultSettings = new Dictionary<TestResultSettingsTypes, string>();

                    XmlNode testResultSettingNode = configXML.DocumentElement.SelectSingleNode(xpathTestResultSettings);
                    if (testResultSettingNode != null)
                    {
                        foreach (XmlNode testResultSetting in testResultSettingNode.ChildNodes)
                        {
                            // Only comments are skipped here, not every non-element node, so any
                            // other child kind reaches Enum.Parse with its node name.
                            if (testResultSetting.NodeType != XmlNodeType.Comment)
                            {
                                testResultSettings.Add((TestResultSettingsTypes)Enum.Parse(typeof(TestResultSettingsTypes), testResultSetting.LocalName), testResultSetting.InnerText);
                            }
                        }
                    }

                }
                return testResultSettings;
            }
        }

        public static List<XmlNode> IterationSettings
        {
            get
            {
                if (iterationSettings == null)
                {
                    iterationSettings = new List<XmlNode>();


                    // RepeatCount sits under IterationSettings, so that element is also in this
                    // list.
                    XmlNode iterationNode = configXML.DocumentElement.SelectSingleNode(xpathIterationSettings);

                    if (iterationNode != null)
                    {
                        foreach (XmlNode setting in iterationNode.ChildNodes)
                        {
                            if (setting.NodeType == XmlNodeType.Element)
                            {
                                iterationSettings.Add(setting);
                            }
                        }
                    }
                }
                return iterationSettings;
            }
        }

        public static long RepeatCount
        {
            get
            {
                // -1 marks the value as unread; it is set to 0 before the lookup so a missing node
                // gives 0 and is not searched again, while <RepeatCount>3</RepeatCount> gives 3.
                if (repeatCount < 0)
                {
                    repeatCount = 0;

                    XmlNode repeatCountNode = configXML.DocumentElement.SelectSingleNode(xPathRepeatCount);

                    if (repeatCountNode != null)
                    {
                        repeatCount = Convert.ToInt32(repeatCountNode.InnerText);
                    }
                }
                return repeatCount;
            }
        }


        public static void Init(string xmlConfigFile)
        {
            // While isInitComplete is false, every call reloads the file; results the properties
            // have already cached keep what they read before.
            if (!isInitComplete)
            {
                testConfigFileName = xmlConfigFile;

                // Create XML document and load config file
                configXML = new XmlDocument();
                configXML.Load(testConfigFileName);
            }
        }

        /// <summary>
        /// The leading // matches the first element of that name anywhere in the document; static
        /// initializers run before the class is first used, so declaring them after the properties
        /// is fine.
        /// </summary>
        private static string xpathTestTypeSettings = "//TestTypeSettings";

        private static string xpathIterationSettings = "//IterationSettings";

        private static string xpathTestEngineSettings = "//TestEngineSettings";

        private static string xpathTestResultSettings = "//TestResultSettings";

        private static string xpathServiceRoot = "//ServiceRoot";

        private static string xpathURLMapperActionList = "//URLMapperSettings/MappingActions";

        private static string xPathRepeatCount = "//IterationSettings/RepeatCount";

        private static bool isInitComplete = false;


        private static Dictionary<TestEngineSettingsTypes, string> testEngineSettings = null;

        private static XmlNodeList servicesEndPoints = null;

        private static Dictionary<TestResultSettingsTypes, string> testResultSettings = null;

        private static List<XmlNode> iterationSettings = null;

        private static Dictionary<ODataTestNames, XmlAttributeCollection> requestedODataTest = null;

        private static int repeatCount = -1;
    }
}
