/*
 * Creates Count copies of Prefab as children of this object when it wakes and appends each to the
 * inherited GOs list; a Count of zero or less creates none.
 */
using UnityEngine;
using Torvoto.Validations;

/// <summary>
/// 复制自己，通过GetGOs等方法获得实例
/// </summary>
public class Dup : GOsProvider
{
    /// <summary>
    /// 预制件
    /// </summary>
    public GameObject Prefab;

    /// <summary>
    /// 复制的数量
    /// </summary>
    public int Count;

    private void OnValidate()
    {
        Check.IsTrue(this.Prefab != null, this, "请设置prefab");
        Check.IsTrue(this.Count > 0, this, "Count == 0");
    }

    private void Awake()
    {
        // Awake reruns the editor checks so a missing Prefab or a non-positive Count is reported
        // at runtime too.
        this.OnValidate();
        for (int i = 0; i < this.Count; i++)
        {
            var go = GameObject.Instantiate(this.Prefab);
            // Passing false keeps the prefab's local position, rotation and scale relative to this
            // parent instead of its world placement.
            go.transform.SetParent(transform, false);
            this.GOs.Add(go);
        }
    }
}
