/*
 * Stores one language's resources by passing Get and Add to a ResourceDictionary that Awake adds
 * to this object; Dic is null until then.
 */
using UnityEngine;

namespace Torvoto.ResourcesDB
{
    public class ResourceCollectionSourceLanguage : MonoBehaviour
    {
        public ResourceDictionary Dic;


        void Awake()
        {
            Dic = gameObject.AddComponent<ResourceDictionary>();
        }

        public object Get(string id)
        {
            return Dic.Get(id);
        }

        public void Add(string id, ResourceDefinition def)
        {
            Dic.Add(id, def);
        }



    }
}
