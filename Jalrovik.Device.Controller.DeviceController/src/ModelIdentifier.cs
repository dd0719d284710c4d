/*
 * Holds the records exported for counter data and resolves device models to named model groups
 * read from an XML file. ModelHandler is a lazily created singleton whose constructor loads
 * def/CounterModelGroup.xml next to the executing assembly in two passes. The first pass gives
 * each top-level model-group its direct models. The second rebuilds each group's list so it also
 * takes in the lists of child model-group elements that name another top-level group. Lookups
 * search the resulting name-to-models dictionary by exact model name or by substring of a driver
 * name, and IsDeviceFAXCapable and IsPrinterDevice test the group found against ModelGroupName
 * constants.
 */
namespace Jalrovik.Device.Controller.DeviceController
{
    using System;
    using System.Xml;
    using System.IO;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Linq;

    /// <summary>
    /// Plain data holder for one device's print and scan counts, with its model, serial number and
    /// export date kept as text.
    /// </summary>
    [Serializable]
    public class CounterInformation
    {
        public CounterInformation() { }

        public CounterInformation(string modelName, string serialNumber, int print, int scan, string dateExported)
        {
            ModelName = modelName;
            SerialNumber = serialNumber;
            Print = print;
            Scan = scan;
            DateExported = dateExported;
        }

        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public int Print { get; set; }
        public int Scan { get; set; }
        public string DateExported { get; set; }
    }

    /// <summary>
    /// Same shape as CounterInformation, without a scan count.
    /// </summary>
    [Serializable]
    public class CounterPrinterInformation
    {
        public CounterPrinterInformation() { }
        public CounterPrinterInformation(string modelName, string serialNumber, int print, string dateExported)
        {
            ModelName = modelName;
            SerialNumber = serialNumber;
            Print = print;
            DateExported = dateExported;
        }

        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public int Print { get; set; }
        public string DateExported { get; set; }
    }

    /// <summary>
    /// Compared against the name attributes of model-group elements in the XML file; a constant
    /// matches only if the file uses exactly that name.
    /// </summary>
    public class ModelGroupName
    {
        public const string Pictor_MFP = "Pictor_MFP";
        public const string Pictor_Printer = "Pictor_Printer";
        public const string Pictor_EU_MFP = "Pictor_EU_MFP";
        public const string Pictor_EU_Printer = "Pictor_EU_Printer";
        public const string Sirius_Printer_1_5 = "Sirius_Printer_1_5";
        public const string Sirius_MFP_1_5_4in1 = "Sirius_MFP_1_5_4in1";
        public const string Sirius_MFP_1_5_3in1 = "Sirius_MFP_1_5_3in1";
    }

    #region ModelHandler
    /// <summary>
    /// Model handler is a Singleton class that allows only one instance of ModelHandler to exist
    /// </summary>
    public class ModelHandler
    {

        /// <summary>
        /// Set on first access of Instance and never replaced afterwards.
        /// </summary>
        private static ModelHandler instance;
        private static readonly object instanceLock = new object();

        /// <summary>
        /// Maps group name to model names; filled only by the constructor and only read after that.
        /// </summary>
        private Dictionary<string, List<string>> _modelGroups = new Dictionary<string, List<string>>();

        /// <summary>
        /// The constructor performs the file load, so a missing or malformed file makes Instance
        /// throw; instance then stays null and the next access tries again.
        /// </summary>
        private ModelHandler() => LoadCounter();

        private void LoadCounter()
        {
            var document = new XmlDocument();

            // The path is <assembly folder>/def/CounterModelGroup.xml, so it does not depend on
            // the current working directory.
            string filePath = Path.Combine(new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.FullName, "def", "CounterModelGroup.xml");
            document.Load(filePath);

            // The first pass replaces _modelGroups with a fresh dictionary of direct models only,
            // and the loop below reads it to expand child group references.
            LoadModelGroups(document, out _modelGroups);

            // Second pass gathers direct models plus models of named child groups into
            // newModelGroup and stores it as the group's list.
            XmlNodeList nodeList = document.SelectNodes("counter/model-group");
            // Groups are rebuilt in document order, and a child reference copies whatever list the
            // named group holds at that moment. E.g. if A holds model x and a later group B holds
            // y plus a child named A, B becomes [y, x]. If B comes before A and A itself
            // references C, B gets only A's direct models.
            for (int i = 0; i < nodeList.Count; i++)
            {
                List<string> newModelGroup = new List<string>();
                XmlNodeList modelNodes = nodeList[i].SelectNodes("model");
                if (modelNodes != null)
                {
                    for (int j = 0; j < modelNodes.Count; j++)
                    {
                        if (modelNodes[j].Attributes != null)
                        {
                            newModelGroup.Add(modelNodes[j].Attributes.GetNamedItem("name").Value);
                        }
                    }
                }

                XmlNodeList subModelGroupsNodes = nodeList[i].SelectNodes("model-group");
                if (subModelGroupsNodes != null)
                {
                    foreach (XmlNode node in subModelGroupsNodes)
                    {
                        if (node.Attributes != null)
                        {
                            string modelGroupName = node.Attributes.GetNamedItem("name").Value ?? string.Empty;
                            // Child names that are not top-level groups are ignored.
                            if (_modelGroups.ContainsKey(modelGroupName))
                            {
                                newModelGroup.AddRange(_modelGroups[modelGroupName]);
                            }
                        }
                    }
                }

                // A group with an empty or unknown name is not in the dictionary, so its rebuilt
                // list is discarded.
                string groupName = nodeList[i].Attributes.GetNamedItem("name").Value ?? string.Empty;
                if (_modelGroups.ContainsKey(groupName))
                {
                    _modelGroups[groupName] = newModelGroup;
                }
            }
        }

