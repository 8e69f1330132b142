/*
 * Two static helpers: one applies a String instance method, named by an XML element, to a string
 * with the element's attribute values as arguments; the other classifies a response payload by its
 * root element's namespace-qualified name.
 */
using System;
using System.Xml.Linq;
using System.Xml;

using ODataRegression.Framework.Core.Shared;

namespace ODataRegression.Framework.Core.Shared
{
    public class StringHelpers
    {
        public static string ExecuteStringFunctionViaReflection(XmlNode item, string inputString)
        {
            object[] arguments;

            string methodName = string.Empty;

            string currentString = inputString;

            Type type = typeof(String);

            // Only element nodes do anything; text, comment or other node kinds return the input
            // string unchanged.
            if (item.NodeType == XmlNodeType.Element)
            {
                arguments = new object[item.Attributes.Count];

                // Attribute values go in document order as strings, so <Replace a="an" b="AN"/>
                // applied to "banana" calls "banana".Replace("an", "AN") and yields "bANANa".
                for (int i = 0; i < item.Attributes.Count; i++)
                {
                    arguments[i] = item.Attributes[i].Value;
                }

                methodName = item.LocalName;


                // Binding looks for a public instance method of String with this local name that
                // takes the string arguments; the result is cast to string, so a method returning
                // another type, such as bool, throws InvalidCastException.
                currentString = (string)type.InvokeMember(
                    methodName,
                    System.Reflection.BindingFlags.InvokeMethod |
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public,
                    null,
                    currentString,
                    arguments);
            }

            return currentString;
        }
    }

    public class PayloadAnalyzer
    {
        public static UriResultType getResultType(XElement payload)
        {
            // The whole qualified name is compared, so a feed element in another namespace falls
            // through to Property, as does any root it does not recognize.
            if (payload.Name == MetaDataOM.ODataNameSpaces.AtomNamespace + "feed")
                return UriResultType.Feed;
            else if ((payload.Name == MetaDataOM.ODataNameSpaces.AtomNamespace + "entry"))
                return UriResultType.Entry;
            else if ((payload.Name == MetaDataOM.ODataNameSpaces.EdmxNamespace + "Edmx"))
                return UriResultType.Metadata;
            else
                return UriResultType.Property;
        }
    }
}
