// The save debugger of 01_MainMenu: its panel, content and buttons, and the four row prefabs; outside a debug build it removes itself.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Builds the save debugger on its own canvas: a panel holding a content container, four row
    /// prefabs handed to the SaveDebugger component, and buttons wired to that component's methods.
    /// Row makes each prefab through Engine.Prefab, giving every row script a Label text and a
    /// Value child whose control depends on the value type. The component is created before the
    /// buttons because they take its methods as listeners.
    /// </summary>
    static class SaveDebuggerScene
    {
        public static void Build(Assets a, bool debugBuild)
        {
            GameObject canvas = Canvas("CanvasSaveDebugger").gameObject;
            GameObject panel = Obj("SaveDebuggerPanel", canvas, false);
            SaveDebugger debugger = canvas.Add<SaveDebugger>(d =>
            {
                d.isDebugBuild = debugBuild;
                d.contentPanel = panel;
                d.content = Obj("SaveDebuggerContent", panel).Add<RectTransform>();
                d.intPrefab = Row<SaveDebuggerInt>("SaveDebuggerInt", (r, row) => r.input = row.Add<InputField>());
                d.floatPrefab = Row<SaveDebuggerFloat>("SaveDebuggerFloat", (r, row) => r.input = row.Add<InputField>());
                d.stringPrefab = Row<SaveDebuggerString>("SaveDebuggerString", (r, row) => r.input = row.Add<InputField>());
                d.boolPrefab = Row<SaveDebuggerBool>("SaveDebuggerBool", (r, row) => r.toggle = row.Add<Toggle>());
            });
            // Only the open button hangs from the canvas; the other three are children of the
            // panel, so they show and hide with it.
            Button("OpenSaveDebugger", canvas, debugger.Open);
            Button("SaveLocal", panel, debugger.FoceSaveLocal);
            Button("SaveOnline", panel, debugger.FoceSaveOnline);
            Button("CloseSaveDebugger", panel, debugger.Close);
        }

        /// <summary>A row prefab: the row script, its label and its input.</summary>
        static GameObject Row<T>(string name, System.Action<T, GameObject> input) where T : SaveDebuggerVariable =>
            Engine.Prefab(() =>
            {
                GameObject row = Obj(name);
                T script = row.Add<T>();
                script.label = Obj("Label", row).Add<Text>();
                input(script, Obj("Value", row));
                return row;
            });
    }
}
