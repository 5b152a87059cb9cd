/*
 * Checks the tree of levels and the loader that walks it, using four scenes a to d that the
 * constructor builds in place of the example's scenes. The tree lists scene paths as nested
 * objects. A level's load list is the build indices on the path from the root's child down to that
 * level. Loading a new level keeps the scenes it shares with the current one. xUnit builds a new
 * instance for each test, so every test gets its own tree and loader.
 */
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
    readonly TreeLevelData _data;

    /// <summary>Scenes a to d, each holding one object of its name, in the tree a(b(c), d), x, a.</summary>
    public LevelTests()
    {
        // Engine.Reset without Scenes.Register leaves only these four scenes, each building one
        // object with its own name.
        Engine.Reset();
        foreach (var name in new[] { "a", "b", "c", "d" })
        {
            Engine.AddScene(Path(name), () => new GameObject(name));
        }
        // The object is made inactive so that the data's root and the loader's Data are set before
        // it activates.
        var go = MakeInactive("levels", typeof(TreeLevelData), typeof(TreeLevelLoader));
        _data = go.GetComponent<TreeLevelData>();
        _data.LevelRoot = new GameObject("root").transform;
        var a = Node(_data.LevelRoot, "a");
        Node(Node(a, "b"), "c");
        Node(a, "d");
        // x has no scene and the second a repeats a path; both make the data log errors.
        Node(_data.LevelRoot, "x");
        Node(_data.LevelRoot, "a");
        go.GetComponent<TreeLevelLoader>().Data = _data;
        go.SetActive(true);
    }

    static string Path(string name)
    {
        return "Assets/" + name + ".unity";
    }

    static Transform Node(Transform parent, string name)
    {
        var node = new GameObject(Path(name)).transform;
        node.SetParent(parent, false);
        return node;
    }

    static void LoadAndWait(string name)
    {
        TreeLevelLoader.Ins.Load(name);
        while (TreeLevelLoader.Ins.IsLoading) Engine.Frame(FrameLength);
    }

    [Fact]
    public void NestedLevelsLoadTheirParentsFirstAndBadNodesAreLogged()
    {
        // a, b, c and d get build indices 0 to 3 in the order they were added, so c loads 0, 1, 2
        // and d loads 0, 3; 9 has no list.
        Assert.Equal(new[] { 0, 1, 2 }, _data.GetLoadList(_data.GetBuildIndexByName("c")));
        Assert.Equal(new[] { 0, 3 }, _data.GetLoadList(3));
        Assert.Null(_data.GetLoadList(9));
        var log = Log.ToString();
        Assert.Contains("Error: 关卡不存在Assets/x.unity", log);
        Assert.Contains("Error: 字典中已经存在相同编号的关卡，错误！, 0", log);
        Assert.Contains("Error: 9的载入列表不存在", log);
    }

    [Fact]
    public void LoaderKeepsTheCommonStartAndRefusesBadLoads()
    {
        var loader = TreeLevelLoader.Ins;
        // A second Load while the first is still running is refused and logged.
        loader.Load("c");
        loader.Load("d");
        Assert.Contains("Error: 正在载入场景，不允许操作", Log.ToString());
        while (loader.IsLoading) Engine.Frame(FrameLength);
        var a = GameObject.Find("a");
        Assert.NotNull(GameObject.Find("c"));

        // Going from c to d keeps a's very object, unloads b and c, loads d, and leaves Progress
        // at 1.
        LoadAndWait("d");
        Assert.Same(a, GameObject.Find("a"));
        Assert.Null(GameObject.Find("b"));
        Assert.Null(GameObject.Find("c"));
        Assert.NotNull(GameObject.Find("d"));
        Assert.Equal(1f, loader.Progress);

        // An unknown name is logged and never starts a load.
        loader.Load("nowhere");
        Assert.False(loader.IsLoading);
        Assert.Contains("Error: 场景nowhere不存在", Log.ToString());
    }
}
