// Stand-in for the native 3D model library Qdraw (cannot be had): only the members the project calls.
// A model here is UTF-8 text, one item a line:
//   parameter <description> <name> <value>
//   port <id> <shape> <width-or-diameter> <height> [x y z dx dy dz] [widthVariable heightVariable diameterVariable existenceVariable]
//   detailmodes <bits>            (1 = CAT, 2 = LOD)
// Lines starting with '#' are comments. Parameter values set through setQmodelParameterValue replace the
// model's values; calculatePictureModel then scales port sizes that name a parameter as their variable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Qdraw
{
    public class CQmdParameter
    {
        public CQmdParameter() { }

        public CQmdParameter(string id, string value)
        {
            this.id = id;
            this.value = value;
        }

        /// <summary> The parameter's name in the model (as in "L=100"). </summary>
        public string id;
        public string value;
        public string desc;
    }

    public class CQmdConnectionPoint
    {
        internal short Id;
        internal double[] Position = new double[3];
        internal double[] Direction = new double[3];
        internal string WidthVariable = string.Empty;
        internal string HeightVariable = string.Empty;
        internal string DiameterVariable = string.Empty;
        internal string ExistenceVariable = string.Empty;

        public short connectionId() => Id;

        public double[] position() => (double[])Position.Clone();

        public double[] direction() => (double[])Direction.Clone();

        public string widthVariableName() => WidthVariable;

        public string heightVariableName() => HeightVariable;

        public string diameterVariableName() => DiameterVariable;

        public string existenceVariable() => ExistenceVariable;
    }

    public class CQmdConnectionPort
    {
        internal short Id;
        internal short Shape;
        internal short Size;
        internal short Height;

        public short connectionId() => Id;

        public void getConnectionSize(ref short shape, ref short size, ref short height)
        {
            shape = Shape;
            size = Size;
            height = Height;
        }
    }

    public enum viewMode { viewAzimuth, viewSolid, WIREFRAME, SHADING }

    /// <summary> The 3D view of a model on a window: the stand-in has no renderer and shows nothing. </summary>
    public class CQmdControl
    {
        protected CQmdControl(object view) { }

        public void viewModel(C3dGeometry geometry, bool resetView) { }

        public void zoom(float factor) { }

        public virtual void reset() { }
    }

    public class C3dGeometry : IDisposable
    {
        private viewMode mode;
        private readonly List<CQmdParameter> parameters = new List<CQmdParameter>();
        private readonly List<(CQmdConnectionPoint Point, CQmdConnectionPort Port)> ports = new List<(CQmdConnectionPoint, CQmdConnectionPort)>();
        private int detailModes;
        private bool modelSet;

        /// <summary> Reads a model; false when the stream is empty or holds no model line. </summary>
        public bool setQModel(ref MemoryStream stream)
        {
            parameters.Clear();
            ports.Clear();
            detailModes = 0;
            modelSet = false;
            if (stream == null || stream.Length == 0)
            {
                return false;
            }
            string text = Encoding.UTF8.GetString(stream.ToArray());
            foreach (var rawLine in text.Split('\n'))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                switch (parts[0].ToLowerInvariant())
                {
                    case "parameter" when parts.Length >= 4:
                        parameters.Add(new CQmdParameter(parts[2], parts[3]) { desc = parts[1] });
                        modelSet = true;
                        break;
                    case "port" when parts.Length >= 5:
                        var point = new CQmdConnectionPoint { Id = short.Parse(parts[1], CultureInfo.InvariantCulture) };
                        var port = new CQmdConnectionPort
                        {
                            Id = point.Id,
                            Shape = short.Parse(parts[2], CultureInfo.InvariantCulture),
                            Size = short.Parse(parts[3], CultureInfo.InvariantCulture),
                            Height = short.Parse(parts[4], CultureInfo.InvariantCulture)
                        };
                        if (parts.Length >= 11)
                        {
                            point.Position = parts.Skip(5).Take(3).Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                            point.Direction = parts.Skip(8).Take(3).Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                        }
                        if (parts.Length >= 15)
                        {
                            point.WidthVariable = parts[11] == "-" ? string.Empty : parts[11];
                            point.HeightVariable = parts[12] == "-" ? string.Empty : parts[12];
                            point.DiameterVariable = parts[13] == "-" ? string.Empty : parts[13];
                            point.ExistenceVariable = parts[14] == "-" ? string.Empty : parts[14];
                        }
                        ports.Add((point, port));
                        modelSet = true;
                        break;
                    case "detailmodes" when parts.Length >= 2:
                        detailModes = int.Parse(parts[1], CultureInfo.InvariantCulture);
                        modelSet = true;
                        break;
                }
            }
            return modelSet;
        }

        public bool getQmodelParameters(out CQmdParameter[] qmodelParameters)
        {
            qmodelParameters = modelSet ? parameters.Select(p => new CQmdParameter(p.id, p.value) { desc = p.desc }).ToArray() : null;
            return modelSet;
        }

        public void setQmodelParameterValue(string name, string value)
        {
            var parameter = parameters.FirstOrDefault(p => string.Equals(p.id, name, StringComparison.OrdinalIgnoreCase));
            if (parameter != null)
            {
                parameter.value = value;
            }
        }

        /// <summary> Applies the parameter values to the port sizes that name a parameter as their variable. </summary>
        public void calculatePictureModel()
        {
            foreach (var (point, port) in ports)
            {
                port.Size = ValueOf(point.DiameterVariable.Length > 0 ? point.DiameterVariable : point.WidthVariable, port.Size);
                port.Height = ValueOf(point.HeightVariable, port.Height);
            }
        }

        public bool getConnectionPorts(ref CQmdConnectionPort[] connectionPorts)
        {
            connectionPorts = modelSet ? ports.Select(p => p.Port).ToArray() : null;
            return modelSet;
        }

        public bool getConnectionPoints(short minId, short maxId, ref CQmdConnectionPoint[] connectionPoints)
        {
            connectionPoints = modelSet ? ports.Where(p => p.Point.Id >= minId && p.Point.Id <= maxId).Select(p => p.Point).ToArray() : null;
            return modelSet;
        }

        public bool getQmodelConnectionPoint(short id, ref CQmdConnectionPoint[] connectionPoints)
        {
            connectionPoints = ports.Where(p => p.Point.Id == id).Select(p => p.Point).ToArray();
            return connectionPoints.Length > 0;
        }

        public int getSuppportedDetailModes() => detailModes;

        public void setViewMode(viewMode viewMode) => mode = viewMode;

        public void setRenderBkgColor(short r, short g, short b) { }

        /// <summary> False: the stand-in has no renderer to draw a picture of the model. </summary>
        public bool drawPng(ref MemoryStream png, short width, short height) => false;

        public void Dispose() { }

        private short ValueOf(string variable, short current)
        {
            if (string.IsNullOrEmpty(variable))
            {
                return current;
            }
            var parameter = parameters.FirstOrDefault(p => string.Equals(p.id, variable, StringComparison.OrdinalIgnoreCase));
            return parameter != null && double.TryParse(parameter.value, NumberStyles.Float, CultureInfo.InvariantCulture, out double value)
                ? (short)Math.Round(value)
                : current;
        }
    }
}
