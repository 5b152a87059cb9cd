/*
 * Switches scenes through a tree of levels, where Data gives each level an ordered list of scene
 * build indices. A load keeps the leading scenes that the current and target lists share, unloads
 * the rest of the current list last-first, then additively loads the rest of the target list. Only
 * one load coroutine runs at a time, guarded by _isLoading, with Progress updated as it goes and
 * OnLoadBegin and OnLoadDone fired around it. Ins points to the most recently awakened instance.
 */
using System.Collections;
using System.Collections.Generic;
using Torvoto.Validations;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
    这个组件用于切换场景

    使用方法：

    1. 创建一个树形场景的配置文件TreeLevelData，来声明树结构。
    2. 创建一个TreeLevelLoader，把上一步中配置文件拖到Data字段
    3. 在需要使用的地方，调用Load("YourScene")或者Load(buildIndex),即可。
*/

public class TreeLevelLoader : MonoBehaviour
{
    public TreeLevelData Data;

    public event System.Action OnLoadBegin;
    public event System.Action OnLoadDone;

    private float _progress;
    public float Progress => _progress;

    private bool _isLoading;
    public bool IsLoading => _isLoading;

    private static TreeLevelLoader _ins = null;
    public static TreeLevelLoader Ins => _ins;

    /// <summary>
    /// -1 means nothing is loaded yet; GetLoadList turns it into an empty list, so the first load
    /// unloads nothing.
    /// </summary>
    private int _curLevel = -1;

    void OnValidate()
    {
        Check.IsTrue(Data, this, "请设置Data");
    }

    void Awake()
    {
        if (_ins != null)
        {
            Debug.LogErrorFormat(this, "请不要使用两个TreeLevelLoader!");
        }

        // A second instance still replaces _ins after the error is logged.
        _ins = this;
    }

    public void Load(string name)
    {
        // Data returns -1 for an unknown name.
        var index = Data.GetBuildIndexByName(name);

        if (index != -1)
        {
            Load(index);
        }
        else
        {
            Debug.LogErrorFormat(this, "场景{0}不存在", name);
        }
    }

    public void Load(int level)
    {
        // StartCoroutine runs LoadLevel up to its first yield, so _isLoading is already true when
        // Load returns.
        if (_isLoading)
        {
            Debug.LogErrorFormat("正在载入场景，不允许操作");
            return;
        }

        _progress = 0;
        StartCoroutine(LoadLevel(level, progress => { _progress = progress; }));
    }


    private void LoadDone()
    {
        OnLoadDone?.Invoke();
    }

    private void LoadBegin()
    {
        OnLoadBegin?.Invoke();
    }

    // 传入关卡序号，progress为处理进度
    IEnumerator LoadLevel(int level, System.Action<float> progress)
    {
        LoadBegin();
        _isLoading = true;

        List<int> loadList = GetLoadList(level);

        // On failure, _curLevel is unchanged and OnLoadDone still fires, but progress never
        // reaches 1.
        if (loadList == null)
        {
            Debug.LogErrorFormat(this, "无法找到关卡{0}载入列表", level);
        }
        else
        {
            var curLoadList = GetLoadList(_curLevel);

            int i = 0;
            // Example: current [0,1,2] and target [0,1,3,4] share two entries, so i ends at 2, one
            // scene (2) is unloaded and two (3,4) are loaded.
            int minCount = Mathf.Min(loadList.Count, curLoadList.Count);

            // 计算两个关卡相同的部分有多大
            while (i < minCount)
            {
                if (loadList[i] != curLoadList[i])
                {
                    break;
                }

                i++;
            }

            // 相同部分
            var startIndex = i;
            // 卸载
            var unloadLevelCount = curLoadList.Count - startIndex;
            // 加载
            var loadLevelCount = loadList.Count - startIndex;
            // 工作量
            var totalEffort = unloadLevelCount + loadLevelCount;
            // 完成工作量
            float finishedEffort = 0.0f;

            // 先卸载
            for (i = curLoadList.Count - 1; i >= startIndex; i--)
            {
                // Overall progress is (finishedEffort + p) / totalEffort; with totalEffort 3, the
                // second load at p 0.5 reports 2.5 / 3 ≈ 0.83.
                yield return UnloadOne(curLoadList[i], p => { progress?.Invoke((finishedEffort + p) / totalEffort); });

                finishedEffort += 1;
            }

            for (i = startIndex; i < loadList.Count; i++)
            {
                yield return LoadOne(loadList[i], p => { progress?.Invoke((finishedEffort + p) / totalEffort); });

                finishedEffort += 1;
            }

            // 完成
            progress?.Invoke(1.0f);

            // Updated only after every unload and load has finished.
            _curLevel = level;
        }

        _isLoading = false;
        LoadDone();
    }

    IEnumerator UnloadOne(int index, System.Action<float> progress = null)
    {
        var ao = SceneManager.UnloadSceneAsync(index);

        while (!ao.isDone)
        {
            progress?.Invoke(ao.progress);
            yield return null;
        }

        progress?.Invoke(1.0f);
    }

    IEnumerator LoadOne(int index, System.Action<float> progress)
    {
        // Additive mode keeps the shared scenes loaded.
        var ao = SceneManager.LoadSceneAsync(index, LoadSceneMode.Additive);

        while (!ao.isDone)
        {
            progress?.Invoke(ao.progress);
            yield return null;
        }

        progress?.Invoke(1.0f);
    }

    List<int> GetLoadList(int index)
    {
        if (index == -1)
        {
            return new List<int>();
        }
        
        return Data.GetLoadList(index);
    }
}
