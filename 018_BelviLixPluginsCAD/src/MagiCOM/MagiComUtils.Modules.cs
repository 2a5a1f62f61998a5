using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Media3D;

namespace BelviLix.Plugins.MagiCOM
{
    /// <summary>
    /// Paths of part attributes the Connect modules read and write.
    /// </summary>
    public static class MagiComConsts
    {
        public const string MC_PART_SIZE_PATH = "/part/size";
        public const string MC_PART_LENGTH_PATH = "/part/length";
        public const string MC_PART_POSITION_PATH = "/part/position/wcs";
        public const string MC_PART_DIRECTION_PATH = "/part/direction/wcs";
        public const string MC_PART_NORMAL_PATH = "/part/normal/wcs";
    }

    /// <summary>
    /// The Connect modules' calls to the add-on: voids (provisions for voids), main parts, pipes and radiator connection
    /// sets. Parts: a void is class "ProvisionForVoid"; a pipe is class "dDuctType" with name "Pipe", its ends in
    /// /part/connection[0|1]/position/wcs; an open end is class "OpenEnd" with name "Open end"; a radiator's connection
    /// set is a part whose /part/parent is the radiator, its supply port /part/connection[0], its return port
    /// /part/connection[1] (with /part/connection[1]/handle, the part that carries the return system).
    /// </summary>
    public partial class MagiComUtils
    {
        public const string ProvisionForVoidClass = "ProvisionForVoid";
        public const string PipeClass = "dDuctType";
        public const string OpenEndClass = "OpenEnd";

        /// <summary>
        /// True when the add-on of at least the given version (yyyymmdd) runs with a project open.
        /// </summary>
        public bool IsBelviLixLoaded(int minimumVersion)
        {
            return IsBelviLixAndProjectLoaded(minimumVersion);
        }

