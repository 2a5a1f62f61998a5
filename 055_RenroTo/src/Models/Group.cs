using System;

namespace RenroTo.Models
{
    /// <summary>
    /// A product group of the database: the owner of products (their GroupID attribute holds its id number).
    /// </summary>
    public class Group : BaseElement
    {
        /// <summary> The class id of groups. </summary>
        public const uint GroupClassId = 4673584u;

        public Group()
        {
            ClassID = GroupClassId;
        }

        /// <summary>
        /// The id as a number; the id is the number written with eight digits, as in "00000042".
        /// </summary>
        public long IDNumber
        {
            get => long.TryParse(ID, out long number) ? number : 0;
            set
            {
                if (value > MaxGroupIdNumber || value < MinGroupIdNumber)
                {
                    throw new ArgumentException($"The group ID number is out of bounds [{MinGroupIdNumber},{MaxGroupIdNumber}]");
                }
                ID = value.ToString("D8");
            }
        }
    }
}
