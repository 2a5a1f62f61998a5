/*
 * Measures the spacing between neighbouring pipes where they pass the wall's start point, and
 * checks that spacing against allowed values. Each constructor projects the wall start point onto
 * pipe lines, measures consecutive projections and rounds each gap to an int. The first
 * constructor uses the pipes of one selection, and the second uses the first pipe of each
 * selection. For vertical runs, AreDistancesValid looks up the vertical list. For other runs it
 * requires every distinct distance to fall inside a single horizontal band.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using System.Linq;
using System;

namespace DalneNex.Connect.AutoCAD.Brinebex.Input;

public class SelectionValidator
{
	private readonly PipeSelection? pipeSelection;
	private readonly List<PipeSelection> pipeSelections;

	public SelectionValidator(PipeSelection pipeSelection, WallSelection wallSelection)
	{
		this.pipeSelection = pipeSelection;
		Distances = new List<int>();
		// Three pipes give two distances: first to second, and second to third.
		for (int i = 0; i < pipeSelection.Pipes.Count - 1; i++)
		{
			var p1 = new Line3d(pipeSelection.Pipes[i].StartPoint, pipeSelection.Pipes[i].EndPoint);
			var p2 = new Line3d(pipeSelection.Pipes[i + 1].StartPoint, pipeSelection.Pipes[i + 1].EndPoint);
			// Each pipe is treated as an infinite line, so the wall point does not have to lie
			// within the pipe's own segment.
			var p1Point = p1.GetClosestPointTo(wallSelection.StartPoint).Point;
			var p2Point = p2.GetClosestPointTo(wallSelection.StartPoint).Point;
			var distance = p1Point.DistanceTo(p2Point);
			Distances.Add((int)Math.Round(distance));
		}
	}

	public SelectionValidator(List<PipeSelection> pipeSelections, WallSelection wallSelection)
	{
		this.pipeSelections = pipeSelections;
		Distances = new List<int>();
		for (int i = 0; i < pipeSelections.Count - 1; i++)
		{
			var p1 = new Line3d(pipeSelections[i].Pipes[0].StartPoint, pipeSelections[i].Pipes[0].EndPoint);
			var p2 = new Line3d(pipeSelections[i + 1].Pipes[0].StartPoint, pipeSelections[i + 1].Pipes[0].EndPoint);
			var p1Point = p1.GetClosestPointTo(wallSelection.StartPoint).Point;
			var p2Point = p2.GetClosestPointTo(wallSelection.StartPoint).Point;
			var distance = p1Point.DistanceTo(p2Point);
			Distances.Add((int)Math.Round(distance));
		}
	}

	public static List<int> HorizontalNominalValues => new List<int> { 70, 100, 120, 160 };

	public List<int> Distances { get; set; }

	public List<int> ValidHorizontalDistances70 => new List<int> { 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75 };

	public List<int> ValidHorizontalDistances100 => new List<int> { 95, 96, 97, 98, 99, 100, 101, 102, 103, 104, 105 };

	public List<int> ValidHorizontalDistances120 => new List<int> { 115, 116, 117, 118, 119, 120, 121, 122, 123, 124, 125 };

	public List<int> ValidHorizontalDistances160 => new List<int> { 155, 156, 157, 158, 159, 160, 161, 162, 163, 164, 165 };

	public List<int> ValidVerticalDistances => new List<int>
		{ 70, 75, 80, 85, 90, 95, 100, 105, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 230, 240 };

	public bool AreDistancesSame => Distances.Distinct().Count() == 1;

	public bool AreDistancesValid()
	{
		if (pipeSelection is not null && pipeSelection.IsVertical)
			return ValidVerticalDistances.Contains(Distances.Distinct().First());

		if (pipeSelections is not null && pipeSelections.First().IsVertical)
			return ValidVerticalDistances.Contains(Distances.Distinct().First());

		var distances = Distances.Distinct().ToList();
		// Each band spans its nominal value plus or minus 5, and all distances must fit one band:
		// 98 and 103 pass at 100, while 98 and 118 fail.
		if (!distances.Except(ValidHorizontalDistances70).Any())
			return true;

		if (!distances.Except(ValidHorizontalDistances100).Any())
			return true;

		if (!distances.Except(ValidHorizontalDistances120).Any())
			return true;

		if (!distances.Except(ValidHorizontalDistances160).Any())
			return true;

		return false;
	}
}
