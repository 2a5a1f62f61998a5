/*
 * Asks for two points, with the second rubber-banded from the first, and wraps them in a
 * WallSelection. A failed first pick yields Cancelled, while a failed second pick yields an
 * invalid selection that is not marked cancelled.
 */
using Autodesk.AutoCAD.Geometry;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.EditorInput;

namespace DalneNex.Connect.AutoCAD.Brinebex.Input;

public class WallInput
{
	public WallSelection Select()
	{
		var editor = Application.DocumentManager.MdiActiveDocument.Editor;
		var resultStart = editor.GetPoint(new PromptPointOptions("Select wall or floor thickness"));
		if (resultStart.Status != PromptStatus.OK)
			return WallSelection.Cancelled;

		var resultEnd = editor.GetPoint(new PromptPointOptions(string.Empty) { BasePoint = resultStart.Value, UseBasePoint = true });
		if (resultEnd.Status != PromptStatus.OK)
			return new WallSelection();

		return new WallSelection(resultStart.Value, resultEnd.Value);
	}
}
