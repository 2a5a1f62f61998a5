/*
 * Lets the user pick any number of objects and turns those whose note attribute marks them as
 * brinebex into Provision records. Each object's handle is formatted as hex, MagiComUtils reads
 * the note for that string, and the text after the first Environment.NewLine becomes the model. A
 * prompt that throws, or any status other than OK or Cancel, yields Invalid, while Cancel or a
 * null result yields Cancelled.
 */
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using BelviLix.Plugins.MagiCOM;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.EditorInput;

namespace DalneNex.Connect.AutoCAD.Brinebex.Input;

public class ProvisionInput
{
    private readonly MagiComUtils magiCom;

    public ProvisionInput() => this.magiCom = MagiComUtils.GetMagiComUtilsInstance();

    public ProvisionSelection Select()
    {
        var editor = Application.DocumentManager.MdiActiveDocument.Editor;

        var options = new PromptSelectionOptions
        {
            SingleOnly = false,
            MessageForAdding = "Select provisions",
        };

        PromptSelectionResult result;
        try
        {
            result = editor.GetSelection(options);
        }
        catch
        {
            return ProvisionSelection.Invalid;
        }

        if (result is null || result.Status == PromptStatus.Cancel)
            return ProvisionSelection.Cancelled;

        if (result.Status != PromptStatus.OK)
            return ProvisionSelection.Invalid;

        var provisions = new List<Provision>();

        // Handles become uppercase hex strings, which is the form the attribute lookup is given.
        var ids = result.Value.GetObjectIds().Select(o => o.Handle.Value.ToString("X"));
        foreach (var id in ids)
        {
            string note;
            try
            {
                note = this.magiCom.GetPartAttribute<string>(id, "/part/void/note");
                // Objects with no note, or whose lookup throws, are skipped instead of failing the
                // selection.
                if (note is null)
                    continue;
            }
            catch
            {
                continue;
            }

            // A single note without brinebex, in any letter case, rejects the whole selection.
            if (!note.ToLower().Contains("brinebex"))
                return ProvisionSelection.Invalid;

            string model;
            // A note that is just the marker gives an empty model, while "brinebex" + NewLine +
            // "A1" gives the model "A1".
            if (note.Length > "brinebex".Length)
            {
                var newLinePos = note.IndexOf(Environment.NewLine, StringComparison.InvariantCulture);
                model = note.Substring(newLinePos + Environment.NewLine.Length);
            }
            else
                model = string.Empty;

            provisions.Add(new Provision(id, model));
        }

        return new ProvisionSelection { Provisions = provisions };
    }
}
