/*
 * Holds one child store per database language and looks an id up in the current language first,
 * then in the database's fallback language.
 */
using Torvoto.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Torvoto.ResourcesDB
{
    public class ResourceCollectionSource : MonoBehaviour
    {
        [SerializeField]private List<ResourceCollectionSourceLanguage> _languages;

        [SerializeField]private ResourceCollection _collection;
        private ResourceDatabase DB { get { return _collection.DB; } }


        void Awake()
        {
            _collection = GetComponentInParent<ResourceCollection>();
            if (_collection == null)
            {
                Debug.LogErrorFormat("cannot find collection");
            }

            _languages = new List<ResourceCollectionSourceLanguage>();
            // One child per language, named by its index, so _languages[i] serves language i.
            for (int i = 0; i < DB.LanguageCount; i++)
            {
                _languages.Add(GameObjectUtils.CreateGOWithComponent<ResourceCollectionSourceLanguage>(i.ToString(), transform));
            }

        }

        public void Add(ResourceDefinition def, int lang)
        {
            if (lang < 0 || lang >= _languages.Count)
            {
                Debug.LogErrorFormat("has no language {0}", lang);
                return;
            }
            _languages[lang].Add(def.ID, def);
        }

        public object Get(string id)
        {
            object resource = _languages[DB.CurLang].Get(id);
            // Skips the second lookup when the fallback language is the current one; a miss in
            // both returns null.
            if (resource == null && DB.FallbackLang != DB.CurLang)
            {
                resource = _languages[DB.FallbackLang].Get(id);
            }
            return resource;
        }

    }
}
