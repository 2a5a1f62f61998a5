/*
 * Extends IBaseCreateQsMessage with read-only keyword text and its language.
 */
namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IBaseCreateQsKeywordMessage : IBaseCreateQsMessage
    {
        string Keyword { get; }

        string Language { get; }
    }
}
