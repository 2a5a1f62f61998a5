using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalneNex.Connect.AutoCAD.Brinebex.Input;

/// <summary>
/// Picks the pipes that go through the wall; each picked part must be a pipe of the add-on whose data can be read.
/// </summary>
public class PipeInput
{
	private readonly string appName;

	public PipeInput(string appName) => this.appName = appName;

	public PipeSelection Select()
	{
		var editor = Application.DocumentManager.MdiActiveDocument.Editor;
		var options = new PromptSelectionOptions
		{
			SingleOnly = false,
			MessageForAdding = "Select pipes",
		};

		PromptSelectionResult result;
		try
		{
			result = editor.GetSelection(options);
		}
		catch
		{
			return PipeSelection.Invalid;
		}

		if (result is null || result.Status == PromptStatus.Cancel)
			return PipeSelection.Cancelled;

		if (result.Status != PromptStatus.OK)
			return PipeSelection.Invalid;

		var pipes = new List<Pipe>();
		foreach (var handle in result.Value.GetObjectIds().Select(o => o.Handle.Value.ToString("X")))
		{
			// Parts that are not pipes are left out of the selection.
			if (!PipeDataCollector.CheckPartClassName(handle))
				continue;

			bool success = PipeDataCollector.GetSize(handle, out double diameter);
			success &= PipeDataCollector.GetMaterial(handle, out string material);
			success &= PipeDataCollector.GetStartAndEndPoints(handle, out Point3d startPoint, out Point3d endPoint);
			PipeDataCollector.GetIfcGuid(handle, out string ifcGuid);
			if (!success)
				continue;

			pipes.Add(new Pipe(handle, ifcGuid, System.Convert.ToInt32(diameter), material, startPoint, endPoint));
		}

		if (pipes.Count == 0)
			return PipeSelection.Invalid;

		return new PipeSelection
		{
			Pipes = BrinebexUtils.SortPipes(ref pipes),
			Editor = editor,
		};
	}
}
