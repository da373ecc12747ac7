using System.Collections.Generic;
using UnityEngine;

namespace BlockBlastTwo
{
    /// <summary>
    /// Holds the prefabs and pools their copies.
    /// </summary>
    public class ReferanceHandler : MonoBehaviour
    {
        public static ReferanceHandler instance;

        public GameObject Lightning;
        public GameObject LightningItemHitIdleParticle;
        public GameObject LightningItemHitParticle;
        public GameObject PlayObjectUI;

        static Dictionary<GameObject, List<GameObject>> Pool = new Dictionary<GameObject, List<GameObject>>();

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// An inactive copy of the prefab made earlier, else a new copy kept for later. Activating
        /// a copy is what marks it in use.
        /// </summary>
        public static GameObject Get(GameObject prefab)
        {
            if (!Pool.ContainsKey(prefab))
            {
                Pool.Add(prefab, new List<GameObject>());
            }

            List<GameObject> copies = Pool[prefab];
            for (int i = 0; i < copies.Count; i++)
            {
                if (copies[i] != null && !copies[i].activeSelf)
                {
                    return copies[i];
                }
            }

            GameObject copy = Instantiate(prefab);
            copies.Add(copy);
            return copy;
        }
    }
}