        /// <summary>
        /// Builds group name to direct model names from top-level model-group elements only. A
        /// repeated group name overwrites the earlier list, and empty group or model names are
        /// skipped. Each such element needs a name attribute, because GetNamedItem returns null
        /// without one and the Value access then throws.
        /// </summary>
        private static void LoadModelGroups(XmlNode document, out Dictionary<string, List<string>> modelGroups)
        {
            modelGroups = new Dictionary<string, List<string>>();
            XmlNodeList modelGroupsNode = document.SelectNodes("counter/model-group");
            if (modelGroupsNode != null)
            {
                foreach (XmlNode node in modelGroupsNode)
                {
                    if (node.Attributes != null)
                    {
                        string modelGroupName = node.Attributes.GetNamedItem("name").Value ?? string.Empty;
                        if (!string.Empty.Equals(modelGroupName))
                        {
                            modelGroups[modelGroupName] = new List<string>();

                            XmlNodeList models = node.SelectNodes("model");
                            if (models != null)
                            {
                                foreach (XmlNode model in models)
                                {
                                    if (model.Attributes != null)
                                    {
                                        string modelName = model.Attributes.GetNamedItem("name").Value ?? string.Empty;
                                        if (!string.Empty.Equals(modelName))
                                        {
                                            modelGroups[modelGroupName].Add(modelName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public static ModelHandler Instance
        {
            get
            {
                // Locks on every access, so only one thread can run the constructor; later calls
                // just return the stored instance.
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new ModelHandler();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// True when any listed group that exists in the file contains modelName exactly. Null
        /// groupNames gives false, and names missing from the dictionary are filtered out before
        /// indexing, so they cannot throw.
        /// </summary>
        public bool DoesBelongToAnyGroup(string modelName, IEnumerable<string> groupNames)
        {
            bool result = false;
            if (groupNames != null)
            {
                List<string> installedGroups = _modelGroups.Keys.ToList();
                result = new List<string>(groupNames).Where(installedGroups.Contains)
                                                     .Any(x => _modelGroups[x].Contains(modelName));
            }
            return result;
        }

        // Return the model group name of the specified model name
        public string GetGroupName(string modelName)
        {

            // Exact, case-sensitive match. A model listed in several groups, as happens after
            // child expansion, returns the first group met while enumerating the dictionary. An
            // unknown model gives "".
            foreach (var entry in _modelGroups)
            {
                foreach (var model in entry.Value)
                {
                    if (model.Equals(modelName))
                    {
                        return entry.Key;
                    }
                }
            }

            return "";
        }

        // Return the model group name of the specified device driver name
        public string GetGroupNameFromDeviceName(string deviceName)
        {

            // Matches when the driver name contains a model name as a substring; e.g. driver name
            // "X 100 KX" matches model "100". The first matching group in enumeration order wins,
            // no match gives "", and a null deviceName throws.
            foreach (var entry in _modelGroups)
            {
                foreach (var model in entry.Value)
                {
                    if(deviceName.Contains(model))
                    {
                        return entry.Key;
                    }
                }
            }

            return "";
        }

        public bool IsDeviceFAXCapable(string driverName)
        {
            bool isSupported = false;
            string[] modelGroup = { ModelGroupName.Sirius_MFP_1_5_4in1 };
            // Resolves the group by substring through GetGroupNameFromDeviceName, so the result is
            // true only when the first group matched is Sirius_MFP_1_5_4in1.
            string deviceName = GetGroupNameFromDeviceName(driverName);

            if (modelGroup.Contains(deviceName))
            {
                isSupported = true;
            }

            return isSupported;
        }
        public bool IsPrinterDevice(string driverName)
        {
            bool isSupported = false;
            string[] modelGroup = { ModelGroupName.Sirius_Printer_1_5,
                                    ModelGroupName.Pictor_Printer,
                                    ModelGroupName.Pictor_EU_Printer };
            // True only when the first group matched is one of the three printer groups above; an
            // unmatched driver gives "" and so false.
            string deviceName = GetGroupNameFromDeviceName(driverName);

            if (modelGroup.Contains(deviceName))
            {
                isSupported = true;
            }

            return isSupported;
        }
    }

    #endregion
}
