/*
 * Exercises the utility libraries outside any scene: the resource database and its XML definition,
 * XML reading, file copying, streaming-asset paths, shuffling, colour hex text, object creation
 * helpers, SceneField, the Check helpers and the system launchers. File tests work in a temp
 * folder made for each test instance. Most results are read from the captured console, where
 * errors appear as lines that start with "Error: ". Two tests call libc directly: one reads a file
 * as an unprivileged user, and the other redirects the process's standard output while an outside
 * program writes to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Obdetor.Utility;
using Torvoto.ResourcesDB;
using Torvoto.Utils;
using Torvoto.Validations;
using UnityEngine;
using Xunit;

public class UtilityTests : EngineTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test writes into a folder of its own.
    /// </summary>
    readonly string _temp = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// Writes text under the temp folder, creating parent folders, and moves the write time back by
    /// ageDays so the copy tests can compare ages.
    /// </summary>
    string Write(string relative, string text, int ageDays = 0)
    {
        var path = Path.Combine(_temp, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        File.SetLastWriteTime(path, DateTime.Now.AddDays(-ageDays));
        return path;
    }

    string Read(string relative)
    {
        return File.ReadAllText(Path.Combine(_temp, relative));
    }

    [Fact]
    public void ResourceDbExampleLogsItsResource()
    {
        // The log is checked right after AddComponent, without running a frame.
        new GameObject("test").AddComponent<ResourceDBTest1>();
        Assert.Equal("The resource is How you doing?\n", Log.ToString());
    }

    [Fact]
    public void ResourceDbFallsBackAcrossSourcesAndLanguagesAndRefusesBadAdds()
    {
        // Two languages, a Text collection with a fallback, and an Art collection without one.
        var db = ResourceDatabase.Create(@"<ResourceDatabase><IsLanguageDependent>true</IsLanguageDependent><LanguageCount>2</LanguageCount>
            <Collections><Collection><ID>Text</ID><HasFallback>true</HasFallback></Collection><Collection><ID>Art</ID></Collection></Collections>
            </ResourceDatabase>".FromXml<ResourceDatabaseDefinition>());
        // hi has both languages, bye has only language 0, and only exists only as a fallback.
        db.AddResourceDirect("Text", "hi", "hello");
        db.AddResourceDirect("Text", "hi", "你好", lang: 1);
        db.AddResourceDirect("Text", "bye", "goodbye");
        db.AddResourceDirect("Text", "only", "fallback", isFallback: true);
        // CurLang 1 is accepted; 2 is out of range and logged, leaving 1, so hi reads in language
        // 1, bye falls back to language 0, and only comes from the fallback.
        db.CurLang = 1;
        db.CurLang = 2;
        Assert.Equal(new object[] { "你好", "goodbye", "fallback" }, new[] { db.GetResource("Text", "hi"), db.GetResource("Text", "bye"), db.GetResource("Text", "only") });

        // Definitions load from the engine's assets by path. A loaded result is kept and a failed
        // one stays null: adding the assets afterwards changes neither answer, and the failed load
        // is logged only once.
        var star = new Sprite();
        Engine.AddAsset("icons/star", star);
        db.AddResourceDef("Art", new ResourceDefinition("star", "icons/star", ResourceDefinitionSourceType.Resources, ResourceType.Sprite));
        db.AddResourceDef("Art", new ResourceDefinition("gone", "icons/gone", ResourceDefinitionSourceType.Resources));
        Assert.Same(star, db.GetResource("Art", "star"));
        Assert.Null(db.GetResource("Art", "gone"));
        Engine.AddAsset("icons/star", new Sprite());
        Engine.AddAsset("icons/gone", new Sprite());
        Assert.Same(star, db.GetResource("Art", "star"));
        Assert.Null(db.GetResource("Art", "gone"));

        // A definition with no collections and one that claims two languages while not language
        // dependent are both refused with null, and only the first database made an object named
        // ResourceDatabase.
        Assert.Null(ResourceDatabase.Create("<ResourceDatabase/>".FromXml<ResourceDatabaseDefinition>()));
        Assert.Null(ResourceDatabase.Create("<ResourceDatabase><LanguageCount>2</LanguageCount><Collections><Collection><ID>Text</ID></Collection></Collections></ResourceDatabase>".FromXml<ResourceDatabaseDefinition>()));
        Assert.Single(Engine.Objects, o => o.name == "ResourceDatabase");

        // Fallback on Art, which has none, language 2, and the unknown collection Sound each log
        // an error instead of throwing.
        db.AddResourceDirect("Art", "x", 1, isFallback: true);
        db.AddResourceDirect("Art", "x", 1, lang: 2);
        Assert.Null(db.GetResource("Sound", "x"));
        var log = Log.ToString();
        Assert.Contains("Error: 无法设置语言", log);
        Assert.Single(log.Split('\n'), l => l == "Error: 加载内容gone失败");
        Assert.Contains("Error: collection Art 无法找到id为 gone 的资源", log);
        Assert.Contains("Error: 不能在没有fallback的collection使用fallback", log);
        Assert.Contains("Error: has no language 2", log);
        Assert.Contains("Error: collection Sound 不存在", log);
        Assert.Contains("Error: Collections", log);
        Assert.Contains("Error: 一个不依赖于语言的资源数据库必须是1个语言，现在是2个", log);
    }

    /// <summary>
    /// setfsuid changes the user id that Linux checks file access against, for the calling thread
    /// only.
    /// </summary>
    [DllImport("libc")] static extern int setfsuid(int fsuid);

    [Fact]
    public void XmlUtilsReadStringsFilesAndTextAssets()
    {
        const string xml = "<ResourceDatabase><LanguageCount>3</LanguageCount></ResourceDatabase>";
        // The same XML is read three ways: a TextAsset among the engine's assets, a file path, and
        // a read-only file in a folder that others can pass through but cannot list or write, so
        // the read must ask only for read access.
        Engine.AddAsset("db", new TextAsset(xml));
        Assert.Equal(3, XmlUtils.FromResourcesTextAsset<ResourceDatabaseDefinition>("db").LanguageCount);
        Assert.Equal(3, XmlUtils.FromXmlFile<ResourceDatabaseDefinition>(Write("db.xml", xml)).LanguageCount);
        var readOnly = Write("readonly.xml", xml);
        File.SetUnixFileMode(readOnly, UnixFileMode.UserRead | UnixFileMode.GroupRead | UnixFileMode.OtherRead);
        File.SetUnixFileMode(_temp, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute | UnixFileMode.GroupExecute | UnixFileMode.OtherExecute);
        // A thread of its own reads as user 65534, so running as root does not hide a request for write access.
        Assert.Equal(3, Task.Factory.StartNew(() => { setfsuid(65534); return XmlUtils.FromXmlFile<ResourceDatabaseDefinition>(readOnly); }, TaskCreationOptions.LongRunning).Result.LanguageCount);

        // A truncated document gives null and logs an error instead of throwing.
        Assert.Null(XmlUtils.FromXmlFile<ResourceDatabaseDefinition>(Write("broken.xml", "<ResourceDatabase><LanguageCount>")));
        Assert.Contains("有错误，无法读取", Log.ToString());
    }

    [Fact]
    public void FileUtilsCopyReplacingOnlyOlderFilesUnlessTold()
    {
        // Ages in days: both sources are 1 day old, out's a.txt is new, and out's b.txt is 2 days
        // old. CopyDirToDir places src inside out as out/src and replaces only the older b.
        Write("src/a.txt", "new a", 1);
        Write("src/sub/b.txt", "new b", 1);
        Write("out/src/a.txt", "newer a");
        Write("out/src/sub/b.txt", "old b", 2);
        FileUtils.CopyDirToDir(Path.Combine(_temp, "src"), Path.Combine(_temp, "out"));
        Assert.Equal("newer a", Read("out/src/a.txt"));
        Assert.Equal("new b", Read("out/src/sub/b.txt"));

        // CopyFile with false replaces the file regardless of age; Copy copies a folder's contents
        // into a new folder; CopyToDir places a file or folder under its own name inside the
        // target.
        FileUtils.CopyFile(Path.Combine(_temp, "src/a.txt"), Path.Combine(_temp, "out/src/a.txt"), false);
        Assert.Equal("new a", Read("out/src/a.txt"));
        FileUtils.Copy(Path.Combine(_temp, "src"), Path.Combine(_temp, "copy"));
        Assert.Equal("new b", Read("copy/sub/b.txt"));
        FileUtils.CopyToDir(Path.Combine(_temp, "src/a.txt"), Path.Combine(_temp, "out"));
        FileUtils.CopyToDir(Path.Combine(_temp, "src/sub"), Path.Combine(_temp, "out"));
        Assert.Equal("new a", Read("out/a.txt"));
        Assert.Equal("new b", Read("out/sub/b.txt"));
        // None of these copies may log an error.
        Assert.DoesNotContain("Error", Log.ToString());
    }

    [Fact]
    public void FileUtilsLogMissingSourcesAndFolders()
    {
        // Each call meets a missing source or target folder and must log rather than create it, so
        // missing never comes into being.
        var a = Write("a.txt", "a");
        var missing = Path.Combine(_temp, "missing");
        // A missing second path makes IsFileNewer false.
        Assert.False(FileUtils.IsFileNewer(a, missing));
        FileUtils.CopyFile(a, Path.Combine(missing, "a.txt"));
        FileUtils.CopyDir(_temp, Path.Combine(missing, "deeper", "out"));
        FileUtils.Copy(missing, Path.Combine(_temp, "out"));
        FileUtils.CopyFileToDir(missing, _temp);
        Assert.False(Directory.Exists(missing));
        // Each failure has its own message, and the folder message names the missing parent of
        // CopyDir's target.
        foreach (var message in new[] { "目标文件不存在:", "目标文件夹不存在:", "源文件目录不存在" + Path.Combine(missing, "deeper"), "复制源既不是文件也不是文件夹", "源文件不存在:" })
        {
            Assert.Contains("Error: " + message, Log.ToString());
        }
    }

    [Fact]
    public void StreamingAssetsPathsAndFiles()
    {
        // The EngineTest constructor resets the working folder for every test, so moving it here
        // affects only this test; GetPath resolves from it.
        Write("Assets/StreamingAssets/levels/one.txt", "1");
        Write("Assets/StreamingAssets/levels/deep/two.txt", "2");
        Write("Assets/StreamingAssets/levels/three.xml", "3");
        Directory.SetCurrentDirectory(_temp);
        Assert.Equal(Path.Combine(_temp, "Assets", "StreamingAssets", "levels"), StreamingAssetsUtils.GetPath("levels"));
        // GetAllFiles searches subfolders and filters by extension; a missing folder gives an
        // empty result and a log line.
        Assert.Equal(new[] { "one.txt", "two.txt" }, StreamingAssetsUtils.GetAllFiles("levels", ".txt").Select(Path.GetFileName).OrderBy(n => n));
        Assert.Empty(StreamingAssetsUtils.GetAllFiles("none"));
        Assert.Contains("Error: 文件夹不存在", Log.ToString());
    }

    [Fact]
    public void SmallUtilities()
    {
        // The shuffled 20 must be a permutation and differ from the starting order; an unchanged
        // order has a chance of 1 in 20!.
        var deck = Enumerable.Range(0, 20).ToList();
        RandomUtility.Shuffle(deck);
        Assert.Equal(Enumerable.Range(0, 20), deck.OrderBy(i => i));
        Assert.NotEqual(Enumerable.Range(0, 20), deck);

        // Channels scale to 0 to 255, so 0.5 becomes 128, or 80 in hex; values outside 0 to 1
        // clamp to FF or 00.
        var color = new ColorWithHex { Color = new Color(1, 0.5f, 0) };
        Assert.Equal("FF8000", color.Hex);
        Assert.Equal(new[] { "FF0000", "000000" }, new[] { ColorUtils.ColorToHex(new Color(2, 0, 0)), ColorUtils.ColorToHex(new Color(-1, 0, 0)) });

        // middle has a Canvas of its own, yet the leaf's remote-parent lookup must return root's
        // Canvas; the false argument left the leaf inactive.
        var root = new GameObject("root").AddComponent<Canvas>();
        var middle = GameObjectUtils.CreateGOWithComponent<UILabel>("middle", root.transform);
        middle.gameObject.AddComponent<Canvas>();
        var leaf = GameObjectUtils.CreateGOWithComponent<UILabel>("leaf", middle.transform, false);
        Assert.Same(root, leaf.transform.GetComponentInRemoteParent<Canvas>());
        Assert.False(leaf.gameObject.activeSelf);
        // The Type overload parents the new object under the given transform.
        Assert.Same(middle.transform, GameObjectUtils.CreateGOWithComponent<Component>(typeof(Canvas), "other", middle.transform).transform.parent);

        // m_SceneName is private, so reflection sets it, and the implicit string conversion
        // returns it.
        var scene = new SceneField();
        typeof(SceneField).GetField("m_SceneName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(scene, "level1");
        string name = scene;
        Assert.Equal("level1", name);
    }

    [Fact]
    public void ChecksLogTheirMessageAndReturnTheResult()
    {
        // Passing checks log nothing, and IsTrue(false) without a message or context logs nothing.
        // With a context it logs an error naming the context. Repeated keys a and c are joined
        // into {0} as "a, c", and a null collection logs its own line and returns false.
        var context = new GameObject("context");
        Assert.True(Check.IsTrue(true, context, "never"));
        Assert.False(Check.IsTrue(false));
        Assert.False(Check.IsTrue(false, context));
        Assert.False(Check.IsNotNull(null, context, "null"));
        Assert.False(Check.IsArrayNotNullOrEmpty(new int[0], message: "empty"));
        Assert.False(Check.IsIListNotContainNull(new List<string> { "a", null }, null, "has null"));
        Assert.True(Check.IsKeyNotRepeated(new[] { 1, 2 }, i => i, null, "repeated {0}"));
        Assert.False(Check.IsKeyNotRepeated(new[] { "a", "b", "ab", "c", "cd" }, s => s[0], null, "repeated {0}"));
        Assert.False(Check.IsKeyNotRepeated<int, int>(null, i => i, null));
        Assert.Equal("Error: error at context\nError: null\nError: empty\nError: has null\nError: repeated a, c\nError: collection is null\n", Log.ToString());
    }

    /// <summary>
    /// dup keeps a copy of standard output so that dup2 can point descriptor 1 at the listing file
    /// and restore it afterwards; a launched program inherits descriptor 1 and writes there.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int from, int to);

    [Fact]
    public void SystemUtilsOpenTheExplorerAndRunPrograms()
    {
        // Putting the repo's stubs/bin first on PATH makes the programs there win the lookup.
        Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
        Write("shown/marker.txt", "");
        using (var output = File.Create(Path.Combine(_temp, "listing")))
        {
            // Descriptor 1 is restored in finally, so the console still works even if OpenExplorer
            // throws.
            var standard = dup(1);
            dup2((int)output.SafeFileHandle.DangerousGetHandle(), 1);
            try
            {
                SystemUtils.OpenExplorer(Path.Combine(_temp, "shown"));
            }
            finally
            {
                dup2(standard, 1);
            }
        }
        // The script creates ran next to itself, which proves that OpenFile ran it; it needs the
        // execute bit for that.
        var program = Write("run.sh", "#!/bin/sh\ntouch \"$(dirname \"$0\")/ran\"\n");
        File.SetUnixFileMode(program, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        SystemUtils.OpenFile(program);

        // Neither launch is awaited here, so the test polls up to 100 times at 50 ms, about 5 s,
        // for both results.
        for (int i = 0; i < 100 && !(File.Exists(Path.Combine(_temp, "ran")) && Read("listing").Contains("marker.txt")); i++) Thread.Sleep(50);
        Assert.Contains("marker.txt", Read("listing"));
        Assert.True(File.Exists(Path.Combine(_temp, "ran")));
    }
}
