/*
 * Stand-in for the OData service under test, which these machines cannot reach. A small OData
 * (Atom/XML) service on HttpListener whose root URL is its argument, for example
 * http://localhost:8080/Northwind.svc/. It serves the data file beside it and computes every answer
 * from the request: the service document, $metadata, collections as Atom feeds with $top, $skip,
 * $select, $orderby, $filter ("Name ne null" terms joined by "and"), $inlinecount=allpages and
 * server paging, and <collection>/$count. Anything else gets an HTTP error status with a reason.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ODataServiceStandIn
{
    public class Program
    {
        /// <summary>
        /// rows per feed page; a longer answer ends with a next link
        /// </summary>
        private const int PageSize = 5;

        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace App = "http://www.w3.org/2007/app";
        private static readonly XNamespace Meta = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
        private static readonly XNamespace Data = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        private static readonly XNamespace Edmx = "http://schemas.microsoft.com/ado/2007/06/edmx";
        private static readonly XNamespace Edm = "http://schemas.microsoft.com/ado/2008/09/edm";
        private static readonly string[] QueryOptions = { "$top", "$skip", "$select", "$orderby", "$filter", "$inlinecount", "$format" };

        private static XElement data;
        private static string root;

        public static void Main(string[] args)
        {
            root = args[0].EndsWith("/") ? args[0] : args[0] + "/";
            data = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ODataServiceStandIn.Northwind.xml"));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            Console.WriteLine("OData service stand-in serving " + root);
            while (true)
            {
                Answer(listener.GetContext());
            }
        }

        private class ServiceError : Exception
        {
            public int Status;

            public ServiceError(int status, string reason) : base(reason)
            {
                Status = status;
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string body;
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.RawUrl);
            try
            {
                string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring(new Uri(root).AbsolutePath.Length));
                string[] segments = path.Split('/');
                NameValueCollection query = context.Request.QueryString;
                response.ContentType = "application/xml;charset=utf-8";
                if (path == string.Empty)
                {
                    body = ServiceDocument().ToString();
                }
                else if (path == "$metadata")
                {
                    body = Metadata().ToString();
                }
                else
                {
                    XElement set = data.Elements("EntitySet").FirstOrDefault(s => (string)s.Attribute("Name") == segments[0]);
                    // A key segment such as Products(1) matches no set name and gets 404 in this
                    // stub, whereas OData addresses a single entry by its key in parentheses.
                    if (set == null || segments.Length > 2 || (segments.Length == 2 && segments[1] != "$count"))
                    {
                        throw new ServiceError(404, "Resource not found for the segment '" + path + "'");
                    }
                    if (segments.Length == 2)
                    {
                        response.ContentType = "text/plain;charset=utf-8";
                        body = Rows(set, query).Count().ToString();
                    }
                    else
                    {
                        body = Feed(set, query).ToString();
                    }
                }
            }
            catch (ServiceError error)
            {
                response.StatusCode = error.Status;
                response.StatusDescription = error.Message;
                response.ContentType = "text/plain;charset=utf-8";
                body = error.Message;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private static XElement ServiceDocument()
        {
            return new XElement(App + "service", new XAttribute(XNamespace.Xml + "base", root),
                new XAttribute("xmlns", App.NamespaceName), new XAttribute(XNamespace.Xmlns + "atom", Atom.NamespaceName),
                new XElement(App + "workspace", new XElement(Atom + "title", "Default"),
                    data.Elements("EntitySet").Select(set => new XElement(App + "collection",
                        new XAttribute("href", (string)set.Attribute("Name")),
                        new XElement(Atom + "title", (string)set.Attribute("Name"))))));
        }

        private static XElement Metadata()
        {
            string model = (string)data.Attribute("Namespace");
            return new XElement(Edmx + "Edmx", new XAttribute("Version", "1.0"), new XAttribute(XNamespace.Xmlns + "edmx", Edmx.NamespaceName),
                new XElement(Edmx + "DataServices", new XAttribute(XNamespace.Xmlns + "m", Meta.NamespaceName), new XAttribute(Meta + "DataServiceVersion", "1.0"),
                    new XElement(Edm + "Schema", new XAttribute("Namespace", model), new XAttribute("xmlns", Edm.NamespaceName),
                        data.Elements("EntitySet").Select(set => new XElement(Edm + "EntityType", new XAttribute("Name", (string)set.Attribute("EntityType")),
                            new XElement(Edm + "Key", new XElement(Edm + "PropertyRef", new XAttribute("Name", (string)set.Attribute("Key")))),
                            set.Elements("Property").Select(property => new XElement(Edm + "Property",
                                new XAttribute("Name", (string)property.Attribute("Name")), new XAttribute("Type", (string)property.Attribute("Type"))))))),
                    new XElement(Edm + "Schema", new XAttribute("Namespace", model + ".Container"), new XAttribute("xmlns", Edm.NamespaceName),
                        new XElement(Edm + "EntityContainer", new XAttribute("Name", "Entities"), new XAttribute(Meta + "IsDefaultEntityContainer", "true"),
                            data.Elements("EntitySet").Select(set => new XElement(Edm + "EntitySet", new XAttribute("Name", (string)set.Attribute("Name")),
                                new XAttribute("EntityType", model + "." + (string)set.Attribute("EntityType"))))))));
        }

        /// <summary>
        /// the rows that $filter, $orderby, $skip and $top leave, checking every query option
        /// </summary>
        private static IEnumerable<XElement> Rows(XElement set, NameValueCollection query)
        {
            // Any other system query option, such as $expand or $skiptoken, gets 501 in this stub,
            // although OData defines them.
            foreach (string option in query.AllKeys.Where(key => key != null && key.StartsWith("$") && !QueryOptions.Contains(key)))
            {
                throw new ServiceError(501, "Query option " + option + " is not implemented");
            }
            string format = query["$format"];
            // Only atom and xml pass. OData also defines $format=json, which this stub answers
            // with 501.
            if (format != null && format != "atom" && format != "xml")
            {
                throw new ServiceError(501, "$format=" + format + " is not implemented");
            }

            IEnumerable<XElement> rows = Filtered(set, query["$filter"]);

            if (query["$orderby"] != null)
            {
                IOrderedEnumerable<XElement> ordered = null;
                foreach (string term in query["$orderby"].Split(','))
                {
                    string[] words = term.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    XElement property = Property(set, words.Length > 0 ? words[0] : string.Empty);
                    bool descending = words.Length > 1 && words[1] == "desc";
                    if (words.Length > 2 || (words.Length == 2 && words[1] != "asc" && !descending))
                    {
                        throw new ServiceError(400, "Syntax error in $orderby: " + term);
                    }
                    Func<XElement, object> key = row => Value(row, property);
                    ordered = ordered == null
                        ? (descending ? rows.OrderByDescending(key) : rows.OrderBy(key))
                        : (descending ? ordered.ThenByDescending(key) : ordered.ThenBy(key));
                }
                rows = ordered;
            }

            rows = rows.Skip(Count(query, "$skip") ?? 0);
            int? top = Count(query, "$top");
            return top == null ? rows : rows.Take(top.Value);
        }

        private static IEnumerable<XElement> Filtered(XElement set, string filter)
        {
            IEnumerable<XElement> rows = set.Elements("Row");
            if (filter == null)
            {
                return rows;
            }
            foreach (string term in Regex.Split(filter.Trim(), @"\s+and\s+"))
            {
                // Only "Name ne null" terms joined by "and" are understood, and a term keeps the
                // rows that carry the attribute. Every other expression of the OData $filter
                // language, such as eq or or, gets 501 here.
                Match match = Regex.Match(term, @"^(\w+)\s+ne\s+null$");
                if (!match.Success)
                {
                    throw new ServiceError(501, "$filter expression '" + term + "' is not implemented");
                }
                string name = (string)Property(set, match.Groups[1].Value).Attribute("Name");
                rows = rows.Where(row => row.Attribute(name) != null);
            }
            return rows;
        }

        private static int? Count(NameValueCollection query, string option)
        {
            int count;
            if (query[option] == null)
            {
                return null;
            }
            if (!int.TryParse(query[option], NumberStyles.None, CultureInfo.InvariantCulture, out count))
            {
                throw new ServiceError(400, "Invalid value for " + option + ": " + query[option]);
            }
            return count;
        }

        private static XElement Property(XElement set, string name)
        {
            XElement property = set.Elements("Property").FirstOrDefault(p => (string)p.Attribute("Name") == name);
            if (property == null)
            {
                throw new ServiceError(400, "No property '" + name + "' exists in type '" + (string)set.Attribute("EntityType") + "'");
            }
            return property;
        }

        /// <summary>
        /// a row's value of a property, typed so that it sorts as its Edm type does
        /// </summary>
        private static object Value(XElement row, XElement property)
        {
            string value = (string)row.Attribute((string)property.Attribute("Name"));
            switch (value == null ? null : (string)property.Attribute("Type"))
            {
                case null:
                    return null;
                case "Edm.Int32":
                case "Edm.Decimal":
                    return decimal.Parse(value, CultureInfo.InvariantCulture);
                case "Edm.Boolean":
                    return bool.Parse(value);
                default:
                    return value;
            }
        }

        private static XElement Feed(XElement set, NameValueCollection query)
        {
            string name = (string)set.Attribute("Name");
            string key = (string)set.Attribute("Key");
            string entityType = data.Attribute("Namespace").Value + "." + (string)set.Attribute("EntityType");
            List<XElement> properties = set.Elements("Property").ToList();
            if (query["$select"] != null && query["$select"].Trim() != "*")
            {
                properties = query["$select"].Split(',').Select(selected => Property(set, selected.Trim())).ToList();
            }

            List<XElement> rows = Rows(set, query).ToList();
            XElement feed = new XElement(Atom + "feed", new XAttribute(XNamespace.Xml + "base", root),
                new XAttribute("xmlns", Atom.NamespaceName), new XAttribute(XNamespace.Xmlns + "d", Data.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "m", Meta.NamespaceName),
                new XElement(Atom + "title", new XAttribute("type", "text"), name),
                new XElement(Atom + "id", root + name),
                new XElement(Atom + "updated", DateTime.UtcNow.ToString("s") + "Z"),
                new XElement(Atom + "link", new XAttribute("rel", "self"), new XAttribute("title", name), new XAttribute("href", name)));

            string inlineCount = query["$inlinecount"];
            if (inlineCount == "allpages")
            {
                feed.Add(new XElement(Meta + "count", Filtered(set, query["$filter"]).Count()));
            }
            else if (inlineCount != null && inlineCount != "none")
            {
                throw new ServiceError(400, "Invalid value for $inlinecount: " + inlineCount);
            }

            foreach (XElement row in rows.Take(PageSize))
            {
                string id = name + "(" + (string)row.Attribute(key) + ")";
                feed.Add(new XElement(Atom + "entry",
                    new XElement(Atom + "id", root + id),
                    new XElement(Atom + "title", new XAttribute("type", "text")),
                    new XElement(Atom + "updated", DateTime.UtcNow.ToString("s") + "Z"),
                    new XElement(Atom + "author", new XElement(Atom + "name")),
                    new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("title", (string)set.Attribute("EntityType")), new XAttribute("href", id)),
                    new XElement(Atom + "category", new XAttribute("term", entityType), new XAttribute("scheme", "http://schemas.microsoft.com/ado/2007/08/dataservices/scheme")),
                    new XElement(Atom + "content", new XAttribute("type", "application/xml"),
                        new XElement(Meta + "properties", properties.Select(property => PropertyElement(row, property))))));
            }

            if (rows.Count > PageSize)
            {
                NameValueCollection next = new NameValueCollection(query);
                next["$skip"] = ((Count(query, "$skip") ?? 0) + PageSize).ToString();
                if (query["$top"] != null)
                {
                    next["$top"] = (Count(query, "$top").Value - PageSize).ToString();
                }
                feed.Add(new XElement(Atom + "link", new XAttribute("rel", "next"), new XAttribute("href", root + name + "?" +
                    string.Join("&", next.AllKeys.Select(option => option + "=" + Uri.EscapeDataString(next[option]))))));
            }
            return feed;
        }

        private static XElement PropertyElement(XElement row, XElement property)
        {
            string name = (string)property.Attribute("Name");
            string type = (string)property.Attribute("Type");
            XElement element = new XElement(Data + name);
            if (type != "Edm.String")
            {
                element.Add(new XAttribute(Meta + "type", type));
            }
            if (row.Attribute(name) == null)
            {
                element.Add(new XAttribute(Meta + "null", "true"));
            }
            else
            {
                element.Value = (string)row.Attribute(name);
            }
            return element;
        }
    }
}
