/*
 * Maps string ids to resource definitions on a component and resolves an id to its loaded object
 * through ResourceDefinition.GetRes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Torvoto.ResourcesDB
{
    public class ResourceDictionary : MonoBehaviour
    {
        void Awake()
        {
            _dic = new Dictionary<string, ResourceDefinition>();
        }

        Dictionary<string, ResourceDefinition> _dic;

        public void Add(string id, ResourceDefinition def)
        {
            // Empty ids and null definitions are dropped silently; a repeated id replaces the
            // earlier definition.
            if (string.IsNullOrEmpty(id) || def == null)
            {
                return;
            }
            else
            {
                _dic[id] = def;
            }
        }

        public object Get(string id)
        {
            // Unknown ids give null; a null id makes ContainsKey throw.
            if (_dic.ContainsKey(id))
            {
                var def = _dic[id];
                if (def != null)
                {
                    return def.GetRes();
                }
            }
            return null;
        }
    }
}
