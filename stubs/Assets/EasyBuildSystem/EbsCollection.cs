// Stand-in for the EasyBuildSystem asset's collection: the list of buildable pieces.
using System.Collections.Generic;
using UnityEngine;
using EasyBuildSystem.Scripts.Internal.Components.Prefab;

namespace EasyBuildSystem.Scripts.Internal.Components.Collection
{
    public class EbsCollection : ScriptableObject
    {
        public List<EbsPrefab> Prefabs = new List<EbsPrefab>();
    }
}
