/*
 * Runs a timed tapping scene for an elevator door. StartDoor stores a countdown and a callback,
 * then calls CloseDoor once per second to lower the shown seconds. When the count runs out,
 * CloseDoor plays the closing animation and, one second later, closeView hides the object and runs
 * the callback. Until then, each tap spawns a randomly placed sprite and plays a click animation
 * that reverts after half a second. A tap may also add one heart, which flies to the counter.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ElevatorManger : MonoBehaviour
{

    public UIButton Click_Btn;
    public Animator Effect_Line_AT, Effect_Door_AT;
    public Transform Pa_Tran;
    public GameObject Pa_Obj;
    public UISpriteNum PaLastTime_SN;
    public UISpriteNum PaNum_SN;
    public Transform PaNum_Tran;
    Tweener PaNum_Tw;
    float paTime;
    Action closedCallback;
    bool isFinish;
    bool isOpen =false;
    void Start()
    {
        Click_Btn.onClick = OnDoorClick;
        gameObject.SetActive(false);
    }

    void normalDoor()
    {
        Effect_Door_AT.Play("E_elevator_03");
    }

    void AddHeartNum(int coins, Vector3 hitPos)
    {
        // A heart is added only when the random draw is below 35, so many taps add nothing.
        if (StaticDataManger.getRandomNum(0, 100)<35) { 
        GameManger.M_Instance.MainRolePaSonNum += coins;
        GameManger.M_Instance.MainRoleHeartNum += coins;
        UIManger.M_Instance.GetUI<MainUI>().HeartNum_SN.setNumString(GameManger.M_Instance.MainRoleHeartNum);
        GameObject tempEffectObj = ElementManger.GetInstance().getElement("Heart_Eleva", Pa_Tran, hitPos, false);
        tempEffectObj.transform.DOMove(PaNum_Tran.position, 1f).SetEase(Ease.InBack).OnComplete(() =>
       {
           tempEffectObj.SetActive(false);
           ElementManger.GetInstance().RemoveElement(tempEffectObj);
           // Kills any running shake so that hearts landing close together restart one shake
           // instead of stacking several.
           if (PaNum_Tw != null)
           {
               PaNum_Tw.Kill();
           }
           PaNum_Tw = PaNum_Tran.DOShakeScale(0.5f, new Vector3(1.2f, 1.2f, 1), 10, 90).OnComplete(() =>
             {
                 // The shake leaves rotation and scale offset, so both are reset here.
                 PaNum_Tran.localEulerAngles = Vector3.zero;
                 PaNum_Tran.localScale = Vector3.one;
             });
           PaNum_SN.setNumString(GameManger.M_Instance.MainRoleHeartNum);
       });
        TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "se_wa");
        }
    }

    public void StartDoor(float delay, Action onClosed)
    {
        isFinish = false;
        paTime = delay;
        closedCallback = onClosed;
        isOpen = true;
        Effect_Door_AT.Play("E_elevator_enter");
        PaLastTime_SN.setNumString((int)paTime);
        // The first call runs almost at once, so a delay of 3 shows 2, 1 and 0, and the door
        // closes at about three seconds.
        InvokeRepeating("CloseDoor", 0, 1);
        PaNum_SN.setNumString(GameManger.M_Instance.MainRoleHeartNum);
        PaNum_Tran.localScale = Vector3.one;
    }

    void CloseDoor()
    {
        if (paTime > 0)
        {
            paTime--;
            PaLastTime_SN.setNumString((int)paTime);
        }
        else
        {
            CancelInvoke("CloseDoor");
            // Drops any pending click revert so it cannot replace the closing animation.
            CancelInvoke("normalDoor");
            isFinish = true;
            Effect_Door_AT.Play("E_elevator_04");
            Invoke("closeView", 1);
            TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "ElevatorClose");
        }
    }

    void closeView()
    {
        isOpen = false;
        gameObject.SetActive(false);
        if (closedCallback != null)
        {
            closedCallback();
        }
    }

    void OnDoorClick(GameObject go)
    {
        // Ignores taps before StartDoor and after the countdown ends.
        if (isFinish||!isOpen)
            return;
        // Picks a random point centred on the origin, within the window size.
        Vector3 tapPos = new Vector3(StaticDataManger.getRandomNum(0, MapConfig.WinSizeX) - MapConfig.WinSizeX * 0.5f,
            StaticDataManger.getRandomNum(0, MapConfig.WinSizeY) - MapConfig.WinSizeY * 0.5f,
            0);
        GameObject tempObj = ElementManger.GetInstance().getElement(Pa_Obj, Pa_Tran, tapPos);
        tempObj.transform.localScale = Vector3.one * StaticDataManger.getRandomNum(1, 3);
        tempObj.transform.DOScale(0, 0.2f).SetDelay(0.5f).OnComplete(() =>
        {
            ElementManger.GetInstance().RemoveElement(tempObj);
        });
        Effect_Door_AT.Play("E_elevator_click");
        // Rapid taps keep pushing the revert back, so the click pose holds while tapping
        // continues.
        CancelInvoke("normalDoor");
        Invoke("normalDoor", 0.5f);
        TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "se_pa");
        AddHeartNum(1, tapPos);
    }
}
