// Shared fixture: the scripts keep static state (GlobalInfo, PlayerPrefs), so tests run one at a time,
// and each test class deriving from FreshGame starts every test with an empty save file of its own,
// a reset engine, and the scripts' statics as they were at start.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class FreshGame : IDisposable
{
    static readonly FieldInfo[] statics = new[] { typeof(GlobalInfo), typeof(StageList) }
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
    static readonly object[] initial = statics.Select(f => Copy(f.GetValue(null))).ToArray();

    protected readonly string saveFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected FreshGame()
    {
        Environment.SetEnvironmentVariable("PLAYER_PREFS", saveFile);   // PlayerPrefs reloads from the new, missing file
        Engine.Reset();
        for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, Copy(initial[i]));
    }

    public void Dispose() => File.Delete(saveFile);

    static object Copy(object v) => v is Array a ? a.Clone() : v;
}
