/*
 * Helpers for creating a GameObject that carries one component under a given parent, and for
 * finding the topmost ancestor that has a given component.
 */
using UnityEngine;

namespace Torvoto.Utils
{

    public static class GameObjectUtils
    {
        public static T CreateGOWithComponent<T>(string name, Transform parent, bool isActive = true) where T : MonoBehaviour
        {        
            var go = new GameObject(name);
            // The object stays inactive while the component is added and parented, so the
            // component's Awake and OnEnable run only once it is activated. With isActive false
            // they wait until the object is activated later.
            go.SetActive(false);

            var t = go.AddComponent<T>();
            // Passing false keeps the local position, rotation and scale instead of the world
            // ones.
            t.transform.SetParent(parent, false);

            go.SetActive(isActive);
            return t;
        }

        public static T CreateGOWithComponent<T>(System.Type t, string name, Transform parent) where T:Component
        {
            var go = new GameObject(name);
            var r = go.AddComponent(t) as T;

            r.transform.SetParent(parent, false);
            return r;
        }

        /// <summary>
        /// Recurses up to the root first, so the component on the highest ancestor wins. This
        /// transform's own component is returned only when no ancestor has one. For example, with
        /// root A and child B both carrying T, calling this on B returns A's component.
        /// </summary>
        public static T GetComponentInRemoteParent<T>(this Transform trans) where T: Component{
            T remoteParent = null; 
            if (trans.parent != null) {
                remoteParent = GetComponentInRemoteParent<T>(trans.parent);
            }
            if (remoteParent == null) {
                return trans.GetComponent<T>();
            }
            else {
                return remoteParent;
            }
        }
    }

}
