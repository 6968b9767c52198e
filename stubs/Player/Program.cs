// Stands in for the Unity player on Android: boots StartScene -> "JumpGame", runs the frame loop and turns typed commands into taps and clicks.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    const string Usage = "commands: tap | click <name or Page/child/path> | type <name> <text> | wait <seconds> | show | quit";
    static readonly StringBuilder Out = new StringBuilder();

    static void Print(string line) { Out.AppendLine(line); }

    static string Flush()
    {
        string s = Out.ToString();
        Out.Clear();
        return s;
    }

    // Resets the engine, registers the scenes, prefabs and the activity, loads StartScene and runs until JumpGame has started.
    public static string Boot()
    {
        Engine.Reset();
        Engine.DataPath = AppContext.BaseDirectory;
        Engine.LogHandler = Print;
        Engine.ExceptionHandler = e => Print("Exception: " + e);
        Engine.RegisterScene("StartScene", () => GameScene.Make("StartScene", null, typeof(StartScene)));
        Engine.RegisterScene("JumpGame", GameScene.Build);
        Prefabs.Register();
        Engine.AndroidActivity = new Activity();
        SceneManager.LoadScene("StartScene");
        Engine.Run(0.2f);
        return Flush();
    }

    public static string Execute(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string cmd = w.Length > 0 ? w[0] : "";
        float seconds;
        if (cmd == "tap" && w.Length == 1)
        {
            Engine.Press(UIManger.M_Instance.GetUI<MainUI>().JumpClick_Btn.gameObject);
            Engine.Step();
        }
        else if (cmd == "click" && w.Length == 2)
        {
            GameObject go = FindButton(w[1]);
            if (go == null) Print("no button " + w[1]);
            else { Engine.Click(go); Engine.Run(0.1f); }
        }
        else if (cmd == "type" && w.Length >= 2)
        {
            InputField input = null;
            foreach (UIPage page in OpenPages())
                foreach (InputField f in page.GetComponentsInChildren<InputField>(true))
                    if (f.name == w[1] && (input == null || f.gameObject.activeInHierarchy)) input = f;
            if (input == null) Print("no input " + w[1]);
            else
            {
                // Unity's InputField does not raise onEndEdit when text is set from code, so the
                // end of the edit is raised by hand here before the frames run.
                input.text = w.Length > 2 ? w[2] : "";
                input.onEndEdit.Invoke(input.text);
                Engine.Run(0.1f);
            }
        }
        else if (cmd == "wait" && w.Length == 2 && float.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
            Engine.Run(seconds);
        else if (cmd == "show" && w.Length == 1)
            Out.Append(Show());
        else
            Print(Usage);
        return Flush();
    }

    // The open pages, bottom first: UIManger's stack, then the other shown pages (overlays, ConfirmUI) in canvas order.
    public static List<UIPage> OpenPages()
    {
        List<UIPage> open = new List<UIPage>();
        if (UIManger.M_Instance == null) return open;
        List<UIPage> stack = (List<UIPage>)typeof(UIManger).GetField("UICurrentList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIManger.M_Instance);
        foreach (UIPage p in stack) if (p.gameObject.activeInHierarchy) open.Add(p);
        foreach (UIPage p in UIManger.M_Instance.UIViewList) if (p.gameObject.activeInHierarchy && !open.Contains(p)) open.Add(p);
        return open;
    }

    // "Page/child/path" from the page object's name; a bare name: the topmost open page that has an active button of that name.
    static GameObject FindButton(string name)
    {
        List<UIPage> open = OpenPages();
        int slash = name.IndexOf('/');
        if (slash > 0)
        {
            UIPage page = UIManger.M_Instance.UIViewList.Find(p => p.name == name.Substring(0, slash));
            Transform t = page == null ? null : page.transform.Find(name.Substring(slash + 1));
            return t == null ? null : t.gameObject;
        }
        for (int i = open.Count - 1; i >= 0; i--)
            foreach (UIButton b in open[i].GetComponentsInChildren<UIButton>())
                if (b.name == name) return b.gameObject;
        return null;
    }

    public static string Show()
    {
        List<UIPage> open = OpenPages();
        List<string> names = open.ConvertAll(p => p.name);
        Print("pages: " + string.Join(" ", names));
        foreach (UIPage page in open) Texts(page.transform, page.name);
        if (TipsMngr.getInstance() != null) Texts(TipsMngr.getInstance().transform, "Tips");
        GameManger gm = GameManger.M_Instance;
        if (gm != null)
            Print("floor: " + typeof(GameManger).GetProperty("MainRoleHighNum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gm) + "  coins: " + gm.MainRoleHeartNum);
        return Flush();
    }

    static void Texts(Transform t, string path)
    {
        if (!t.gameObject.activeInHierarchy) return;
        Text text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) Print(path + ": " + text.text);
        UISpriteNum num = t.GetComponent<UISpriteNum>();
        if (num != null)
        {
            if (num.NumString != null) Print(path + ": " + num.NumString);
            return;
        }
        for (int i = 0; i < t.childCount; i++) Texts(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Console.Write(Host.Boot());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            if (line.Trim().Length > 0) Console.Write(Host.Execute(line));
    }
}
