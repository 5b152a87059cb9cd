/*
 * Builds a runtime store of resources grouped into named collections from an XML-deserializable
 * definition. ResourceDatabase.Create validates the definition, makes a new GameObject carrying
 * the database component and adds one child collection per collection definition. Lookups go by
 * collection id and then by resource id. Resources can be added either as ready objects or as
 * prebuilt ResourceDefinition instances. The current and fallback language indices are kept within
 * 0 to LanguageCount minus one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torvoto.Utils;
using Torvoto.Validations;

namespace Torvoto.ResourcesDB
{
    [XmlRoot("ResourceDatabase")]
    public class ResourceDatabaseDefinition
    {
        /// <summary>
        /// Serialized as a Collections element holding one Collection element per entry, matching
        /// the XML shape used in ResourceDBTest1.
        /// </summary>
        [XmlArrayItem("Collection")]
        public ResourceCollectionDefinition[] Collections;
        public bool IsLanguageDependent;

        /// <summary>
        /// within [1, +)
        /// </summary>
        public int LanguageCount = 1;

        /// <summary>
        /// Checks the language rules and that at least one collection exists, and returns whether
        /// all held. It is called from ResourceDatabase.Create before any collection is built.
        /// </summary>
        public bool Validate()
        {
            bool isValid;
            // Example: a definition that is not language dependent fails with LanguageCount 2,
            // while a language-dependent one with 3 passes.
            if (IsLanguageDependent)
            {
                isValid = Check.IsTrue(LanguageCount > 0, message: string.Format("一个依赖于语言的资源数据库必须有大于0个语言，现在是{0}个", LanguageCount));
            }
            else
            {
                isValid = Check.IsTrue(LanguageCount == 1, message: string.Format("一个不依赖于语言的资源数据库必须是1个语言，现在是{0}个", LanguageCount));
            }
            // The language check has already run, so both checks run before the results are
            // combined; the result is true only if both passed.
            return Check.IsArrayNotNullOrEmpty(Collections, message: "Collections") && isValid;
        }
    }

    public class ResourceDatabase : MonoBehaviour
    {
        /// <summary>
        /// Read through the stored definition, so it is only usable after Create has set _def.
        /// </summary>
        public int LanguageCount
        {
            get
            {
                return _def.LanguageCount;
            }
        }

        /// <summary>
        /// Derived from the count alone, not from the definition's IsLanguageDependent flag, so a
        /// count of 1 reads as false either way.
        /// </summary>
        public bool IsLanguageDependent
        {
            get
            {
                return LanguageCount > 1;
            }
        }

        public int CurLang
        {
            get { return _curLang; }
            set
            {
                // Example: with LanguageCount 3, values 0 to 2 are stored, while 3 or -1 is logged
                // and ignored, keeping the old index.
                if (value >= 0 && value < LanguageCount)
                {
                    _curLang = value;
                }
                else
                {
                    Debug.LogErrorFormat("无法设置语言");
                }
            }
        }

        int _curLang;

        public int FallbackLang
        {
            get { return _fallbackLang; }
            set
            {
                // Same range rule as CurLang: an out-of-range value is logged and the old index
                // kept.
                if (value >= 0 && value < LanguageCount)
                {
                    _fallbackLang = value;
                }
                else
                {
                    Debug.LogErrorFormat("无法设置语言");
                }
            }
        }

        int _fallbackLang;

        /// <summary>
        /// Created in Awake; lookups match on ID, and the first match wins.
        /// </summary>
        List<ResourceCollection> _collections;
        ResourceDatabaseDefinition _def;

        /// <summary>
        /// Returns null and logs when def is null. Otherwise validates def and builds one
        /// collection per entry; a failed check builds nothing and returns null.
        /// </summary>
        static public ResourceDatabase Create(ResourceDatabaseDefinition def)
        {
            ResourceDatabase inst = null;
            if (def == null)
            {
                UnityEngine.Debug.LogError("Definition is missing");

            }
            else if (def.Validate())
            {
                // A new GameObject is active, so AddComponent runs Awake at once and _collections
                // exists before AddCollection is called below.
                var go = new GameObject(typeof(ResourceDatabase).Name);
                inst = go.AddComponent<ResourceDatabase>();
                inst._def = def;

                // Each collection definition becomes a child collection; null entries are skipped
                // by AddCollection with an error.
                foreach (var cdef in def.Collections)
                {
                    inst.AddCollection(cdef);
                }
            }
            return inst;
        }

        void Awake()
        {
            _collections = new List<ResourceCollection>();
        }

        public ResourceCollection GetCollection(string id)
        {
            // An empty id is reported, but the search still runs; the result is null when no
            // collection has that ID.
            Check.IsTrue(!string.IsNullOrEmpty(id), this, "id不能为空");
            return _collections.Find(c => c.ID == id);
        }

        void AddCollection(ResourceCollectionDefinition def)
        {
            if (def == null)
            {
                UnityEngine.Debug.LogErrorFormat("definition is null");
                return;
            }
            var col = GameObjectUtils.CreateGOWithComponent<ResourceCollection>(def.ID, transform, false);
            col.Def = def;
            col.gameObject.SetActive(true);
            _collections.Add(col);
        }

        /// <summary>
        /// An unknown collection is logged and gives null; a missing resource id is left to the
        /// collection's Get.
        /// </summary>
        public object GetResource(string collection, string id)
        {
            Check.IsTrue(!string.IsNullOrEmpty(collection), this, "collection 不能为空");
            var c = GetCollection(collection);
            if (c != null)
            {
                return c.Get(id);
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("collection {0} 不存在", collection);
                return null;
            }
        }

        /// <summary>
        /// Wraps res in a Direct ResourceDefinition, so later reads return the object as given
        /// without loading; isFallback and lang go to the collection unchanged.
        /// </summary>
        public void AddResourceDirect(string collection, string id, object res, bool isFallback = false, int lang = 0)
        {
            var col = GetCollection(collection);
            if (col != null)
            {
                var rdef = new ResourceDefinition(id, res);
                col.Add(rdef, isFallback, lang);
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("collection {0} 不存在", collection);
                return;
            }
        }

        /// <summary>
        /// Takes a prebuilt definition, for example one with a Resources path that loads on first
        /// read; an unknown collection is only logged.
        /// </summary>
        public void AddResourceDef(string collection, ResourceDefinition def, bool isFallback = false, int lang = 0)
        {
            var col = GetCollection(collection);
            if (col != null)
            {
                col.Add(def, isFallback, lang);
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("collection {0} 不存在", collection);
            }
        }
    }
}
