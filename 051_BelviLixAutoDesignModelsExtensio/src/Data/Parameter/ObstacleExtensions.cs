/*
 * Extension methods that classify an obstacle as a wall by its type and test its description
 * against a list of filter words.
 */
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Models.Extensions.Data.Parameter
{
    public static class ObstacleExtensions{


        /// <summary>
        /// Only these three wall types count; every other type gives false.
        /// </summary>
        public static bool IsWall(this IObstacle obs){
            return obs.Type == ObstacleType.Wall ||
            obs.Type == ObstacleType.Wall_R30 ||
            obs.Type == ObstacleType.Wall_R60;
        }

        public static bool IsObstacleFiltered(this IObstacle obs, List<string> filterList){
            bool isFiltered = false;
            var descriptionLowerCase = obs.Description.ToLower();
            foreach(var word in filterList){
                // Case-insensitive substring match that stops at the first hit; an empty list
                // leaves the result false.
                if(descriptionLowerCase.Contains(word.ToLower())){
                    isFiltered = true;
                    break;
                }
            }            

            return isFiltered;
        }

    }

}
