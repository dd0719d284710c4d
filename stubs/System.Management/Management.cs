// Stand-in for the framework's System.Management off Windows, where Mono's throws
// NotImplementedException. It holds only the members the log libraries call and is no WMI client:
// a query's class name (the word after FROM, or a SelectQuery's class) picks the elements of that
// name from wmi.xml, this host's printers, print jobs and shares. The file is read from the working
// folder, or else from beside this assembly; Put writes an object's properties back to that file.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public virtual string QueryString { get; set; }

        /// <summary>
        /// The WMI class the query reads: the word after FROM.
        /// </summary>
        internal virtual string ClassName
        {
            get { return Regex.Match(QueryString, @"\bfrom\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value; }
        }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string className) : base("select * from " + className)
        {
        }
    }

    public class ManagementScope
    {
        public ManagementScope(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public void Connect()
        {
        }
    }

    public class PropertyData
    {
        private readonly XElement element;

        internal PropertyData(XElement element, string name)
        {
            this.element = element;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The property's value: a bool for "true"/"false", else the text; null when the object
        /// has no such property. Setting it changes the object until Put saves it.
        /// </summary>
        public object Value
        {
            get
            {
                string text = (string)element.Attribute(Name);
                return bool.TryParse(text, out bool flag) ? (object)flag : text;
            }
            set
            {
                element.SetAttributeValue(Name, value is bool ? value.ToString().ToLowerInvariant() : value?.ToString());
            }
        }
    }

    public class PropertyDataCollection
    {
        private readonly XElement element;

        internal PropertyDataCollection(XElement element)
        {
            this.element = element;
        }

        public PropertyData this[string propertyName]
        {
            get { return new PropertyData(element, propertyName); }
        }
    }

    public class ManagementObject : IDisposable
    {
        private readonly XElement element;
        private readonly string file;

        internal ManagementObject(XElement element, string file)
        {
            this.element = element;
            this.file = file;
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(element); }
        }

        public object GetPropertyValue(string propertyName)
        {
            return Properties[propertyName].Value;
        }

        /// <summary>
        /// Saves this object's properties into the data file, in place of its stored ones.
        /// </summary>
        public void Put()
        {
            XDocument data = XDocument.Load(file);
            data.Root.Elements(element.Name).ElementAt(element.ElementsBeforeSelf(element.Name).Count()).ReplaceAttributes(element.Attributes());
            data.Save(file);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path) : base(new XElement(path), null)
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public int Count
        {
            get { return objects.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private const string DataFile = "wmi.xml";

        public ManagementObjectSearcher(string queryString) : this(new ObjectQuery(queryString))
        {
        }

        public ManagementObjectSearcher(ObjectQuery query) : this(new ManagementScope(@"root\cimv2"), query)
        {
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            Scope = scope;
            Query = query;
        }

        public ManagementScope Scope { get; set; }
        public ObjectQuery Query { get; set; }

        /// <summary>
        /// Every object of the query's class in the data file; the file is read at each call.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            string file = File.Exists(DataFile) ? Path.GetFullPath(DataFile)
                : Path.Combine(Path.GetDirectoryName(typeof(ManagementObjectSearcher).Assembly.Location), DataFile);
            XDocument data = XDocument.Load(file);
            return new ManagementObjectCollection(data.Root.Elements()
                .Where(e => e.Name.LocalName.Equals(Query.ClassName, StringComparison.OrdinalIgnoreCase))
                .Select(e => new ManagementObject(e, file)).ToList());
        }

        public void Dispose()
        {
        }
    }
}
