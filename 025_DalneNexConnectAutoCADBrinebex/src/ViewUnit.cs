/*
 * Runs an AutoCAD command that shows the product data stored on an existing provision object. The
 * pre-operation gets a handle, joins the JSON text spread over the object's user variables, and
 * deserializes it as BrinebexJsonData. It then reads the object's note and builds a
 * ProvisionRequest before initializing the product selection. The operation opens the product
 * browser and returns true whatever is chosen, and the post-operation does nothing.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using BelviLix.Plugins.MagiCOM;
using DalneNex.Connect.AutoCAD.Commands;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using DalneNex.Connect.AutoCAD.Brinebex.Serialization;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Enums;
using Newtonsoft.Json;
using System.Linq;

namespace DalneNex.Connect.AutoCAD.Brinebex;

public class ViewUnit : InsertCommandBase
{
    public ViewUnit()
    {
        productSelection = new BrinebexProductSelection(MCCApp.AllSettings, Info);
        InvokeOnFeatureCreated();
    }

    public static string CommandName => GetCommandName(typeof(ViewUnit));
    public static ConnectFeatureInfo? FeatureInfo { get; set; }
    public override string CommandsName => CommandName;
    public override ConnectFeatureInfo? Info { get => FeatureInfo; set => FeatureInfo = value; }

    protected override string AppName => MCCApp.AllSettings.AppName;

    [CommandMethod("MCCBrinebexViewUnit")]
    public override void Execute()
    {
        base.Execute();
    }

    public override bool StartPreOperation(params object[] parameters)
    {
        try
        {
            var handle = BrinebexUtils.GetHandle();
            // A null handle ends the command quietly, with no message.
            if (handle is null)
            {
                return false;
            }

            var magicom = new MagiCOM();
            var json = GetJsonData(magicom, handle);
            // Only the first provision created per insert carries data; the others hold a single
            // empty piece, so their joined text is empty, deserializes to null and fails here.
            if (!TryDeserializeBrinebexJsonData(json, out var deserialized))
            {
                return false;
            }

            // The note becomes the request's Comment.
            var note = BrinebexUtils.GetNote(magicom, handle);

            SetProvisionRequest(deserialized!, note);

            return productSelection!.Initialize();
        }
        catch (Autodesk.AutoCAD.Runtime.Exception ex)
        {
            ErrorUtils.ShowErrorMessage(ex.Message);
            return false;
        }
    }

    public override bool StartOperation(params object[] parameters)
    {
        productSelection!.BrowseProducts();
        return true;
    }

    public override bool StartPostOperation(params object[] parameters)
    {
        return true;
    }

    /// <summary>
    /// Any exception during deserialization turns into false. The explicit throw sends a null
    /// result, such as from empty text, into the same catch.
    /// </summary>
    private bool TryDeserializeBrinebexJsonData(string json, out BrinebexJsonData? deserialized, bool showErrorMessage = true)
    {
        deserialized = null;
        try
        {
            deserialized = JsonConvert.DeserializeObject<BrinebexJsonData>(json);
            if (deserialized is null)
            {
                throw new System.NullReferenceException("(BrinebexJsonData) 'deserialized' is null");
            }

            return true;
        }
        catch
        {
            if (showErrorMessage)
            {
                ErrorUtils.ShowInfoMessage(Resources.SelectFirstVoidObjectInAGroup);
            }

            return false;
        }
    }

    private string GetJsonData(MagiCOM magicom, string handle)
    {
        // The max char count of a void attribute is 255 characters.
        // To bypass this limitation, the data is written in 61-character
        // pieces over as many void user variables as it needs.

        string result = string.Empty;
        // The parts are read back and joined in order, up to the first missing or empty variable.
        for (int i = 0; magicom.GetPartAtt(handle, $"/Part/UserVar[{i}]", out var data) == 0 && !string.IsNullOrEmpty(data); i++)
        {
            result += data;
        }

        return result;
    }

    /// <summary>
    /// Series is "h" when the hull id starts with h or H, and "s" otherwise. SideVector is written
    /// as text in the form X:1,Y:0,Z:0.
    /// </summary>
    private void SetProvisionRequest(BrinebexJsonData deserialized, string note)
    {
        ((BrinebexProductSelection)productSelection!).ProvisionRequest = new ProvisionRequest()
        {
            SelectedProvisionId = deserialized.Hull,
            Comment = note,
            Series = deserialized.Hull.ToLower().ToCharArray().First() == 'h'
                ? "h"
                : "s",
            Pipes = deserialized.Parts.Select(p =>
            {
                // Each part string is split into its digits and its other characters, so "s110"
                // gives diameter 110 and series "s". Digits anywhere are joined, so "a1b2" gives
                // 12.
                int diameter = int.Parse(System.Text.RegularExpressions.Regex.Replace(p, "[^\\d]", string.Empty));
                string series = System.Text.RegularExpressions.Regex.Replace(p, "[\\d]", string.Empty);
                return new Pipe(diameter, series);
            }).ToList(),
            SideVector = $"X:{deserialized.Direction.X},Y:{deserialized.Direction.Y},Z:{deserialized.Direction.Z}",
        };
    }

    /// <summary>
    /// This variant, marked obsolete, does the same work in one method. It picks a single object
    /// itself, reads exactly four user variables rather than stopping at the first empty one, and
    /// reads the note from /Part/Void/Note.
    /// </summary>
    [System.Obsolete]
    public void Execute_OLD()
    {
        try
        {
            var editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var options = new PromptSelectionOptions { SingleOnly = true };
            var selection = editor.GetSelection(options);

            if (selection.Status != PromptStatus.OK)
            {
                return;
            }

            // The first selected object's handle value is formatted as uppercase hexadecimal.
            var handle = selection.Value.GetObjectIds().FirstOrDefault().Handle.Value.ToString("X");

            BrinebexJsonData? sser;
            MagiCOM magicom = new MagiCOM();
            var json = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                magicom.GetPartAtt(handle, $"/Part/UserVar[{i}]", out var data);
                json += data;
            }

            try
            {
                sser = JsonConvert.DeserializeObject<BrinebexJsonData>(json);
                if (sser == null)
                {
                    throw new Autodesk.AutoCAD.Runtime.Exception();
                }
            }
            catch
            {
                ErrorUtils.ShowInfoMessage(Resources.SelectFirstVoidObjectInAGroup);
                return;
            }

            magicom.GetPartAtt(handle, "/Part/Void/Note", out var note);

            ((BrinebexProductSelection)productSelection!).ProvisionRequest = new ProvisionRequest()
            {
                SelectedProvisionId = sser.Hull,
                Comment = note,
                Series = sser.Hull.ToLower().ToCharArray().First() == 'h'
                    ? "h"
                    : "s",
                Pipes = sser.Parts.Select(p =>
                {
                    int diameter = int.Parse(System.Text.RegularExpressions.Regex.Replace(p, "[^\\d]", string.Empty));
                    string series = System.Text.RegularExpressions.Regex.Replace(p, "[\\d]", string.Empty);
                    return new Pipe(diameter, series);
                }).ToList(),
                SideVector = $"X:{sser.Direction.X},Y:{sser.Direction.Y},Z:{sser.Direction.Z}"
            };

            // The request must be set before the base command runs its stages.
            base.Execute();
        }
        catch (Autodesk.AutoCAD.Runtime.Exception error)
        {
            ErrorUtils.ShowErrorMessage(error.Message);
        }
    }
}
