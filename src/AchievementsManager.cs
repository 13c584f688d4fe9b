using UnityEngine;

public enum AchievementsCondition
{
    None,
    ClearTime,
    DeathCount
}

public class AchievementsManager : MonoBehaviour
{
    public Achievement AchievementsCondition1 = new Achievement();
    public Achievement AchievementsCondition2 = new Achievement();

    /// <summary>
    /// One condition a stage sets for an achievement, and the value that meets it.
    /// </summary>
    public class Achievement
    {
        static readonly string[] titles = { "", "Clear Time", "Death Count" };
        public AchievementsCondition condition;
        public int value;

        public string GetTitleText()
        {
            return titles[(int)condition];
        }
    }
}
