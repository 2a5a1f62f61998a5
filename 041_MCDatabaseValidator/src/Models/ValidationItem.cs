/*
 * Holds the outcome of one validation check, tagged with what was checked and an optional
 * attribute name. The result's shape is not stored: it is inferred from which payload property is
 * non-null, falling back to the single SimpleErrorMessage when none is set. HasErrors and
 * ErrorMessages both switch on that inferred shape. If several payloads are set, only the
 * highest-priority one is seen and the others are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MCDatabaseValidator.Models
{
    public class ValidationItem
    {
        public enum ValidationResultType
        {
            RowErrorMessage = 0,
            SimpleError = 1,
            SimpleErrorList = 2,
            FloatValueError = 3
        }

        public ValidationItem(ValidatorEnums.ValidationTarget validationTarget, string attributeName = "")
        {
            this.ValidationTarget = validationTarget;
            this.AttributeName = attributeName;
        }

        /// <summary>
        /// Priority is row dictionary, then simple list, then float dictionary, which is not the
        /// enum's numeric order. For example, an item with both SimpleErrorMessageList and
        /// FloatValueErrorMessageDictionary set reports SimpleErrorList and never exposes its float
        /// errors.
        /// </summary>
        public ValidationResultType ResultType
        {
            get
            {
                if (RowErrorMessageDictionary != null)
                {
                    return ValidationResultType.RowErrorMessage;
                }

                if (SimpleErrorMessageList != null)
                {
                    return ValidationResultType.SimpleErrorList;
                }

                if(FloatValueErrorMessageDictionary != null)
                {
                    return ValidationResultType.FloatValueError;
                }

                return ValidationResultType.SimpleError;
            }
        }

        public string AttributeName { get; set; }

        /// <summary>
        /// For the collection shapes, any entry counts as an error, even an entry whose value is
        /// NoErrors. A list holding only NoErrors therefore reports true.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                switch (ResultType)
                {
                    case ValidationResultType.RowErrorMessage:
                        {
                            return RowErrorMessageDictionary !=null && RowErrorMessageDictionary.Count > 0;
                        }

                    case ValidationResultType.SimpleError:
                        {
                            // This is also the fallback when no payload is set. An untouched item
                            // has SimpleErrorMessage at its default, NoErrors, so it reports no
                            // errors.
                            return SimpleErrorMessage != ValidatorEnums.ErrorMessage.NoErrors;
                        }

                    case ValidationResultType.SimpleErrorList:
                        {
                            return SimpleErrorMessageList != null && SimpleErrorMessageList.Count > 0;
                        }

                    case ValidationResultType.FloatValueError:
                        {
                            return FloatValueErrorMessageDictionary != null && FloatValueErrorMessageDictionary.Count > 0;
                        }

                    default:
                        return false;
                }
            }
        }

        public ValidatorEnums.ValidationTarget ValidationTarget { get; set; }

        public Dictionary<int, ValidatorEnums.ErrorMessage> RowErrorMessageDictionary { get; set; }

        public ValidatorEnums.ErrorMessage SimpleErrorMessage { get; set; }

        public List<ValidatorEnums.ErrorMessage> SimpleErrorMessageList { get; set; }

        public Dictionary<float, ValidatorEnums.ErrorMessage> FloatValueErrorMessageDictionary { get; set; }

        /// <summary>
        /// The dictionary shapes return a new list of their values, in Dictionary enumeration
        /// order. SimpleErrorList returns the stored list itself, so changing the result changes
        /// the item. A clean SimpleError item yields a one-element list containing NoErrors, not an
        /// empty list.
        /// </summary>
        public List<ValidatorEnums.ErrorMessage> ErrorMessages
        {
            get
            {
                switch (ResultType)
                {
                    case ValidationResultType.RowErrorMessage:
                        {
                            return RowErrorMessageDictionary.Values.ToList();
                        }
                    case ValidationResultType.SimpleError:
                        {
                            return new List<ValidatorEnums.ErrorMessage>() { this.SimpleErrorMessage };
                        }
                    case ValidationResultType.SimpleErrorList:
                        {
                            return this.SimpleErrorMessageList;
                        }
                    case ValidationResultType.FloatValueError:
                        {
                            return FloatValueErrorMessageDictionary.Values.ToList();
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
