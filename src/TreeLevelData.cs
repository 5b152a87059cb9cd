/*
 * Treats the children of LevelRoot as a tree of scenes, each node named by its scene path. For
 * every scene it precomputes the build indices to load, from its top-level ancestor down to
 * itself. Awake fills a dictionary depth-first, so a parent's list exists before its children's
 * lists are built from it. GetLoadList then looks these lists up by build index. OnValidate checks
 * for duplicate names and for scenes missing from build settings, and the search methods find a
 * node by its short scene name.
 */
using System.Collections.Generic;
using Torvoto.Validations;
using UnityEngine;
using UnityEngine.SceneManagement;

// 此脚本应该放在持久存在的场景中
public class TreeLevelData : MonoBehaviour
{
	public Transform LevelRoot;

	private Dictionary<int, List<int>> _levelLoadLists;
	
	void Awake() {
		PrepareData();
	}

    void OnValidate() {
        // LevelRoot itself is returned by GetComponentsInChildren, so its name counts toward the
        // duplicate check but is skipped by the build index check.
        var nameSet = new HashSet<string>();
		var buildIndexSet = new HashSet<int>();

		if (Check.IsTrue(LevelRoot != null, this, "请设置LevelRoot")) {
			var children = LevelRoot.GetComponentsInChildren<Transform>();
			foreach (var child in children) {
				if (nameSet.Contains(child.name)) {
					Debug.LogErrorFormat(this, "关卡名称{0}重复", child.name);
				}
				else {
					nameSet.Add(child.name);
				}

				if (child != LevelRoot) {
					// Node names must be full scene paths as listed in build settings, such as
					// Assets/Scenes/level1.unity; any other name gives -1.
					var buildIndex = SceneUtility.GetBuildIndexByScenePath(child.name);
					if (buildIndex == -1) {
						Debug.LogErrorFormat(this, "关卡{0}不存在", child.name);
					}
					else if (buildIndexSet.Contains(buildIndex)) {
						Debug.LogErrorFormat("索引{0}已经存在", buildIndex);
					}
					else {
						buildIndexSet.Add(buildIndex);
					}
				}
			}
		}
    }

    /// <summary>
    /// Returns -1 when no node matches, the same value Unity returns for a path that is not in
    /// build settings.
    /// </summary>
    public int GetBuildIndexByName(string name) {
        var scene = SearchSceneNodeFromChildren(LevelRoot, name);
        if (scene == null) {
            return -1;
        }

        return SceneUtility.GetBuildIndexByScenePath(scene.name);
    }

	/// <summary>
	/// 从场景树中搜索场景。
	/// </summary>
	public Transform SearchSceneNode(string name) {
		return SearchSceneNodeFromChildren(LevelRoot, name);
	}

	/// <summary>
	/// Searches depth-first in child order and returns the first match, so when short names repeat,
	/// the node that comes first in the hierarchy is used.
	/// </summary>
	private Transform SearchSceneNodeFromChildren(Transform t, string n) {
		for (int i = 0; i < t.childCount; ++i) {
			var scene = SearchSceneNode(t.GetChild(i), n);
			if (scene != null) {
				return scene;
			}
		}

		return null;
	}

	private Transform SearchSceneNode(Transform t, string n) {
		// The name must follow a slash and be followed by ".unity", so level1 matches
		// Assets/Scenes/level1.unity but not Assets/Scenes/mylevel1.unity.
		if (t.name.EndsWith("/" + n + ".unity")) {
			return t;
		}
		return SearchSceneNodeFromChildren(t, n);
	}

	public List<int> GetLoadList(int level) {
		// Keys are build indices, not level numbers; an unknown index logs an error and returns
		// null.
		if (_levelLoadLists.ContainsKey(level)) {
			return _levelLoadLists[level];
		}

        Debug.LogErrorFormat(this, "{0}的载入列表不存在", level);
        return null;
	}

	private void PrepareData()
	{
		_levelLoadLists = new Dictionary<int, List<int>>();
		// LevelRoot itself gets no list; each top-level child starts a branch.
		for (int i = 0; i < LevelRoot.childCount; ++i) {
			PrepareLoadListForSelfAndChildren(LevelRoot.GetChild(i));
		}
	}

	// 为本层关卡和全部子层关卡准备载入列表
	private void PrepareLoadListForSelfAndChildren(Transform level) {
        if (!Check.IsTrue(level, this, "level is null")) {
            return;
        }

		var buildIndex = SceneUtility.GetBuildIndexByScenePath(level.name);
		// A scene that is not in build settings is skipped together with its whole subtree.
		if (buildIndex == -1) {
			Debug.LogErrorFormat(this, "关卡不存在{0}", level.name);
			return;
		}

		// A duplicate build index logs an error and skips that node's whole subtree.
		if (_levelLoadLists.ContainsKey(buildIndex)) {
			Debug.LogErrorFormat(this, "字典中已经存在相同编号的关卡，错误！, {0}", buildIndex);
		}
		else {
			_levelLoadLists.Add(buildIndex, CreateLoadList(level));
			for (int i = 0; i < level.childCount; ++i) {
				PrepareLoadListForSelfAndChildren(level.GetChild(i));
			}

		}
	}

	// 为本层关卡创建一个从全局到本层的载入列表
	private List<int> CreateLoadList(Transform level)
	{
        if (!Check.IsTrue(level, this, "level is null")) {
            return null;
        }

		if (!Check.IsTrue(level != LevelRoot, this, "level不能是根节点")) {
			return null;
		}

		var buildIndex = SceneUtility.GetBuildIndexByScenePath(level.name);
		if (!Check.IsTrue(buildIndex != -1, this, string.Format("关卡{0}不存在", level.name))) {
			return null;
		}

		if (!Check.IsTrue(level.parent != null, this, "level不可能没有parent")) {
			return null;
		}

		var loadList = new List<int>();
		// For a top-level scene the list holds only its own index, for example [3].
		if (level.parent == LevelRoot) {
			loadList.Add(buildIndex);
			return loadList;
		}

		var parentBuildIndex = SceneUtility.GetBuildIndexByScenePath(level.parent.name);
		if (parentBuildIndex == -1) {
			Debug.LogErrorFormat(this, "父关卡{0}不存在", level.parent);
		}
		else {
			// This works because the parent's list was stored before its children are visited. A
			// child with index 5 under scene 3 gets [3, 5], and its own child 7 gets [3, 5, 7].
			var parentLoadList = GetLoadList(parentBuildIndex);
			if (Check.IsTrue(parentLoadList != null, this, "level的父关卡列表不存在！")) {
				loadList.AddRange(parentLoadList);
				loadList.Add(buildIndex);
				return loadList;
			}
		}

		// The caller still stores this null in the dictionary, so GetLoadList can later return
		// null for this index without logging.
		return null;
	}
}
