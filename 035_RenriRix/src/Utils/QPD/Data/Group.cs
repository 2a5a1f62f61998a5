/*
 * An Entry whose ID is the group number zero-padded to eight digits, so number 42 is stored as
 * "00000042" and IDNumber parses it back. The single-argument constructor uses a fixed class id.
 */
using RenroTo.Models;
using System;

namespace RenriRix.Utils.QPD.Data
{
    public class Group : Entry
    {
        public const int MinGroupIdNumber = 0;
        public const int MinValidGroupIdNumber = 1;
        public const int MaxGroupIdNumber = 99999999;
        public const int MaxValidGroupIdNumber = 99999999;

        public Group(int id) : this(4673584u, id) { }

        public Group(uint cid, int id) : this(cid, ecid.GetClassName(cid), id) { }

        public Group(uint classId, string className, int id) : base(classId, className, FormatID(id))
        {
        }

        ///<summary>
        /// ID is a string because in the future it is desired to support prefix etc. in the id
        ///</summary>
        public int IDNumber
        {
            get => int.Parse(ID);
            set
            {
                // Only 1 through 99999999 is accepted; 0 and negatives throw.
                if (value > MaxGroupIdNumber || value <= MinGroupIdNumber)
                {
                    throw new ArgumentException($"The group ID number is out of bounds [{MinGroupIdNumber},{MaxGroupIdNumber}]");
                }
                ID = FormatID(value);
            }
        }

        public static string FormatID(int id) => FormatID((uint)id);

        /// <summary>
        /// D8 pads to at least eight digits and never truncates.
        /// </summary>
        public static string FormatID(uint id) => id.ToString("D8");
    }
}
