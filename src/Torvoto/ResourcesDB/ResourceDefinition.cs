/*
 * Describes one resource by id and either holds the object directly or records where to load it
 * from, loading it lazily on the first GetRes call. A failed load is remembered, so later calls
 * return null without retrying.
 */
using UnityEngine;

namespace Torvoto.ResourcesDB
{
    public class ResourceDefinition
    {
        public string ID { get; private set; }
        public string Path { get; private set; }
        public ResourceType Type { get; private set; }
        public ResourceDefinitionSourceType SourceType { get; private set; }

        object _res;

        /// <summary>
        /// Direct source: the object is held from the start and Path stays null.
        /// </summary>
        public ResourceDefinition(string id, object res, ResourceType type = ResourceType.None)
        {
            ID = id;
            _res = res;
            SourceType = ResourceDefinitionSourceType.Direct;
            Type = type;
        }

        /// <summary>
        /// No object is held yet; GetRes loads it from Path according to sourceType and type.
        /// </summary>
        public ResourceDefinition(string id, string path, ResourceDefinitionSourceType sourceType, ResourceType type = ResourceType.None)
        {
            ID = id;
            Path = path;
            SourceType = sourceType;
            Type = type;
        }

        /// <summary>
        /// Set after a load attempt yields null, so that failure is logged once and never retried.
        /// </summary>
        bool _isLoadFailed;

        public object GetRes()
        {
            if (_res == null)
            {
                if (_isLoadFailed == false)
                {
                    LoadRes();
                    if (_res == null)
                    {
                        _isLoadFailed = true;
                        Debug.LogErrorFormat("加载内容{0}失败", ID);
                    }
                }
            }
            return _res;
        }

        void LoadRes()
        {
            if (SourceType == ResourceDefinitionSourceType.Resources)
            {
                // None loads an untyped asset and Sprite requests that asset type explicitly; any
                // other type logs and leaves the result null.
                if (Type == ResourceType.None)
                {
                    _res = Resources.Load(Path);
                }
                else if (Type == ResourceType.Sprite)
                {
                    _res = Resources.Load<Sprite>(Path);
                }
                else
                {
                    Debug.LogErrorFormat("please implement for type {0}", Type);
                }
                if (_res == null)
                {
                    Debug.LogErrorFormat("无法加载Resources文件夹内容{0}", Path);
                }
            }
            else if (SourceType == ResourceDefinitionSourceType.Direct)
            {
                // A Direct definition reaches here only when it was built with a null object; the
                // result stays null and GetRes marks it failed.
                UnityEngine.Debug.LogError("不可能！");
            }
            else
            {
                UnityEngine.Debug.LogError("请实现！");
            }
        }
    }
}
