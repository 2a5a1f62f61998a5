/*
 * Two ways to insert QPD data: a whole family or one variant.
 */
namespace RenriRix.Enums
{
    public enum InsertType
    {
        QpdFamily,
        QpdVariant
    }
}
