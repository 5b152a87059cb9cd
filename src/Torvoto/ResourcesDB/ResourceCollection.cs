/*
 * A named group of resources inside a ResourceDatabase. Awake creates a primary source and, if the
 * definition asks for one, a separate fallback source. Get tries the primary and then the
 * fallback, logging an error and returning null when neither has the id. Add files a definition
 * into one source after checking what the collection allows.
 */
using Torvoto.Utils;
using UnityEngine;

namespace Torvoto.ResourcesDB
{
    public class ResourceCollection : MonoBehaviour
    {
        public ResourceDatabase DB { get; private set; }
        public string ID { get { return Def.ID; } }
        [SerializeField] private ResourceCollectionSource _fallbackSource;
        [SerializeField] private ResourceCollectionSource _source;
        public ResourceCollectionDefinition Def;

        void Awake()
        {
            // DB is set before the sources are created, because each source reads it through this
            // collection in its Awake.
            DB = GetComponentInParent<ResourceDatabase>();
            if (DB == null)
            {
                Debug.LogErrorFormat("无法找到数据库父亲！");
            }
            if (Def == null)
            {
                Debug.LogErrorFormat("definition is null");
            }
            else
            {
                _source = GameObjectUtils.CreateGOWithComponent<ResourceCollectionSource>("source", transform);
                if (Def.HasFallback)
                {
                    _fallbackSource = GameObjectUtils.CreateGOWithComponent<ResourceCollectionSource>("sourceFallback", transform);
                }
                else
                {
                    // Without a fallback both fields refer to one source, and Get's reference
                    // check then skips a second identical lookup.
                    _fallbackSource = _source;
                }
            }
        }

        public object Get(string id)
        {
            object resource = _source.Get(id);
            if (resource == null && _fallbackSource != _source)
            {
                resource = _fallbackSource.Get(id);
            }

            if (resource == null)
            {
                Debug.LogErrorFormat("collection {0} 无法找到id为 {1} 的资源", ID, id);
            }
            return resource;
        }


        public void Add(ResourceDefinition def, bool isFallback = false, int lang = 0)
        {
            if (isFallback && !Def.HasFallback)
            {
                Debug.LogErrorFormat("不能在没有fallback的collection使用fallback");
                return;
            }
            // Language 0 is always accepted; other indexes need a language-dependent database, and
            // the source then checks the range.
            if(lang!=0 && !DB.IsLanguageDependent)
            {
                Debug.LogErrorFormat("不能在没有语言的collection中使用lang");
                return;
            }
            if (isFallback)
            {
                _fallbackSource.Add(def,lang);
            }
            else
            {
                _source.Add(def,lang);
            }

        }



    }
}
