// Stands in for the Resources prefabs and sprites: blank placeholders with only the names, children, components and layers the code looks up.
using System.Collections.Generic;
using System.IO;
using LitJson;
using Spine.Unity;
using UnityEngine;

public static class Prefabs
{
    // Resources path -> root spec (components@layer) and child specs.
    static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
    {
        { "UIPrefab/Fuhuo", new string[0] },
        { "UIPrefab/SpriteNum", new[] { ":Num" } },
        { "UIPrefab/BlankImage", new string[0] },
        { "UIPrefab/Heart", new string[0] },
        { "UIPrefab/Heart_Eleva", new string[0] },
        { "RolePrefab/FollowRole", new[] { ":Move", "Spine:Spine" } },
        { "RolePrefab/StudentGirl", new[] { ":Move,RoleBox@11", "Spine:Spine" } },
        { "RolePrefab/PatrolPolice", new[] { ":Move,RoleBox@11", "Spine:Spine" } },
        { "RolePrefab/Laoshi", new[] { ":Box@11", "GameObject:Spine" } },
        { "RolePrefab/Laoshi_die", new string[0] },
        { "EffPrefab/E_shit", new[] { "SK:Spine" } },
        { "EffPrefab/E_shuichi", new[] { "SK:Spine" } },
        { "EffPrefab/E_book_desk", new[] { "SK:Spine" } },
        { "EffPrefab/E_linyu", new string[0] },
        { "EffPrefab/E_paper_fly", new string[0] },
        { "EffPrefab/E_desk_destroy", new string[0] },
        { "EffPrefab/E_papa_01", new string[0] },
        { "ElementPrefab/30001/wall_1_1_1", new[] { ":Box@11", "WCGril/Girl:Box@11", "WCGril/Girl/Spine:Spine", "Men" } },
        { "ElementPrefab/30001/wall_1_2_1", new string[0] },
        { "ElementPrefab/30001/wall_1_2_2", new[] { ":Box@11" } },
        { "ElementPrefab/30001/wall_2_1_1", new string[0] },
        { "ElementPrefab/30001/wall_2_1_3", new string[0] },
        { "ElementPrefab/30001/wall_2_1_4", new string[0] },
        { "ElementPrefab/30001/wall_2_2_1", new string[0] },
        { "ElementPrefab/30001/wall_2_2_8", new[] { "underwear_1_1:Box@11", "underwear_1_2:Box@11", "underwear_1_3:Box@11" } },
        { "ElementPrefab/30001/wall_2_2_9", new[] { "underwear_2_1:Box@11", "underwear_2_2:Box@11", "underwear_2_3:Box@11" } },
        { "ElementPrefab/30001/wall_2_2_10", new[] { "underwear_3_1:Box@11", "underwear_3_2:Box@11", "underwear_3_3:Box@11" } },
        { "ElementPrefab/30002/Decorate_3", new[] { ":UIBox,Box@11", "Guillotine:Spine" } },
        { "ElementPrefab/30002/Decorate_5", new[] { ":Box@11", "Table:Spine" } },
        { "ElementPrefab/30002/Decorate_7", new[] { ":Box@11", "fx_shui_long_tou" } },
        { "ElementPrefab/30002/Decorate_12", new[] { ":Box@11", "fx_zhang_ai_wu", "Stop" } },
        { "ElementPrefab/30002/Safe_Explosive", new[] { "TimeBomb", "BombEffect" } },
        { "ElementPrefab/30002/SafeBox_1", new[] { "SafeBox/Safe:Spine", "SafeBox/SafeEffect", "BombEffect" } },
        { "ElementPrefab/30002/SafeBox_2", new[] { "SafeBox/Safe:Spine", "SafeBox/SafeEffect", "BombEffect" } },
        { "ElementPrefab/30002/Safe_Decorate_2", new string[0] },
        { "ElementPrefab/30002/SafeBG_30002", new string[0] },
    };

    public static void Register()
    {
        foreach (KeyValuePair<string, string[]> p in Table) Add(p.Key, p.Value);
        for (int i = 2; i <= 7; i++) Add("ElementPrefab/30001/wall_2_2_" + i, ":Box@11");
        foreach (int i in new[] { 1, 2, 4, 6, 8, 9, 10, 11 }) Add("ElementPrefab/30002/Decorate_" + i);
        for (int i = 1; i <= 5; i++)
            Add("ElementPrefab/30002/Jail_Girl_" + i, ":Box@11", "Girl/Spine:Spine", "RecordSkin/0", "Door:Spine", "LoveEffect");
        foreach (string map in new[] { "30001", "30002" })
        {
            Add("ElementPrefab/" + map + "/BG_" + map, ":Image");
            Add("ElementPrefab/" + map + "/LevelBG_" + map);
            Engine.RegisterSprites("ElementSprite/" + map + "/Normal", 3);
            Engine.RegisterSprites("ElementSprite/" + map + "/GongDi", 3);
        }
        Engine.RegisterPrefab("RolePrefab/MainRole", MainRole);
    }

    static void Add(string path, params string[] specs)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        Engine.RegisterPrefab(path, () =>
        {
            GameObject go = GameScene.Tree(name, null, specs);
            Transform hidden = go.transform.Find("fx_shui_long_tou") ?? go.transform.Find("fx_zhang_ai_wu") ?? go.transform.Find("LoveEffect");
            if (hidden != null) hidden.gameObject.SetActive(false);
            MoveControl move = go.GetComponent<MoveControl>();
            if (move != null) Roles(move);
            return go;
        });
    }

    static void Roles(MoveControl move)
    {
        ((RectTransform)move.transform).sizeDelta = new Vector2(36, MapConfig.RoleSizeY);
        move.roleRect = (RectTransform)move.transform;
        move.roleSpin = move.transform.Find("Spine").GetComponent<SkeletonGraphic>();
    }

    // The main role: one skeleton child per skin id (only the first shown), the emote, the underwear icon and the prison add-time number.
    static GameObject MainRole()
    {
        List<string> specs = new List<string> { ":Move", "bq:Spine", "Underwear_effect/Icon:Image", "PrisonAddTime/Num:Num" };
        // A Unity player build packs Resources into its own asset files, which cannot be read as
        // plain files; this stub instead reads roles.json straight from the Resources folder under
        // the data path.
        JsonData roles = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Engine.DataPath, "Resources", "data_common", "roles.json")));
        for (int i = 0; i < roles.Count; i++) specs.Add(roles[i]["id"].ToString() + ":Spine");
        GameObject go = GameScene.Tree("MainRole", null, specs.ToArray());
        MoveControl move = go.GetComponent<MoveControl>();
        ((RectTransform)go.transform).sizeDelta = new Vector2(36, MapConfig.RoleSizeY);
        move.roleRect = (RectTransform)go.transform;
        move.roleSpin = go.transform.Find(roles[0]["id"].ToString()).GetComponent<SkeletonGraphic>();
        for (int i = 1; i < roles.Count; i++) go.transform.Find(roles[i]["id"].ToString()).gameObject.SetActive(false);
        foreach (string hidden in new[] { "bq", "Underwear_effect", "PrisonAddTime" }) go.transform.Find(hidden).gameObject.SetActive(false);
        move.tPrisonAddTime = go.transform.Find("PrisonAddTime");
        move.prisonAddTime_SN = move.tPrisonAddTime.Find("Num").GetComponent<UISpriteNum>();
        return go;
    }
}
