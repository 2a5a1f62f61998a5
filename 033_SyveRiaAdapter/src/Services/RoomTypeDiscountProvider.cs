/*
 * Keeps an integer discount for each RoomType. Initialize fills the discounts from a user
 * parameter object by reflection, and a room type that was never set reads as 0.
 */
using BelviLix.AutoDesign.Models.Enums;
using SyveRia.Adapter.Interfaces;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SyveRia.Adapter.Services
{
    public class RoomTypeDiscountProvider : IRoomTypeDiscountProvider
    {
        private Dictionary<RoomType, int> mappingDiscountValues = new Dictionary<RoomType, int>();
        public RoomTypeDiscountProvider()
        {
        }

        /// <summary>
        /// A null userParameters throws on GetType. Room types that have no matching property keep
        /// any value they already had.
        /// </summary>
        public void Initialize(object userParameters)
        {
            foreach (RoomType roomType in Enum.GetValues(typeof(RoomType)))
            {
                // The "G" format gives the enum member name, so for a member X the property looked
                // up is "XDiscount".
                PropertyInfo property = userParameters.GetType().GetProperty(roomType.ToString("G") + "Discount");
                if (property != null)
                {
                    // The unboxing cast throws if the property does not hold an int.
                    this[roomType] = (int)property.GetValue(userParameters);
                }
            }
        }
        public int this[RoomType roomType]
        {
            get
            {
                if (!mappingDiscountValues.ContainsKey(roomType))
                {
                    return 0;
                }
                return mappingDiscountValues[roomType];
            }
            set
            {
                if (!mappingDiscountValues.ContainsKey(roomType))
                {
                    mappingDiscountValues.Add(roomType, value);
                }
                mappingDiscountValues[roomType] = value;
            }
        }

        /// <summary>
        /// Returns the internal dictionary itself, so changes a caller makes to it also change this
        /// provider.
        /// </summary>
        public Dictionary<RoomType, int> GetRoomTypeDiscounts()
        {
            return mappingDiscountValues;
        }
    }
}
