using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

// The rules of the added helpers and the shipped tables, as the game's code uses them.
public class RulesDataTests
{
    [Fact]
    public void RandomDrawStaysInsideTheListAndTheEncodingRoundTrips()
    {
        // getRandomNum(0, n) indexes lists of n items (MapLoadManger, GetOpenPaPose): max is exclusive, every index reachable.
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 3000; i++)
        {
            int r = StaticDataManger.getRandomNum(0, 3);
            Assert.InRange(r, 0, 2);
            seen.Add(r);
        }
        Assert.Equal(3, seen.Count);
        for (int i = 0; i < 50; i++) Assert.Equal(7, StaticDataManger.getRandomNum(7, 8));

        // The defaults are stored raw (GetValue("papapapa", 0)) and read back through DesValue.
        Assert.Equal(0, StaticDataManger.DesValue(0));
        foreach (int v in new[] { 1, -1, 83, 20001, 30002, 123456789, int.MaxValue, int.MinValue })
            Assert.Equal(v, StaticDataManger.DesValue(StaticDataManger.EnValue(v)));
        Assert.NotEqual(20001, StaticDataManger.EnValue(20001));
    }

    [Fact]
    public void JumpArcRisesToTheTargetAndLandsAtTwiceItsX()
    {
        // MoveControl jumps towards (85 * dir, 110): the arc is 0 at both ends, peaks over target.x, and a leftward
        // (or wall-flipped) jump with negated x and target.x has the same heights.
        Vector3 right = new Vector3(85, 110, 0), left = new Vector3(-85, 110, 0);
        Assert.Equal(0f, StaticDataManger.getBeiserPosY(right, 0), 3);
        Assert.Equal(0f, StaticDataManger.getBeiserPosY(right, 170), 3);
        Assert.Equal(110f, StaticDataManger.getBeiserPosY(right, 85), 3);
        Assert.Equal(110f, StaticDataManger.getBeiserPosY(left, -85), 3);
        float prev = -1;
        for (float x = 5; x <= 165; x += 5)
        {
            float y = StaticDataManger.getBeiserPosY(right, x);
            Assert.InRange(y, 0.001f, 110f);
            Assert.Equal(y, StaticDataManger.getBeiserPosY(right, 170 - x), 3);
            Assert.Equal(y, StaticDataManger.getBeiserPosY(left, -x), 3);
            if (x <= 85) Assert.True(y > prev);
            prev = y;
        }
        // A combo jump lifts the target (JumpControl): the peak follows it.
        Assert.Equal(150f, StaticDataManger.getBeiserPosY(new Vector3(115, 150, 0), 115), 3);
    }

    [Fact]
    public void TimeStampIsUnixSeconds()
    {
        Assert.Equal(0L, DateTimeUtil.GetTimeStamp(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
        Assert.Equal(1700000000L, DateTimeUtil.GetTimeStamp(DateTimeOffset.FromUnixTimeSeconds(1700000000).LocalDateTime));
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Assert.InRange(DateTimeUtil.GetTimeStamp(DateTime.Now), now - 1, now + 1);
    }

    [Fact]
    public void BannedWordsAreFoundInAnyCaseAndRandomNamesPass()
    {
        // SetUI rejects a name when IsStFilter(ref name, false) is true; every shipped word counts, inside a name too.
        string[] words = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "bannedwords.txt")).Split('\n');
        int count = 0;
        foreach (string line in words)
        {
            string w = line.Trim();
            if (w.Length == 0) continue;
            count++;
            string name = "老王" + w.ToUpperInvariant() + "1";
            Assert.True(FilterHelper.Manager().IsStFilter(ref name, false), w);
            Assert.Equal("老王" + w.ToUpperInvariant() + "1", name);
            string masked = "a" + w + "b";
            Assert.True(FilterHelper.Manager().IsStFilter(ref masked, true));
            Assert.Equal("a" + new string('*', w.Length) + "b", masked);
        }
        Assert.True(count > 0);
        string good = "老王爱爬楼";
        Assert.False(FilterHelper.Manager().IsStFilter(ref good, false));
        // The login sends getRandomName() as the new player's name: it must pass SetUI's own checks.
        for (int i = 0; i < 200; i++)
        {
            string n = FilterHelper.Manager().getRandomName();
            Assert.False(FilterHelper.Manager().IsStFilter(ref n, false), n);
            Assert.InRange(System.Text.Encoding.UTF8.GetBytes(n).Length, 1, 20);
        }
    }

    [Fact]
    public void TablesLoadWithUniqueIdsTheFreeSkinFirstAndAchievementsForBothOpenMaps()
    {
        RulesPlayDataTests.Fresh();

        // Maps: unique ids and indexes 0..n-1 (MapSelectUI finds cells by index); 30001 leads to 30002, which leads to a closed map.
        HashSet<int> ids = new HashSet<int>();
        for (int i = 0; i < MapInfo.allMapInfo.Count; i++)
        {
            Assert.True(ids.Add(MapInfo.allMapInfo[i].id));
            Assert.NotNull(MapInfo.GetMapInfoByIndex(i));
        }
        Assert.Equal(new List<int> { 30001, 30002 }, MapInfo.GetOpenMapInfos().ConvertAll(m => m.id));
        Assert.Equal(30002, MapInfo.GetMapInfo(30001).backid);
        Assert.Equal(0, MapInfo.GetMapInfo(MapInfo.GetMapInfo(30002).backid).isopen);

        // Skins: 20001 is first (the fallback when every skin is arrested), free and on the first map; every skin on a known map.
        RoleItem first = RolesInfo.allRolesData[0];
        Assert.Equal(20001, first.id);
        Assert.Equal(0, first.price);
        Assert.Equal(30001, first.mapid);
        ids.Clear();
        foreach (RoleItem r in RolesInfo.allRolesData)
        {
            Assert.True(ids.Add(r.id));
            Assert.NotNull(MapInfo.GetMapInfo(r.mapid));
            foreach (int t in r.arresttime) Assert.True(t > 0);
        }

        // Achievements: every table row loaded (Add throws on a repeated id); each open map has rows, together covering every
        // type SetCurMapTypeAch sorts; roles named by unlock (3) and bail (7) rows exist.
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "data_common", "achievement.json")));
        Assert.Equal(rows.Count, AchievementInfo.allAchievementData.Count);
        HashSet<int> types = new HashSet<int>();
        foreach (MapInfo map in MapInfo.GetOpenMapInfos())
        {
            List<AchievementInfo> list = AchievementInfo.GetMapAchievement(map.id);
            Assert.NotEmpty(list);
            foreach (AchievementInfo a in list)
            {
                types.Add(a.type);
                Assert.True(a.value > 0);
                if (a.type == 3) Assert.Equal(a.index2, RolesInfo.getRoleInfo(a.index2).id);
                if (a.type == 3 || a.type == 7) Assert.Equal(a.index, RolesInfo.getRoleInfo(a.index).id);
            }
        }
        for (int t = 1; t <= 9; t++) Assert.Contains(t, types);
    }
}
