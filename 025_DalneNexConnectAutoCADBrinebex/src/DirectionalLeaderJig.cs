using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace DalneNex.Connect.AutoCAD.Brinebex;

/// <summary>
/// Jig that drags the end of a leader with text from a fixed start point.
/// </summary>
public class DirectionalLeaderJig : EntityJig
{
    private readonly string text;
    private Point3d start, end;
    private int index, lineIndex;
    private bool started;

    public DirectionalLeaderJig(string txt, Point3d start, MLeader leader) : base(leader)
    {
        text = txt;
        this.start = start;
        end = start;
        started = false;
    }
    // Jig sampler, should query what you want here
    protected override SamplerStatus Sampler(JigPrompts jigPrompts)
    {
        // Here we ask the user to select a point again.
        var jigOptions = new JigPromptPointOptions
        {
            UserInputControls = UserInputControls.NoNegativeResponseAccepted | UserInputControls.Accept3dCoordinates,
            Message = "\nSelect position"
        };

        // Set the point. If the point does not change, no update is needed
        var pointResult = jigPrompts.AcquirePoint(jigOptions);

        // Compared before the status check, so an unchanged point returns NoChange even if the
        // prompt was not OK.
        if (end == pointResult.Value)
        {
            return SamplerStatus.NoChange;
        }

        if (pointResult.Status == PromptStatus.OK)
        {
            end = pointResult.Value;
            return SamplerStatus.OK;
        }

        return SamplerStatus.Cancel;
    }

    // Update the jigged entity
    protected override bool Update()
    {
        var annotation = (MLeader)Entity;

        // Update the line position
        if (!started)
        {
            // The leader is only built once the cursor has left the start point, so a zero-length
            // leader is never created.
            if (start.DistanceTo(end) > Tolerance.Global.EqualPoint)
            {
                annotation.ContentType = ContentType.MTextContent;
                var mText = new MText() { Contents = text, TextHeight = 125 };
                annotation.MText = mText;
                annotation.ArrowSize = 15;
                index = annotation.AddLeader();
                lineIndex = annotation.AddLeaderLine(index);
                annotation.AddFirstVertex(lineIndex, start);
                annotation.AddLastVertex(lineIndex, end);
                started = true;
            }
        }
        else
        {
            annotation.Visible = true;
            annotation.SetLastVertex(lineIndex, end);
        }

        if (started)
        {
            // The dogleg points toward the side the end lies on, so the text sits beyond the
            // leader end on either side.
            var vectorDirections = new Vector3d(end.X >= start.X ? 1 : -1, 0, 0);
            annotation.SetDogleg(index, vectorDirections);
        }

        // True tells the Jig to go ahead and update
        return true;
    }
}
