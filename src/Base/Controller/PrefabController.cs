using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Structure;
using UnityEngine;

namespace Melvania.Base.Controller
{
    public class PrefabController : SingletonMonoBehaviour
    {
        /// <summary>
        /// Filled by the scene; each prefab is found by its object name.
        /// </summary>
        public List<GameObject> Prefabs;

        public GameObject GetPrefab(string prefabName)
        {
            return Prefabs.First(x => x.name == prefabName);
        }
    }
}
