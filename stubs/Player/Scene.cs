// Stands in for the JumpGame scene file: builds its objects with the project's components and their serialized fields set.
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    public const float UIScale = 0.01f;

    // Short component names for the placeholder specs ("path:Kind,Kind@layer").
    static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type>
    {
        { "Image", typeof(Image) }, { "Text", typeof(Text) }, { "Button", typeof(UIButton) }, { "Spine", typeof(SkeletonGraphic) },
        { "Box", typeof(BoxCollider) }, { "RoleBox", typeof(BoxCollider) }, { "Slider", typeof(Slider) }, { "Num", typeof(UISpriteNum) },
        { "Move", typeof(MoveControl) }, { "UIBox", typeof(UIBoxCollider) },
    };

    // Fields whose object sits inside another field's object (the rest hang on the page root).
    static readonly Dictionary<string, string> Under = new Dictionary<string, string>
    {
        { "AchCompleteDesc", "AchCompleteEffect" }, { "AchCompleteIcon", "AchCompleteEffect" },
        { "GameCDTime_SN", "goPrisonCDTime" }, { "PrisonAddTime_SN", "goPrisonCDTime" },
    };

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        List<Type> types = new List<Type> { typeof(RectTransform) };
        types.AddRange(components);
        GameObject go = new GameObject(name, types.ToArray());
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // Finds or makes the path below root and adds the spec's components and layer to its last part.
    public static Transform Node(Transform root, string spec)
    {
        string[] layerSplit = spec.Split('@');
        string[] parts = layerSplit[0].Split(':');
        Transform t = root;
        foreach (string n in parts[0].Split('/'))
        {
            if (n.Length == 0) continue;
            Transform c = t.Find(n);
            t = c != null ? c : Make(n, t).transform;
        }
        if (parts.Length > 1)
            foreach (string k in parts[1].Split(','))
            {
                Component c = t.gameObject.AddComponent(Kinds[k]);
                if (c is BoxCollider box)
                {
                    // Items stand on their cell's base (the floor's underside): the box covers the role's line 41.5 above the floor.
                    box.center = k == "Box" ? new Vector3(0, 48, 0) : Vector3.zero;
                    box.size = k == "Box" ? new Vector3(60, 70, 100) : new Vector3(36, 70, 100);
                }
            }
        if (layerSplit.Length > 1) t.gameObject.layer = int.Parse(layerSplit[1]);
        return t;
    }

    public static GameObject Tree(string name, Transform parent, params string[] specs)
    {
        GameObject go = Make(name, parent);
        foreach (string s in specs) Node(go.transform, s);
        return go;
    }

    public static void Set(object obj, string field, object value)
    {
        for (Type t = obj.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null) { f.SetValue(obj, value); return; }
        }
        throw new MissingFieldException(obj.GetType().Name, field);
    }

    // Gives every unset serialized object field of the project component a child named after the field.
    public static void Fill(Component comp)
    {
        foreach (FieldInfo f in comp.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                Fill(comp, f);
    }

    static Transform Fill(Component comp, FieldInfo f)
    {
        Type t = f.FieldType;
        object cur = f.GetValue(comp);
        if (cur is UnityEngine.Object o && o != null) return (cur as Component)?.transform ?? (cur as GameObject)?.transform;
        if (t == typeof(GameObject[]))
        {
            f.SetValue(comp, new[] { Make(f.Name + "_0", comp.transform), Make(f.Name + "_1", comp.transform) });
            return null;
        }
        if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return null;
        Transform parent = comp.transform;
        string up;
        if (Under.TryGetValue(f.Name, out up)) parent = Fill(comp, comp.GetType().GetField(up));
        bool plain = t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform);
        GameObject go = plain ? Make(f.Name, parent) : Make(f.Name, parent, t);
        f.SetValue(comp, t == typeof(GameObject) ? (object)go : plain ? go.transform : go.GetComponent(t));
        return go.transform;
    }

    static T Page<T>(Transform canvas, List<UIPage> pages, bool active) where T : UIPage
    {
        T page = Make(typeof(T).Name, canvas, typeof(T)).GetComponent<T>();
        ((RectTransform)page.transform).sizeDelta = new Vector2(MapConfig.WinSizeX, MapConfig.WinSizeY);
        Fill(page);
        page.gameObject.SetActive(active);
        pages.Add(page);
        return page;
    }

    public static void Build()
    {
        // Game layers: one frame, origin 0, 100 UI units to a world unit.
        GameObject game = Make("GameRoot", null);
        game.transform.localScale = Vector3.one * UIScale;
        Transform g = game.transform;
        GameManger gm = Make("GameManger", null, typeof(GameManger)).GetComponent<GameManger>();
        gm.MapTran = Make("MapTran", g).transform;
        gm.MapAsset = Make("MapAsset", gm.MapTran);
        Maps.Build(gm.MapAsset.transform);
        gm.MapBGTran = Make("MapBGTran", g).transform;
        gm.MapBlankTran = Make("MapBlankTran", g).transform;
        gm.MapElementTran = Make("MapElementTran", g).transform;
        gm.MapFloorNumTran = Make("MapFloorNumTran", g).transform;
        gm.MapEffTran = Make("MapEffTran", g).transform;
        gm.MapRolesTran = Make("MapRolesTran", g).transform;
        gm.RolesTran = Make("RolesTran", g).transform;
        gm.CameraCatch = Make("CameraCatch", g, typeof(MoveCatch)).GetComponent<MoveCatch>();
        GameObject gameCamera = Make("GameCamera", gm.CameraCatch.transform, typeof(Camera), typeof(RapidBlurEffect));
        gameCamera.transform.localPosition = new Vector3(MapConfig.WinSizeX * 0.5f, 0, -1000);
        gameCamera.GetComponent<RapidBlurEffect>().enabled = false;
        gm.m_goMapBg = new[] { Make("30001", Make("MapBg", g).transform), Make("30002", g.Find("MapBg")) };
        gm.m_goMapBottom = new[] { Make("30001", Make("MapBottom", g).transform), Make("30002", g.Find("MapBottom")) };

        // UI: a 750 x 1334 canvas holding the pages; UIManger sits on the canvas, which is never hidden.
        GameObject canvas = Make("Canvas", null, typeof(UIManger));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(MapConfig.WinSizeX, MapConfig.WinSizeY);
        canvas.transform.localScale = Vector3.one * UIScale;
        Transform c = canvas.transform;
        Transform templates = Make("Templates", c).transform;
        templates.gameObject.SetActive(false);

        AtkFrameManger atk = Tree("AtkFrameManger", c, "AtkFrame_Obj/0", "AtkFrame_Obj/1", "AtkFrame_Obj/2", "AtkFrame_Obj/3", "AtkFrame_Obj/Frame",
            "AtkEffect_Layer", "AtkEffect_SK:Spine").AddComponent<AtkFrameManger>();
        atk.AtkFrame_Obj = atk.transform.Find("AtkFrame_Obj");
        atk.AtkEffect_Layer = atk.transform.Find("AtkEffect_Layer");
        atk.AtkEffect_SK = atk.transform.Find("AtkEffect_SK").GetComponent<SkeletonGraphic>();
        atk.AtkEffect_SK.gameObject.SetActive(false);
        atk.FollowCamera = gm.CameraCatch.transform;
        gm.atkFrameMgr = atk;

        List<UIPage> pages = new List<UIPage>();
        MainUI main = Page<MainUI>(c, pages, true);
        main.AchCompleteEffect.gameObject.SetActive(false);
        main.Pause_Btn.gameObject.SetActive(false);
        LoadingUI loading = Page<LoadingUI>(c, pages, true);
        loading.GameNameObj.transform.localPosition = new Vector3(0, 400, 0);
        Page<SetUI>(c, pages, false).Name_Input.gameObject.SetActive(false);

        ShopUI shop = Page<ShopUI>(c, pages, false);
        shop.RoleBuyList.Template = Tree("0", templates, "IconPanel:Button", "IconPanel/Icon:Image", "IconPanel/ArrestBack", "IconPanel/ArrestFront",
            "IconPanel/ArrestFlag/0", "IconPanel/ArrestFlag/1", "IconPanel/ArrestFlag/2", "IconPanel/ArrestFlag/3", "IconPanel/ArrestFlag/4",
            "IconPanel/Name:Text", "IconPanel/Mask", "IconPanel/SelectFlag", "PricePanel:Button", "PricePanel/Text:Text", "ArrestPanel:Button", "ArrestPanel/CD:Text");

        MapSelectUI maps = Page<MapSelectUI>(c, pages, false);
        maps.achievementList.Template = Tree("AchCell", templates, "Icon:Image", "Desc:Text", "Bg", "UnCompleteBg", "Name:Text",
            "ProgressBar/Slider:Slider", "ProgressBar/Slider/Fill Area", "ProgressBar/Value:Text", "CompleteFlag");
        maps.mapLayoutList.Template = Tree("MapCell", templates, ":Button", "Content/Icon:Image", "Content/Name:Text", "Content/LockMask:Image", "Content/Lock");

        Page<RecoverUI>(c, pages, false);
        Page<EndGameUI>(c, pages, false);

        PaBuyUI pa = Page<PaBuyUI>(c, pages, false);
        PaBuyUI_Model paRow = Make("PaRow", templates, typeof(PaBuyUI_Model)).GetComponent<PaBuyUI_Model>();
        Fill(paRow);
        pa.PaList_Grid.Template = paRow.gameObject;

        RankUI rank = Page<RankUI>(c, pages, false);
        foreach (UIButton tab in new[] { rank.School_Btn, rank.Prison_Btn })
        {
            tab.gameObject.AddComponent<Image>();
            Node(tab.transform, "Mask");
            Node(tab.transform, "Text:Text");
        }
        RankUI_Model rankRow = Make("RankRow", templates, typeof(RankUI_Model)).GetComponent<RankUI_Model>();
        Fill(rankRow);
        rank.RankList_Grid.Template = rankRow.gameObject;

        Page<ConfirmUI>(c, pages, false);
        Page<BailRoleUI>(c, pages, false);

        UIManger ui = canvas.GetComponent<UIManger>();
        ui.UIViewList = pages;
        ui.MapEffect = gameCamera.GetComponent<RapidBlurEffect>();
        gm.MainUIScript = main;

        TipsMngr tips = Make("TipsMngr", c, typeof(TipsMngr)).GetComponent<TipsMngr>();
        tips.tipsObject = Tree("Tips", templates, ":Text");

        UIScreenControl screen = Make("UIScreenControl", null, typeof(UIScreenControl)).GetComponent<UIScreenControl>();
        screen.UIRectTran = (RectTransform)c;
        screen.UICamera = Make("UICamera", c, typeof(Camera)).GetComponent<Camera>();
        screen.GameCamera = gameCamera.GetComponent<Camera>();

        // The Android answers are sent to this object by name.
        Make("ThridTargetMgr", null, typeof(ThridTargetMgr));
    }
}
