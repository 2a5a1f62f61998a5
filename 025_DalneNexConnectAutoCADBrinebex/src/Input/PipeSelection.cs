/*
 * Carries the pipes a user picked, with the editor and operation they came from, and derives the
 * run's orientation from the first pipe. Direction builds a line from that pipe, moves it by the
 * current UCS when TransformToWcs holds, and counts it as vertical only when the size of Z
 * strictly exceeds both X and Y. RotationVector then gives the Z axis for horizontal and the X
 * axis for vertical.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using System;
using System.Linq;
using ArgumentNullException = System.ArgumentNullException;

namespace DalneNex.Connect.AutoCAD.Brinebex.Input;

public class PipeSelection
{
	public const int DefaultDistance = 100;

	private enum PipeDirection
	{
		Horizontal,
		Vertical
	}

	public PipeSelection()
	{
		Distance = DefaultDistance;
		XrefFile = string.Empty;
		IsValid = true;
	}

	public static PipeSelection Cancelled => new PipeSelection { IsCancelled = true };

	public static PipeSelection Invalid => new PipeSelection { IsValid = false };

	public Vector3d RotationVector => Direction switch
	{
		PipeDirection.Horizontal => Vector3d.ZAxis,
		_ => Vector3d.XAxis,
	};

	public Editor? Editor { get; set; }

	public List<Pipe>? Pipes { get; set; }

	public int Distance { get; internal set; }

	public string XrefFile { get; set; }

	public bool IsValid { get; private set; }

	public bool IsHorizontal => Direction == PipeDirection.Horizontal;

	public bool IsVertical => Direction == PipeDirection.Vertical;

	public bool IsCancelled { get; internal set; }

	/// <summary>
	/// False only when Operation is exactly an EditUnit and XrefFile is non-empty.
	/// </summary>
	public bool TransformToWcs => Operation?.GetType() != typeof(EditUnit) || string.IsNullOrEmpty(XrefFile);

	public object? Operation { get; set; }

	private PipeDirection Direction
	{
		get
		{
			// Throws when Pipes is null, and needs Editor to be set whenever TransformToWcs holds.
			var line = new Line3d(Pipes?.First().StartPoint ?? throw new ArgumentNullException(), Pipes.First().EndPoint);
			if (TransformToWcs)
				line.TransformBy(Editor!.CurrentUserCoordinateSystem);

			var direction = line.Direction;
			// A direction of (0.7, 0, 0.7) is a tie, so it stays Horizontal.
			return Math.Abs(direction.Z) > Math.Abs(direction.X) && Math.Abs(direction.Z) > Math.Abs(direction.Y)
				? PipeDirection.Vertical
				: PipeDirection.Horizontal;
		}
	}
}
