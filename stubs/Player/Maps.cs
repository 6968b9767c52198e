// Stands in for the map segment art under MapAsset: generated segments of 10 floors each (floors on layer 8, walls on layer 9, window cells).
using UnityEngine;

public static class Maps
{
    // A fork branch's check area reaches one cell into its twin (the first of the pair wins there) and the camera follows
    // the chosen branch; at 250 wide a role standing on either branch stays within half a screen of both branches' lines.
    const float FloorWidth = 450, ForkWidth = 250, WallWidth = 20, Lean = 2;

    // Level 0; six Normal segments on each level 1-5 (the first of each with a door); a GongDi on level 2; a Forks pair on level 3.
    // The building site (GongDi) has no wall on its lean side: a role that walks off that edge has no storey under it and falls.
    // No Brigde segments.
    public static void Build(Transform mapAsset)
    {
        Segment(mapAsset, 0, MapType.Normal, 0, 1, false);
        for (int level = 1; level <= 5; level++)
            for (int k = 0; k < 6; k++)
                Segment(mapAsset, level, MapType.Normal, k, k % 2 == 0 ? 1 : -1, k == 0);
        Segment(mapAsset, 2, MapType.GongDi, 0, 1, false);
        Segment(mapAsset, 3, MapType.Forks, 0, 1, false);
        Segment(mapAsset, 3, MapType.Forks, 1, -1, false);
    }

    // dir: the way the floors lean (+1 rightwards); a fork branch goes that way from its anchor edge.
    static void Segment(Transform mapAsset, int level, MapType type, int index, int dir, bool door)
    {
        bool fork = type == MapType.Forks;
        float width = fork ? ForkWidth : FloorWidth, x0 = MapConfig.WinSizeX * 0.5f, stand = (MapConfig.FrameHeight + MapConfig.RoleSizeY) * 0.5f;
        MapControl map = GameScene.Make(level + "_" + (int)type + "_" + index, mapAsset, typeof(MapControl)).GetComponent<MapControl>();
        for (int k = 0; k < 10; k++)
        {
            float x = x0 + dir * Lean * k, y = k * MapConfig.CellSpaceY;
            RectTransform floor = Box("Floor" + k, map.transform, x, y, width, MapConfig.FrameHeight, 8);
            if (k == 0) map.FirstFloor = floor;
            if (k == 9) map.EndFloor = floor;
            if (type != MapType.GongDi || dir > 0) Box("WallL", map.transform, x - (width - WallWidth) * 0.5f, y + stand, WallWidth, MapConfig.CellSpaceY, 9);
            if (type != MapType.GongDi || dir < 0) Box("WallR", map.transform, x + (width - WallWidth) * 0.5f, y + stand, WallWidth, MapConfig.CellSpaceY, 9);
            // Window cells from the first-floor base: three per row (two on a fork branch, on its side of the anchor edge), left to right.
            float[] cells = !fork ? new[] { -1f, 0f, 1f } : dir > 0 ? new[] { 0.5f, 1.5f } : new[] { -1.5f, -0.5f };
            foreach (float cx in cells) map.BGInfoList.Add(new MapBGInfo { unitPos = new Vector2(cx, k), dir_accmt = new Vector2(0, 1) });
        }
        map.EndInPos = new Vector2(x0 + dir * Lean * 10, 10 * MapConfig.CellSpaceY);
        if (door) Box("Door", map.transform, x0 + 100 + dir * Lean * 5, 5 * MapConfig.CellSpaceY + stand, 40, MapConfig.RoleSizeY, 11);
    }

    static RectTransform Box(string name, Transform parent, float x, float y, float w, float h, int layer)
    {
        GameObject go = GameScene.Make(name, parent, typeof(BoxCollider));
        go.layer = layer;
        go.transform.localPosition = new Vector3(x, y, 0);
        RectTransform rect = (RectTransform)go.transform;
        rect.sizeDelta = new Vector2(w, h);
        go.GetComponent<BoxCollider>().size = new Vector3(w, h, 100);
        return rect;
    }
}
