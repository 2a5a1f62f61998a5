/*
 * Keyword message contract adding a category code to the inherited keyword fields.
 */
namespace DalneNex.Common.Messaging.Interfaces
{
    public interface ICreateQsCategoryKeyword : IBaseCreateQsKeywordMessage
    {
        string CategoryCode { get; }
    }
}
