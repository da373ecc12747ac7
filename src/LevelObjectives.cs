/*
 * Keeps the level's objectives, reachable through the static instance once Awake has run, and
 * expands key objectives into one list entry per key still owed, so callers can count or hand out
 * keys one by one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BlockBlastTwo
{
    public class LevelObjectives : MonoBehaviour
    {
        public static LevelObjectives instance;
        public List<ObjectiveCalculater> AnalizedObjectives = new List<ObjectiveCalculater>();

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// One entry per key still to collect.
        /// </summary>
        public List<ObjectiveCalculater> GetObjectivesKeys()
        {
            List<ObjectiveCalculater> keys = new List<ObjectiveCalculater>();
            foreach (ObjectiveCalculater objective in AnalizedObjectives)
            {
                if (objective.MainType != PlayObjectBaseLogic.PlayObjectType.MISSION_KEY)
                {
                    continue;
                }
                // TargetCount 2 with CurrentCount 0 gives two entries; a reached or passed count
                // gives none.
                for (int i = objective.CurrentCount; i < objective.TargetCount; i++)
                {
                    keys.Add(objective);
                }
            }
            return keys;
        }
    }
}
