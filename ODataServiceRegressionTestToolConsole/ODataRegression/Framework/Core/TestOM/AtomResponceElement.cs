/*
 * Plain data holders for an Atom response: a Feed keeps a URL, a count and a list of response
 * elements, each element holds a list of properties, and each property has a name, an
 * AtomDataTypes type, a string value and a bag of extra attributes.
 */
using System;
using System.Collections.Generic;
using ODataRegression.Framework.Core.Shared;

namespace ODataRegression.Framework.Core.TestOM
{
    /// <summary>
    /// All Properites defined in Atom Feed returned
    /// by OData service for an entity
    /// </summary>
    class AtomResponceElement
    {
        /// <summary>
        /// Initialized at declaration, so each instance starts with an empty list that callers add
        /// to.
        /// </summary>
        public List<AtomResponceElementProperty> Properties = new List<AtomResponceElementProperty>();
    }

    class Feed
    {
        /// <summary>
        /// Has no access modifier, so it is private and is only set by the constructor.
        /// </summary>
        string Url;

        /// <summary>
        /// Stored on its own; nothing here keeps it in step with the size of Responces.
        /// </summary>
        public long Count;

        public List<AtomResponceElement> Responces = new List<AtomResponceElement>();

        public Feed(string url)
        {
            Url = url;
        }

        void LoadFeedFromUrl()
        {
 
        }
    }

    class AtomResponceElementProperty
    {
        public string Name;

        public AtomDataTypes DataType;

        public string Value;

        /// <summary>
        /// Keys use the default case-sensitive string comparer and values are untyped, so readers
        /// must cast them.
        /// </summary>
        public Dictionary<string, object> ExtendedAttributes = new Dictionary<string, object>();
        
        /// <summary>
        /// The parameters share the field names, so inside this constructor Name, DataType and
        /// Value mean the parameters and the fields are reached through this.
        /// </summary>
        public AtomResponceElementProperty(string Name, AtomDataTypes DataType, string Value)
        {

        }

        public string FormatedValueString
        {
            get
            {
                switch(DataType)
                {
                     case AtomDataTypes.Binary :
                        break;
                    case AtomDataTypes.Boolean:
                        break;
                    case AtomDataTypes.Byte:
                        break;
                    case AtomDataTypes.DateTime:
                        break;
                    case AtomDataTypes.DateTimeOffset:
                        break;
                    case AtomDataTypes.Decimal :
                        break;
                    case AtomDataTypes.Double :
                        break;
                    case AtomDataTypes.Float :
                        break;
                    case AtomDataTypes.Guid:
                        break;
                    case AtomDataTypes.Int16 :
                        break;
                    case AtomDataTypes.Int32 :
                        break;
                    case AtomDataTypes.Int64 :
                        break;
                    case AtomDataTypes.SByte :
                        break;
                    case AtomDataTypes.String :
                        break;
                    case AtomDataTypes.Time:
                        break;
                }

                return null;
            }

        }
    }


}
