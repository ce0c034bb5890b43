/*
 * Describes achievements by name and type, and gives a ScriptableObject that holds the game's full
 * list of them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garvedex.Achievements
{
    public class Achievement
    {
        public string Name;
        public AchievementType Type;
    }

    public class AchievementDatabase : ScriptableObject
    {
        public List<Achievement> Achievements = new();
    }
}
