namespace RenroTo.Models
{
    /// <summary>
    /// A 3D model (Qmodel) entry of the product database; it carries the model attributes of a BaseElement.
    /// </summary>
    public class Qmodel : BaseElement
    {
    }
}
