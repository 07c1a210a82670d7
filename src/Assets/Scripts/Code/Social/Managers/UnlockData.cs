using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievements unlocked by reaching a level (Resources/Data/UnlockData).
/// </summary>
public class UnlockData : ScriptableObject
{
    public class UnlockBundle
    {
        public string AchievementCode;
        public int level;
    }

    public List<UnlockBundle> UnlockBundles;
}
