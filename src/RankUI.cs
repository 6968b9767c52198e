/*
 * Shows a weekly ranking for one of two maps, 30001 or 30002, each picked with its own tab button.
 * InitUI wires the tabs and selects the player's current map. Each tab click restyles both tabs,
 * shows the stored weekly best score for that map and asks the server for the ranking. The reply
 * callback stores the nodes in rankNodes and starts updateList, which fills the scroll grid, so
 * the grid shows whichever reply arrived last.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using command;
using UnityEngine;
using UnityEngine.UI;

public class RankUI : UIPage
{
    // UI组件
    public UIButton School_Btn;
    public UIButton Prison_Btn;
    public UIButton Hospital_Btn;

    public Text txtMyRank;
    public Text txtMyName;
    public Text txtMyScore;
    public GameObject MyRankBG_Obj;

    public UIScrollGrid RankList_Grid;

    public UIButton Close_Btn;

    void Start()
    {
        Close_Btn.onClick = (GameObject go) => { UIManger.M_Instance.CloseUI<RankUI>(); };
    }

    public override void InitUI()
    {
        School_Btn.onClick = SchoolBtnClick;
        Prison_Btn.onClick = PrisonBtnClick;


        //默认选择当前地图
        var curMapId = PlayDataManger.GetInst().GetCurMapId();
        // Only a current map of 30001 or 30002 selects a tab and sends a request; any other id
        // leaves both tabs unstyled. A map that is not open is also skipped by the handler's own
        // check.
        if (curMapId == 30001) SchoolBtnClick(School_Btn.gameObject);
        if (curMapId == 30002) PrisonBtnClick(Prison_Btn.gameObject);

        txtMyName.text = MapConfig.PlayerData.name;
        // The score store is indexed by map id, so curMapId must be a key in it. This line
        // overwrites the value the tab click just wrote with the same map's score.
        txtMyScore.text = PlayDataManger.GetInst().maxMapWeekScore[curMapId].ToString();

        var openMapList = PlayDataManger.GetInst().GetOpenMapIdList();
        // The Mask child covers a tab whose map is not open; clicks on that tab are also ignored
        // by the handlers.
        School_Btn.transform.Find("Mask").gameObject.SetActive(!openMapList.Contains(30001));
        Prison_Btn.transform.Find("Mask").gameObject.SetActive(!openMapList.Contains(30002));
    }

    void SchoolBtnClick(GameObject go)
    {
        if (!PlayDataManger.GetInst().GetOpenMapIdList().Contains(30001)) return;

        // Gives this tab the highlight background and white text, and sets the other tab back to
        // white with dark text.
        School_Btn.GetComponent<Image>().color = new Color(0.9f, 0.176f, 0.643f);
        School_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1);
        Prison_Btn.GetComponent<Image>().color = new Color(1, 1, 1);
        Prison_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(0.259f, 0.243f, 0.231f);

        txtMyScore.text = PlayDataManger.GetInst().maxMapWeekScore[30001].ToString();

        GetMapRankData(30001);
    }

    void PrisonBtnClick(GameObject go)
    {
        if (!PlayDataManger.GetInst().GetOpenMapIdList().Contains(30002)) return;

        Prison_Btn.GetComponent<Image>().color = new Color(0.9f, 0.176f, 0.643f);
        Prison_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1);
        School_Btn.GetComponent<Image>().color = new Color(1, 1, 1);
        School_Btn.transform.Find("Text").GetComponent<Text>().color = new Color(0.259f, 0.243f, 0.231f);

        txtMyScore.text = PlayDataManger.GetInst().maxMapWeekScore[30002].ToString();

        GetMapRankData(30002);
    }

    void GetMapRankData(int mapid)
    {
        TEPHPClient.getInstance().rankListAction(
            MapConfig.PlayerData.uid,
            mapid,
            delegate(int retCode, MemoryStream stream, Dictionary<string, object> requestForm)
            {
                // Only retCode 1 is handled; on any other code the list, the rank text and myRank
                // keep their previous values.
                if (retCode == 1)
                {
                    ProtobufSerializer serializer = new ProtobufSerializer();

                    MaxRankingListRsp rankObj =
                        serializer.Deserialize(stream, null, typeof(MaxRankingListRsp)) as MaxRankingListRsp;

                    // Kept in a field because the grid is filled later, in updateList.
                    rankNodes = rankObj.nodes;
                    PlayDataManger.GetInst().myRank = rankObj.rank;

                    StartCoroutine(updateList());
                    // A rank of 0 shows the 未上榜 label instead of a number.
                    if (rankObj.rank == 0)
                        txtMyRank.text = "未上榜";
                    else
                        txtMyRank.text = rankObj.rank.ToString();
                }
            });
    }

    /// <summary>
    /// Latest ranking from the server; updateList's row callback reads it by index.
    /// </summary>
    List<RankingNode> rankNodes;

    IEnumerator updateList()
    {
        yield return new WaitForEndOfFrame();
        // TabShow gets the node count and calls back for each row with its index. The shown rank
        // is the index plus one, so realIndex 0 shows 1. The self flag is on only where the node
        // uid equals the player's uid.
        RankList_Grid.TabShow(true, rankNodes.Count, (GameObject go, int realIndex) =>
        {
            var node = rankNodes[realIndex];
            var model = go.GetComponent<RankUI_Model>();
            model.Rank_Index_Text.text = (realIndex + 1).ToString();
            model.Rank_Name_Text.text = node.name;
            model.Rank_Scole_Text.text = node.score.ToString();
            model.Rank_Self_Flag.SetActive(MapConfig.PlayerData.uid == node.uid);
        });
    }
}
