/*
 * Builds one XmlNamespaceManager that maps five fixed prefixes to the Atom, app, data-service,
 * metadata and EDMX namespace URIs, so XPath over a loaded feed or metadata document can name
 * those elements. Callers join the exposed prefix strings into expressions such as atom:entry and
 * pass NSManager to SelectNodes.
 */
using System.Xml;

namespace ODataFeedDownLoadTool
{
    public class DSNameSpaces
    {
        string _app;
        string _atom;
        string _meta;
        string _Data;
        string _Edmx;
        XmlNamespaceManager _NSManager;

        public DSNameSpaces(XmlDocument xdoc)
        {
            //setup namespaces
            _app = "app";
            _atom = "atom";
            _meta = "meta";
            _Data = "data";
            _Edmx = "edmx";
            // Built on the document's own name table, so prefix and element names are atomized in
            // the same table the document uses.
            XmlNamespaceManager _nsmanager = new XmlNamespaceManager(xdoc.NameTable);
            _nsmanager.AddNamespace(_app, "http://www.w3.org/2007/app");
            _nsmanager.AddNamespace(_meta, "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata");
            _nsmanager.AddNamespace(_atom, "http://www.w3.org/2005/Atom");
            _nsmanager.AddNamespace(_Data, "http://schemas.microsoft.com/ado/2007/08/dataservices");
            _nsmanager.AddNamespace(_Edmx, "http://schemas.microsoft.com/ado/2007/06/edmx");
            this.NSManager = _nsmanager;

        }
        public string App
        {
            get
            {
                return _app;
            }
            set
            {
                // Here and in the other prefix setters, only the string changes; the manager keeps
                // the prefix registered in the constructor, so a new prefix resolves only once it
                // is added to NSManager.
                _app = value;
            }
        }

        public string Atom
        {
            get
            {
                return _atom;
            }
            set
            {
                _atom = value;
            }
        }

        public string Meta
        {
            get
            {
                return _meta;
            }
            set
            {
                _meta = value;
            }
        }

        public string Data
        {
            get
            {
                return _Data;
            }
            set
            {
                _Data = value;
            }
        }

        public string Edmx
        {
            get
            {
                return _Edmx;
            }
            set
            {
                _Edmx = value;
            }
        }

        public XmlNamespaceManager NSManager
        {
            get
            {
                return _NSManager;
            }
            // Replacing the manager drops the five mappings unless the new one adds them.
            set
            {
                _NSManager = value;
            }
        }
    }
}
