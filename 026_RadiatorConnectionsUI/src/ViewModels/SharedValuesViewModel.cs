using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using MathNet.Spatial.Euclidean;
using RadiatorConnections.UI.Enums;
using SyveRia.Models.Geometry;

namespace RadiatorConnections.UI.ViewModels
{
	/// <summary>
	/// Values shared between the viewer's views: the routing settings the user changes, the cursor, the start point
	/// and the state of the last result.
	/// </summary>
	public class SharedValuesViewModel : INotifyPropertyChanged
	{
		private Point3D _cursorRealPosition;
		private Int2? _cursorIndex;
		private Point3D _startPoint3D;

		public event PropertyChangedEventHandler PropertyChanged;

		public double GridLength { get; set; } = 100;
		public double RougherGridLength { get; set; } = 300;
		public double BendFactor { get; set; } = 1;
		public double ObstacleCostFactor { get; set; } = 1;
		public bool PreferWalls { get; set; } = true;
		public double PreferWallsFactor { get; set; } = 0.5;
		public bool RadiatorBias { get; set; }
		public bool AddGuideLinesUnderRadiators { get; set; } = true;
		public double StartPointHeight { get; set; } = 50;

		public Point3D StartPoint3D { get => _startPoint3D; set { _startPoint3D = value; OnPropertyChanged(); } }
		public Point2D StartPoint2D
		{
			get => new Point2D(StartPoint3D.X, StartPoint3D.Y);
			set => StartPoint3D = new Point3D(value.X, value.Y, StartPointHeight);
		}

		public Point3D CursorRealPosition { get => _cursorRealPosition; set { _cursorRealPosition = value; OnPropertyChanged(); OnPropertyChanged(nameof(CoordinateLabel)); } }
		/// <summary>Grid cell under the cursor; null outside the grid.</summary>
		public Int2? CursorIndex { get => _cursorIndex; set { _cursorIndex = value; OnPropertyChanged(); OnPropertyChanged(nameof(CoordinateLabel)); } }
		public string CoordinateLabel => $"Real: ({CursorRealPosition.X}, {CursorRealPosition.Y})\nIndex: {(CursorIndex.HasValue ? CursorIndex.Value.ToString() : "-")}";

		public string RadiatorOrderDescription { get; set; } = "No ordering";

		public long TotalTimeMs { get; set; }
		public bool? Found { get; set; }
		public string FoundText { get; set; }
		public Brush FoundBrush => Found == true ? Brushes.Green : Brushes.Red;
		public Visibility ResultVisibility => Found.HasValue ? Visibility.Visible : Visibility.Collapsed;

		public bool ShowHeatmap { get; set; }
		public bool ShowCellCost { get; set; }
		public float[,] CellCostValues { get; set; }

		/// <summary>Messages shown to the user, latest last.</summary>
		public List<(NotifyLevel level, string message)> Notifications { get; } = new List<(NotifyLevel, string)>();

		public void Notify(NotifyLevel level, string message)
		{
			Notifications.Add((level, message));
			OnPropertyChanged(nameof(Notifications));
		}

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