        /// <summary>
        /// Reads an attribute as T: string, double, int, bool, Point3D or Vector3D ("x,y,z"); default(T) when the part
        /// or attribute is missing or does not parse.
        /// </summary>
        public T GetPartAttribute<T>(string handle, string path)
        {
            var text = GetPartAttribute(handle, path);
            if (text == null)
            {
                return default;
            }

            object value = null;
            if (typeof(T) == typeof(string))
            {
                value = text;
            }
            else if (typeof(T) == typeof(Point3D) || typeof(T) == typeof(Vector3D))
            {
                var xyz = ParseTriple(text);
                if (xyz == null)
                {
                    return default;
                }

                value = typeof(T) == typeof(Point3D) ? new Point3D(xyz[0], xyz[1], xyz[2]) : new Vector3D(xyz[0], xyz[1], xyz[2]);
            }
            else if (typeof(T) == typeof(double) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
            {
                value = d;
            }
            else if (typeof(T) == typeof(int) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
            {
                value = i;
            }
            else if (typeof(T) == typeof(bool) && bool.TryParse(text, out var b))
            {
                value = b;
            }

            return value is T t ? t : default;
        }

        /// <summary>
        /// Creates a void (provision for a void) on the layer: position, direction (through the wall) and normal,
        /// shape, hole size and length, the flags, structure type, user variables and note. Answers its handle.
        /// </summary>
        public string CreateProvisionForVoid(string layer, Point3D position, Vector3D direction, Vector3D normal, string shape, string size,
            string length, bool isSleeve, bool isTransparent, bool isRoundedCorner, bool isMounted, bool isFireSealed, bool isVisible,
            string productCode, string structureType, List<string> userVariables, string note)
        {
            var handle = magiCom.AddPart(ProvisionForVoidClass);
            SetPartAttribute(handle, "/part/layer", layer);
            SetPartAttribute(handle, MagiComConsts.MC_PART_POSITION_PATH, Format(position.X, position.Y, position.Z));
            SetPartAttribute(handle, MagiComConsts.MC_PART_DIRECTION_PATH, Format(direction.X, direction.Y, direction.Z));
            SetPartAttribute(handle, MagiComConsts.MC_PART_NORMAL_PATH, Format(normal.X, normal.Y, normal.Z));
            SetPartAttribute(handle, "/part/shape", shape);
            SetPartAttribute(handle, MagiComConsts.MC_PART_SIZE_PATH, size);
            SetPartAttribute(handle, MagiComConsts.MC_PART_LENGTH_PATH, length);
            SetPartAttribute(handle, "/part/issleeve", isSleeve.ToString());
            SetPartAttribute(handle, "/part/istransparent", isTransparent.ToString());
            SetPartAttribute(handle, "/part/isroundedcorner", isRoundedCorner.ToString());
            SetPartAttribute(handle, "/part/ismounted", isMounted.ToString());
            SetPartAttribute(handle, "/part/isfiresealed", isFireSealed.ToString());
            SetPartAttribute(handle, "/part/isvisible", isVisible.ToString());
            SetPartAttribute(handle, "/part/productcode", productCode ?? string.Empty);
            SetPartAttribute(handle, "/part/structure", structureType);
            for (int i = 0; i < (userVariables?.Count ?? 0); i++)
            {
                SetPartAttribute(handle, $"/part/uservar[{i}]", userVariables[i]);
            }

            SetPartAttribute(handle, "/part/void/note", note ?? string.Empty);
            return handle;
        }

        /// <summary>
        /// Moves the parts from one placement (position, direction, normal) to another: the positions are carried by
        /// the same move, direction and normal take the new values.
        /// </summary>
        public bool MovePart(IEnumerable<string> handles, Point3D fromPosition, Vector3D fromDirection, Vector3D fromNormal, Point3D toPosition, Vector3D toDirection, Vector3D toNormal)
        {
            bool result = true;
            foreach (var handle in handles)
            {
                var position = GetPartAttribute<Point3D>(handle, MagiComConsts.MC_PART_POSITION_PATH);
                var moved = position + (toPosition - fromPosition);
                result &= SetPartAttribute(handle, MagiComConsts.MC_PART_POSITION_PATH, Format(moved.X, moved.Y, moved.Z));
                result &= SetPartAttribute(handle, MagiComConsts.MC_PART_DIRECTION_PATH, Format(toDirection.X, toDirection.Y, toDirection.Z));
                result &= SetPartAttribute(handle, MagiComConsts.MC_PART_NORMAL_PATH, Format(toNormal.X, toNormal.Y, toNormal.Z));
            }

            return result;
        }

        public bool ErasePart(IEnumerable<string> handles)
        {
            bool result = true;
            foreach (var handle in handles)
            {
                result &= magiCom.ErasePart(handle) == MagiCOM.OK;
            }

            return result;
        }

        /// <summary>
        /// The main parts among the handles: add-on parts that belong to no other part. With onlyParts false, handles
        /// that are no add-on parts are kept too.
        /// </summary>
        public List<string> FindMainParts(IEnumerable<string> handles, bool onlyParts = false)
        {
            var mainParts = new List<string>();
            foreach (var handle in handles.Distinct())
            {
                var className = GetPartAttribute(handle, "/part/qpdclass/name");
                if (className == null)
                {
                    if (!onlyParts)
                    {
                        mainParts.Add(handle);
                    }

                    continue;
                }

                if (string.IsNullOrEmpty(GetPartAttribute(handle, "/part/parent")))
                {
                    mainParts.Add(handle);
                }
            }

            return mainParts;
        }

        /// <summary>
        /// True when the part's name (/part/name) is one of the names.
        /// </summary>
        public bool IsPartOfName(string handle, List<string> names)
        {
            var name = GetPartAttribute(handle, "/part/name");
            return name != null && names.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }

        public string GetPartSystemId(string handle)
        {
            return GetPartAttribute(handle, "/part/system/id") ?? string.Empty;
        }

        /// <summary>
        /// The connection set installed on the radiator (the part whose parent is the radiator and that has ports);
        /// empty when it has none.
        /// </summary>
        public string GetRadiatorConnectionSetHandle(string radiatorHandle)
        {
            return magiCom.GetParts().FirstOrDefault(h => GetPartAttribute(h, "/part/parent") == radiatorHandle
                && GetPartAttribute(h, "/part/connection[1]/position/wcs") != null) ?? string.Empty;
        }

        public bool GetConnectionSetSupplyPortData(string connectionSetHandle, ref Point3D position, ref Vector3D direction, ref Vector3D normal, ref double size)
        {
            return GetPortData(connectionSetHandle, 0, ref position, ref direction, ref normal, ref size);
        }

        /// <summary>
        /// The return port; returnId is the part that carries the return system (/part/connection[1]/handle, else the
        /// connection set itself).
        /// </summary>
        public bool GetConnectionSetReturnPortData(string connectionSetHandle, ref Point3D position, ref Vector3D direction, ref Vector3D normal, ref double size, ref string returnId)
        {
            if (!GetPortData(connectionSetHandle, 1, ref position, ref direction, ref normal, ref size))
            {
                return false;
            }

            var handle = GetPartAttribute(connectionSetHandle, "/part/connection[1]/handle");
            returnId = string.IsNullOrEmpty(handle) ? connectionSetHandle : handle;
            return true;
        }

        /// <summary>
        /// Draws a pipe of the series and size in the system. It starts at fromPosition, or, when that is null, at the
        /// part fromHandle (an open end or a port part); it ends at toPosition and, when toHandle is given, is joined to
        /// that pipe. Answers the new pipe's handle.
        /// </summary>
        public string CreatePipe(string fromHandle, Point3D? fromPosition, string toHandle, Point3D toPosition, string systemId, int partId, Vector3D normal, string serieId, double size)
        {
            var start = fromPosition ?? GetPartAttribute<Point3D>(fromHandle, MagiComConsts.MC_PART_POSITION_PATH);
            var handle = magiCom.AddPart(PipeClass);
            SetPartAttribute(handle, "/part/name", "Pipe");
            SetPartAttribute(handle, "/part/connection[0]/position/wcs", Format(start.X, start.Y, start.Z));
            SetPartAttribute(handle, "/part/connection[1]/position/wcs", Format(toPosition.X, toPosition.Y, toPosition.Z));
            SetPartAttribute(handle, "/part/connection[0]/connectedto", fromHandle ?? string.Empty);
            SetPartAttribute(handle, "/part/connection[1]/connectedto", toHandle ?? string.Empty);
            SetPartAttribute(handle, "/part/system/id", systemId ?? string.Empty);
            SetPartAttribute(handle, "/part/partid", partId.ToString(CultureInfo.InvariantCulture));
            SetPartAttribute(handle, MagiComConsts.MC_PART_NORMAL_PATH, Format(normal.X, normal.Y, normal.Z));
            SetPartAttribute(handle, "/part/serie/id", serieId ?? string.Empty);
            SetPartAttribute(handle, "/part/diameter", size.ToString(CultureInfo.InvariantCulture));
            return handle;
        }

        /// <summary>
        /// The open end at the end point of the pipe (made when it has none yet).
        /// </summary>
        public string GetPipeDuctOpenEndHandle(string pipeHandle)
        {
            var existing = magiCom.GetParts(OpenEndClass).FirstOrDefault(h => GetPartAttribute(h, "/part/parent") == pipeHandle);
            if (existing != null)
            {
                return existing;
            }

            var handle = magiCom.AddPart(OpenEndClass);
            SetPartAttribute(handle, "/part/name", "Open end");
            SetPartAttribute(handle, "/part/parent", pipeHandle);
            SetPartAttribute(handle, MagiComConsts.MC_PART_POSITION_PATH, GetPartAttribute(pipeHandle, "/part/connection[1]/position/wcs") ?? "0,0,0");
            SetPartAttribute(handle, "/part/system/id", GetPartSystemId(pipeHandle));
            return handle;
        }

        /// <summary>
        /// The pipe series of the open project (/project/piping/pipeserie[i]: id, name, material, sizes by name).
        /// </summary>
        public List<MagiProjPipeSerie> GetProjectPipeSeries()
        {
            var series = new List<MagiProjPipeSerie>();
            for (int i = 0; magiCom.GetPartAtt("0", $"/project/piping/pipeserie[{i}]/id", out var id) == MagiCOM.OK; i++)
            {
                var serie = new MagiProjPipeSerie
                {
                    ID = id,
                    Name = GetPartAttribute("0", $"/project/piping/pipeserie[{i}]/name") ?? id,
                    Material = GetPartAttribute("0", $"/project/piping/pipeserie[{i}]/material") ?? string.Empty,
                };
                for (int j = 0; magiCom.GetPartAtt("0", $"/project/piping/pipeserie[{i}]/size[{j}]/name", out var sizeName) == MagiCOM.OK; j++)
                {
                    serie.Sizes.Add(new MagiProjPipeSerieSize(sizeName, GetPartAttribute("0", $"/project/piping/pipeserie[{i}]/size[{j}]/title")));
                }

                series.Add(serie);
            }

            return series;
        }

        private bool GetPortData(string handle, int port, ref Point3D position, ref Vector3D direction, ref Vector3D normal, ref double size)
        {
            var pos = ParseTriple(GetPartAttribute(handle, $"/part/connection[{port}]/position/wcs"));
            var dir = ParseTriple(GetPartAttribute(handle, $"/part/connection[{port}]/direction/wcs"));
            if (pos == null || dir == null)
            {
                return false;
            }

            position = new Point3D(pos[0], pos[1], pos[2]);
            direction = new Vector3D(dir[0], dir[1], dir[2]);
            var nor = ParseTriple(GetPartAttribute(handle, $"/part/connection[{port}]/normal/wcs"));
            normal = nor == null ? new Vector3D(0, 0, 1) : new Vector3D(nor[0], nor[1], nor[2]);
            size = GetPartAttribute<double>(handle, $"/part/connection[{port}]/size");
            return true;
        }

        private static double[] ParseTriple(string text)
        {
            var parts = (text ?? string.Empty).Split(',');
            if (parts.Length != 3)
            {
                return null;
            }

            var values = new double[3];
            for (int i = 0; i < 3; i++)
            {
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    return null;
                }
            }

            return values;
        }

        private static string Format(double x, double y, double z) => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", x, y, z);
    }
}

namespace BelviLix.Plugins.MagiCOM
{
    /// <summary>
    /// A pipe series of the project.
    /// </summary>
    public class MagiProjPipeSerie
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Material { get; set; }

        public List<MagiProjPipeSerieSize> Sizes { get; set; } = new List<MagiProjPipeSerieSize>();
    }

    /// <summary>
    /// A size of a pipe series: its name (e.g. "15") and the text shown for it.
    /// </summary>
    public class MagiProjPipeSerieSize
    {
        public MagiProjPipeSerieSize(string name, string title = null)
        {
            Name = name;
            Title = string.IsNullOrEmpty(title) ? name : title;
        }

        public string Name { get; }

        public string Title { get; }

        public override string ToString() => Title;
    }

    /// <summary>
    /// The parameters of a part's geometry model ("name=value" pairs separated by ';').
    /// </summary>
    public class QModelParameters
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public QModelParameters(string text)
        {
            foreach (var pair in (text ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                {
                    parameters[pair.Substring(0, equals).Trim()] = pair.Substring(equals + 1).Trim();
                }
            }
        }

        /// <summary>
        /// The value of the parameter; null when the model has none of that name.
        /// </summary>
        public string GetQModelParam(string name)
        {
            return parameters.TryGetValue(name, out var value) ? value : null;
        }
    }
}
