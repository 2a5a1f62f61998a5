// Stand-in for the product-database engine MagiQpdSrv (cannot be had): the catalogue search the product browser calls.
// A catalogue file (*.qpdcat, UTF-8) holds one node a line: kind|id|parent id|part class|code|description|attributes
//   kind        database, group, class, family, subfamily or size (a database line has no parent)
//   part class  a partClassId name or number (0 or empty: any)
//   attributes  name=value pairs separated by ';': ma (market areas, e.g. FIN,SWE; none = every area), manufacturer,
//               qvmin/qvmax (l/s), dpmin/dpmax (Pa), lpa (dB(A)), installation (letters C F S W), adjustable (1),
//               width/height/length (mm), ip, and attribute ids as numbers (for the attribute filter)
// Lines starting with '#' are comments. The file name (without extension) is the database's file name.
// An item id is the path kind;database file;part class;level;family id[;size id].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MagiQpdSrv
{
    public class CProductSearchItem
    {
        internal CatalogueNode node;
        private partClassId partClass;

        public string id;
        public string code;
        public string desc;
        public string familyId;
        public string sizeId;

        public partClassId pcId() => partClass;

        public void initFamilyItem(partClassId pc, string family)
        {
            partClass = pc;
            familyId = family;
        }

        public void initSizeItem(partClassId pc, string family, string size)
        {
            partClass = pc;
            familyId = family;
            sizeId = size;
        }

        internal static CProductSearchItem of(CatalogueNode n)
        {
            return new CProductSearchItem { node = n, id = n.ItemId, code = n.Code, desc = n.Description, partClass = n.PartClass, familyId = n.FamilyId, sizeId = n.Kind == "size" ? n.Id : null };
        }

        private string kind => node?.Kind;

        public bool isDatabase() => kind == "database";
        public bool isProductGroup() => kind == "group";
        public bool isProductClass() => kind == "class";
        public bool isProductFamily() => kind == "family";
        public bool isProductSubFamily() => kind == "subfamily";
        public bool isProductSize() => kind == "size";
        public bool isFlowProductItem() => false;
        public bool isPumpItem() => false;
        public bool isRadiatorItem() => false;
        public bool isAHUItem() => false;
        public bool mayHasDiagram() => false;
    }

    internal class CatalogueNode
    {
        public string Kind, Id, ParentId, Code, Description, DbFile;
        public partClassId PartClass;
        public Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public CatalogueNode Parent;
        public List<CatalogueNode> Children = new List<CatalogueNode>();

        public string FamilyId => Kind == "size" ? Parent?.Id : Id;

        public string ItemId => Kind == "database" ? "database;" + DbFile
            : Kind == "size" ? string.Join(";", Kind, DbFile, ((int)PartClass).ToString(CultureInfo.InvariantCulture), "2", Parent?.Id, Id)
            : string.Join(";", Kind, DbFile, ((int)PartClass).ToString(CultureInfo.InvariantCulture), Kind == "family" || Kind == "subfamily" ? "2" : "1", Id);

        public bool IsProduct => Kind == "family" || Kind == "subfamily" || Kind == "size";

        public string Attr(string name) => Attributes.TryGetValue(name, out string v) ? v : null;

        public double? Number(string name) => double.TryParse(Attr(name), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : (double?)null;
    }

    /// <summary> The nodes of every catalogue file of a folder (or of one file). </summary>
    internal class Catalogue
    {
        public readonly List<CatalogueNode> Roots = new List<CatalogueNode>();
        public readonly Dictionary<string, CatalogueNode> ByItemId = new Dictionary<string, CatalogueNode>();

        public static Catalogue Load(string path)
        {
            var catalogue = new Catalogue();
            IEnumerable<string> files = Directory.Exists(path) ? Directory.GetFiles(path, "*.qpdcat").OrderBy(f => f, StringComparer.Ordinal)
                : File.Exists(path) ? new[] { path } : new string[0];
            foreach (string file in files)
                catalogue.Read(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file, Encoding.UTF8));
            return catalogue;
        }

        public void Read(string dbFile, string text)
        {
            var nodes = new Dictionary<string, CatalogueNode>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] f = line.Split('|');
                if (f.Length < 6)
                    continue;
                var n = new CatalogueNode { Kind = f[0].Trim().ToLowerInvariant(), Id = f[1].Trim(), ParentId = f[2].Trim(), Code = f[4].Trim(), Description = f[5].Trim(), DbFile = dbFile };
                string pc = f[3].Trim();
                n.PartClass = pc.Length == 0 ? partClassId.pcUndefined
                    : int.TryParse(pc, out int pcNum) ? (partClassId)pcNum : (partClassId)Enum.Parse(typeof(partClassId), pc);
                if (f.Length > 6)
                {
                    foreach (string pair in f[6].Split(';'))
                    {
                        int eq = pair.IndexOf('=');
                        if (eq > 0)
                            n.Attributes[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
                    }
                }
                nodes[n.Id] = n;
                if (n.Kind == "database" || !nodes.TryGetValue(n.ParentId, out CatalogueNode parent))
                {
                    Roots.Add(n);
                }
                else
                {
                    n.Parent = parent;
                    parent.Children.Add(n);
                    if (n.PartClass == partClassId.pcUndefined)
                        n.PartClass = parent.PartClass;
                }
            }
            foreach (var n in nodes.Values)
                ByItemId[n.ItemId] = n;
        }
    }

    public class CProductSearch : IDisposable
    {
        /// <summary> The last size or family saved to the selection buffer, for the host to read. </summary>
        public static CProductSearchItem selectionBuffer { get; private set; }

        private MemoryStream userDb;
        private string userDbPath;
        private Catalogue catalogue;
        private dataSourceIds dataSource;
        private partClassId partClass;
        private string marketArea;
        private string applicationSymbol;
        private int descriptionLanguage;
        private short qmodelMaxVersionId;
        private string lastError = string.Empty;
        private readonly List<KeyValuePair<searchCriteriaId, string>> filters = new List<KeyValuePair<searchCriteriaId, string>>();

        public static disciplineId disciplineOfPartClass(partClassId pc)
        {
            string name = pc.ToString();
            if (name.StartsWith("pcIdPipe") || name.StartsWith("pcIdPump") || name.StartsWith("pcIdRadiator"))
                return disciplineId.piping;
            if (name.StartsWith("pcIdHvac") || name.StartsWith("pcIdJetFan"))
                return disciplineId.hvac;
            return disciplineId.DISC_NONE;
        }

        #region settings

        public bool setUserDb(ref MemoryStream database)
        {
            userDb = database;
            catalogue = null;
            return database != null;
        }

        /// <summary> A catalogue file, or a folder of catalogue files; false when neither exists. </summary>
        public bool setUserDb(string path)
        {
            userDbPath = path;
            catalogue = null;
            return Directory.Exists(path) || File.Exists(path);
        }

        public void setDataSource(dataSourceIds source) => dataSource = source;

        public void setPc(partClassId pc) => partClass = pc;

        public void setMarketArea(string area) => marketArea = area;

        public void setApplicationSymbol(string symbol) => applicationSymbol = symbol;

        public void setDescriptionLng(int language) => descriptionLanguage = language;

        public void setQmodelMaxVersionId(short versionId) => qmodelMaxVersionId = versionId;

        #endregion

        #region filters

        public void addFilter(searchCriteriaId criteria, string value) => filters.Add(new KeyValuePair<searchCriteriaId, string>(criteria, value));

        public void resetFilters() => filters.Clear();

        public void getFiltersAsText(ref string text)
        {
            text = string.Join("\n", filters.Select(f => ((int)f.Key).ToString(CultureInfo.InvariantCulture) + "\t" + f.Value));
        }

        public bool setFiltersFromText(string text)
        {
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                int tab = line.IndexOf('\t');
                if (tab <= 0 || !int.TryParse(line.Substring(0, tab), out int criteria))
                    continue;
                filters.Add(new KeyValuePair<searchCriteriaId, string>((searchCriteriaId)criteria, line.Substring(tab + 1)));
            }
            return true;
        }

        #endregion

        #region browse and search

        /// <summary> The database nodes that hold a product visible with the current settings. </summary>
        public bool getManufacturerNodes(ref CProductSearchItem[] items)
        {
            items = current().Roots.Where(r => r.Kind == "database" && visibleBelow(r)).Select(CProductSearchItem.of).ToArray();
            return true;
        }

        public bool getSubNodesOf(ref CProductSearchItem item, ref CProductSearchItem[] children)
        {
            CatalogueNode n = find(item);
            if (n == null)
            {
                lastError = "Unknown node";
                children = new CProductSearchItem[0];
                return false;
            }
            children = n.Children.Where(c => c.IsProduct ? visible(c) : visibleBelow(c)).Select(CProductSearchItem.of).ToArray();
            return true;
        }

        public bool getSizeNodesOf(ref CProductSearchItem item, ref CProductSearchItem[] sizes)
        {
            CatalogueNode n = find(item);
            sizes = n == null ? new CProductSearchItem[0] : n.Children.Where(c => c.Kind == "size" && visible(c)).Select(CProductSearchItem.of).ToArray();
            return n != null;
        }

        public bool getOwnerAndSiblingNodesOf(ref CProductSearchItem item, ref CProductSearchItem owner, ref CProductSearchItem[] siblings)
        {
            CatalogueNode n = find(item);
            if (n?.Parent == null)
                return false;
            owner = CProductSearchItem.of(n.Parent);
            siblings = n.Parent.Children.Select(CProductSearchItem.of).ToArray();
            return true;
        }

        public bool buildFamilyNodeOf(ref CProductSearchItem size, ref CProductSearchItem family)
        {
            CatalogueNode n = find(size);
            if (n?.Kind != "size" || n.Parent == null)
                return false;
            family = CProductSearchItem.of(n.Parent);
            return true;
        }

        public bool checkSizeNode(ref CProductSearchItem item)
        {
            CatalogueNode n = find(item);
            if (n?.Kind != "size")
                return false;
            item = CProductSearchItem.of(n);
            return true;
        }

        /// <summary> Families of every database that meet all filters; rc 0 = found, 1 = more than max. </summary>
        public bool getFamiliesInCriterias(ref CProductSearchItem[] items, int max, ref int rc)
        {
            var found = all(current().Roots).Where(n => (n.Kind == "family" || n.Kind == "subfamily") && visible(n)).ToList();
            rc = found.Count > max ? 1 : 0;
            items = found.Take(max).Select(CProductSearchItem.of).ToArray();
            return rc == 0;
        }

        public bool getConnectionSizeOf(ref CProductSearchItem item, ref CConnectionSize size)
        {
            CatalogueNode n = find(item);
            double? width = n?.Number("width");
            if (width == null)
                return false;
            double? height = n.Number("height");
            if (size == null)
                size = new CConnectionSize();
            size.width = width.Value;
            size.height = height ?? 0;
            size.shape = (short)(height.HasValue ? 1 : 0);
            return true;
        }

        public bool getProductPropertiesInfo(ref CProductSearchItem item, ref CPropertyItem[] properties)
        {
            CatalogueNode n = find(item);
            if (n == null)
                return false;
            var list = new List<CPropertyItem>
            {
                new CPropertyItem { category = "General", name = "Code", value = n.Code },
                new CPropertyItem { category = "General", name = "Description", value = n.Description }
            };
            list.AddRange(n.Attributes.Select(a => new CPropertyItem { category = "Technical", name = a.Key, value = a.Value }));
            properties = list.ToArray();
            return true;
        }

        public bool saveFamilyToSelectionBuffer(ref CProductSearchItem item)
        {
            if (find(item) == null)
                return false;
            selectionBuffer = item;
            return true;
        }

        public bool saveSizeToSelectionBuffer(ref CProductSearchItem item) => saveFamilyToSelectionBuffer(ref item);

        public short getLastError(ref string message)
        {
            message = lastError;
            return (short)(lastError.Length == 0 ? 0 : 1);
        }

        /// <summary> False: the stand-in holds no 3D models for catalogue items. </summary>
        public bool getProductGeometry(ref CProductSearchItem item, ref Qdraw.C3dGeometry geometry) => false;

        /// <summary> False: the stand-in has no product curves to calculate with. </summary>
        public bool getAsFlowProduct(ref CProductSearchItem item, ref CFlowProductCalculator calculator) => false;
        public bool getAsRadiatorProduct(ref CProductSearchItem item, ref CRadiatorCalculator calculator) => false;
        public bool getAsAHUProduct(ref CProductSearchItem item, ref CAHUCalculator calculator) => false;
        public bool getAsPumpProduct(ref CProductSearchItem item, ref CPumpCalculator calculator) => false;

        /// <summary> False: the stand-in starts no other programs. </summary>
        public bool startWebBrowser(ref CProductSearchItem item) => false;
        public bool startDesignSoftware(ref CProductSearchItem item) => false;

        public void Dispose()
        {
            catalogue = null;
            filters.Clear();
        }

        #endregion

        private Catalogue current()
        {
            if (catalogue != null)
                return catalogue;
            if (dataSource == dataSourceIds.cloud)
                return catalogue = new Catalogue();
            if (!string.IsNullOrEmpty(userDbPath))
                return catalogue = Catalogue.Load(userDbPath);
            catalogue = new Catalogue();
            if (userDb != null)
                catalogue.Read("userdb", Encoding.UTF8.GetString(userDb.ToArray()));
            return catalogue;
        }

        private CatalogueNode find(CProductSearchItem item)
        {
            if (item == null)
                return null;
            if (item.node != null)
                return item.node;
            if (item.id != null)
                return current().ByItemId.TryGetValue(item.id, out CatalogueNode n) ? n : null;
            // An item made from ids alone (initSizeItem / initFamilyItem): the size, else the family, of that id.
            var nodes = all(current().Roots);
            return !string.IsNullOrEmpty(item.sizeId)
                ? nodes.FirstOrDefault(c => c.Kind == "size" && c.Id == item.sizeId && (string.IsNullOrEmpty(item.familyId) || c.Parent?.Id == item.familyId))
                : nodes.FirstOrDefault(c => (c.Kind == "family" || c.Kind == "subfamily") && c.Id == item.familyId);
        }

        private static IEnumerable<CatalogueNode> all(IEnumerable<CatalogueNode> nodes)
        {
            foreach (var n in nodes)
            {
                yield return n;
                foreach (var c in all(n.Children))
                    yield return c;
            }
        }

        private bool visibleBelow(CatalogueNode n) => all(n.Children).Any(c => c.IsProduct && visible(c));

        /// <summary> Whether a product node meets the part class, market area and every filter. </summary>
        private bool visible(CatalogueNode n)
        {
            if (partClass != partClassId.pcUndefined && n.PartClass != partClassId.pcUndefined && n.PartClass != partClass)
                return false;
            if (!string.IsNullOrEmpty(marketArea) && marketArea != "*")
            {
                string areas = n.Attr("ma") ?? n.Parent?.Attr("ma");
                if (!string.IsNullOrEmpty(areas) && !areas.Split(',').Any(a => a.Trim().Equals(marketArea, StringComparison.OrdinalIgnoreCase)))
                    return false;
            }
            return filters.All(f => meets(n, f.Key, f.Value));
        }

        private static double num(string s) => double.Parse(s, NumberStyles.Float, CultureInfo.CurrentCulture);

        private static bool contains(string text, string part) => text != null && text.IndexOf(part, StringComparison.CurrentCultureIgnoreCase) >= 0;

        private static string database(CatalogueNode n)
        {
            while (n.Parent != null)
                n = n.Parent;
            return n.Description;
        }

        /// <summary> One criterion as the browser writes it: values separated by '|', numbers in the current culture. </summary>
        private static bool meets(CatalogueNode n, searchCriteriaId criteria, string value)
        {
            string[] v = value.Split('|');
            switch (criteria)
            {
                case searchCriteriaId.quickFilter:
                    return contains(n.Code, value) || contains(n.Description, value);
                case searchCriteriaId.code:
                    return contains(n.Code, value);
                case searchCriteriaId.desc:
                    return contains(n.Description, value);
                case searchCriteriaId.manufacturer:
                    string manufacturer = n.Attr("manufacturer") ?? database(n);
                    return v[0].Split(',').Any(m => m.Trim().Equals(manufacturer, StringComparison.OrdinalIgnoreCase));
                case searchCriteriaId.airQvBetween:
                case searchCriteriaId.liqQvBetween:
                {
                    double qv = num(v[1]);
                    CUnits.convertValue(ref qv, (unitId)int.Parse(v[0]), unitId.CU_FLOW);
                    return n.Number("qvmin") <= qv && qv <= n.Number("qvmax");
                }
                case searchCriteriaId.airDpBetween:
                case searchCriteriaId.liqDpBetween:
                {
                    double min = num(v[1]), max = num(v[2]);
                    CUnits.convertValue(ref min, (unitId)int.Parse(v[0]), unitId.CU_PRESSURE);
                    CUnits.convertValue(ref max, (unitId)int.Parse(v[0]), unitId.CU_PRESSURE);
                    double? dpMin = n.Number("dpmin"), dpMax = n.Number("dpmax");
                    return dpMin.HasValue && dpMax.HasValue && dpMax >= min && (max <= 0 || dpMin <= max);
                }
                case searchCriteriaId.airLpALessThan:
                    return n.Number("lpa") <= num(v[1]);
                case searchCriteriaId.installation:
                    return contains(n.Attr("installation"), value);
                case searchCriteriaId.adjustable:
                    return n.Attr("adjustable") == "1";
                case searchCriteriaId.length:
                    return n.Number("length") == num(v[3]);
                case searchCriteriaId.width:
                    return n.Number("width") == num(v[3]);
                case searchCriteriaId.height:
                    return n.Number("height") == num(v[3]);
                case searchCriteriaId.connectionSize:
                    return v[1] == "1" ? n.Number("width") == num(v[3]) && n.Number("height") == num(v[4]) : n.Number("width") == num(v[3]);
                case searchCriteriaId.ipValueEq:
                    return n.Number("ip") == num(v[1]);
                case searchCriteriaId.attribute:
                    return n.Attr(v[0]) == (v.Length > 1 ? v[1] : string.Empty);
                default:
                    return true;
            }
        }
    }
}
