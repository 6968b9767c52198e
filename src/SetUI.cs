/*
 * Settings page that switches music and effects, renames the player and resumes the game when
 * closed. RefreshUI redraws both switches from TEMusicManger and MapConfig and puts the name area
 * back into label mode. It runs on every enable and after each switch. Renaming swaps the label
 * for an input field. Ending the edit checks the text, shows it at once and sends it to the
 * server, whose reply either applies new user data or restores the stored name.
 */
using System.Collections.Generic;
using System.IO;
using command;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SetUI : UIPage
{
    public UIButton Close_Btn;

    public UIButton Sound_Btn;
    public Image Sound_Icon_Img;
    public GameObject Sound_Obj;

    public UIButton Effect_Btn;
    public Image Effect_Icon_Img;
    public GameObject Effect_Obj;

    public Text Name_Text;
    public UIButton Name_Btn;
    public InputField Name_Input;

    public UIButton Start_Btn;

    void OnEnable()
    {
        // Runs each time the page is shown, so a name edit left open from an earlier visit is
        // dropped.
        RefreshUI();
    }

    void Start()
    {
        Close_Btn.onClick = delegate(GameObject go) { GameManger.M_Instance.resumeGame();
                                                        UIManger.M_Instance.CloseUI<SetUI>(); };
        //声音开关
        Sound_Btn.onClick = delegate(GameObject go)
        {
            // Music and effects are both set from the music flag, so they flip together even if
            // they differed before. For example, unmuted music makes both muted.
            var isMute = TEMusicManger.Instance().MuteMusic;
            TEMusicManger.MuteMusicAction(!isMute);
            TEMusicManger.MuteEffectAction(!isMute);
            PlayDataManger.GetInst().SaveData();
            RefreshUI();
        };
        //音效开关
        Effect_Btn.onClick = delegate(GameObject go)
        {
            // Unlike the sound switch, this flag is not followed by a save call here.
            MapConfig.InMapEffect = !MapConfig.InMapEffect;
            RefreshUI();
        };
        //修改名称
        Name_Btn.onClick = delegate(GameObject go)
        {
            // Ignored while the input is already open, so a second click does not reset the typed
            // text.
            if (Name_Input.gameObject.activeSelf) return;

            Name_Text.gameObject.SetActive(false);
            Name_Input.gameObject.SetActive(true);

            Name_Input.text = MapConfig.PlayerData.name;
        };
        //开始游戏
        Start_Btn.onClick = delegate(GameObject go) { GameManger.M_Instance.resumeGame();
                                                        UIManger.M_Instance.CloseUI<SetUI>();
        };

        Name_Input.onEndEdit.AddListener(delegate(string str)
        {
            var name = Name_Input.text;

            // Checks run in this order: empty, then blocked words, then length. The first one that
            // fails shows a tip and leaves the input open.
            if (name == string.Empty || name == string.Empty)
            {
                TipsMngr.getInstance().openTips("名称不能为空");
                return;
            }

            //Filter判断屏蔽字
            bool hasBlockedWord = FilterHelper.Manager ().IsStFilter(ref name, false);
            if (hasBlockedWord)
            {
                TipsMngr.getInstance().openTips( "名称中包含屏蔽字符");
                return;
            }
            


            // Length is counted in bytes of the default encoding, not in characters. A name of 21
            // ASCII letters gives 21 bytes and is rejected.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(name);
            int count = bytes.Length;
            if (count > 20)
            {
                TipsMngr.getInstance().openTips( "名称最多包含8个字");
                return;
            }

            // The label is updated to the new name at once, without waiting for the server reply;
            // the server data is applied only when retCode is 1, else the label goes back to the
            // stored name.
            TEPHPClient.getInstance().ChangeNameAction(
                MapConfig.PlayerData.uid,
                name,
                delegate(int retCode, MemoryStream stream, Dictionary<string, object> requestForm)
                {
                    if (retCode == 1)
                    {
                        ProtobufSerializer serializer = new ProtobufSerializer();

                        ModifyNameRsp modifynameObj =
                            serializer.Deserialize(stream, null, typeof(ModifyNameRsp)) as ModifyNameRsp;
                    //更新数据
                    GameManger.M_Instance.refreshUIWithData(modifynameObj.udata);
                    }
                    else
                        Name_Text.text = MapConfig.PlayerData.name;
                });

            Name_Input.gameObject.SetActive(false);
            Name_Text.gameObject.SetActive(true);
            Name_Text.text = name;
        });
    }

    /*
 * 更新UI
 */

    private void RefreshUI()
    {
        // An alpha of 0.5 dims the icon while muted or off, and the extra object is shown only in
        // that state.
        Sound_Icon_Img.color = new Color(1f, 1f, 1f, TEMusicManger.Instance().MuteMusic ? 0.5f : 1f);
        Sound_Obj.SetActive(TEMusicManger.Instance().MuteMusic);

        Effect_Icon_Img.color = new Color(1f, 1f, 1f, !MapConfig.InMapEffect ? 0.5f : 1f);
        Effect_Obj.SetActive(!MapConfig.InMapEffect);

        // Drops any edit in progress by hiding the input field.
        Name_Text.text = MapConfig.PlayerData.name;
        Name_Input.gameObject.SetActive(false);
        Name_Text.gameObject.SetActive(true);
    }
}
