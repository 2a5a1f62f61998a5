/*
 * Keyword message contract adding both a category code and a component code.
 */
namespace DalneNex.Common.Messaging.Interfaces
{
    public interface ICreateQsComponentKeyword : IBaseCreateQsKeywordMessage
    {
        string CategoryCode { get; }
        string ComponentCode { get; }
    }
}
