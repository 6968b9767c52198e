/*
 * Plays background music and sound effects through pooled AudioSource components on one
 * "MusicManager" object created on first use. Spawn reads volume percentages and mute flags
 * through PlayDataManger and hooks UI button sounds, and the static entry points call it when the
 * instance is missing. Clips load from "Music/" via ResLoadManger.M_Instance, which must already
 * be set. Background music is recognised by a clip name beginning with "BGMusic", the text of
 * TEAudioType.BGMusic, and starting a new track stops the old one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TEMusicManger : MonoBehaviour
{
    /// <summary>
    /// Base volumes that multiply the 0 to 100 percentages. For example, BGMusicP 80 gives a volume
    /// of 0.8.
    /// </summary>
    private static readonly float _MusicVolume = 1;
    private static readonly float _EffectVolume = 1;
    private static TEMusicManger mInst;

    /// <summary>
    /// Percent values, kept between 0 and 100 by the Control methods.
    /// </summary>
    public int BGMusicP = 0;
    public int EffectP = 0;
    public bool MuteMusic = false;
    public bool MuteEffect = false;

    // 声源对象
    private List<AudioSource> audioList;

    public float MusicVolume {
        get { return _MusicVolume; }
    }

    public float EffectVolume {
        get { return _EffectVolume; }
    }

    void Awake()
    {
    }

    public static TEMusicManger Instance()
    {
        if (mInst == null)
            Spawn();

        return mInst;
    }

    // 场景中只存在一个该实例
    static void Spawn()
    {
        GameObject musicObject = new GameObject();
        musicObject.name = "MusicManager";
        mInst = (TEMusicManger)musicObject.AddComponent(typeof(TEMusicManger));
        // Missing keys are written with these defaults (100, 100, 0, 0) and then flushed by
        // SaveData.
        int initBGMusicP = PlayDataManger.GetInst().GetValue("BGMusicP",100);
        int initEffectP = PlayDataManger.GetInst().GetValue("EffectP",100);
        int initMuteMusic = PlayDataManger.GetInst().GetValue("MuteMusic",0);
        int initMuteEffect = PlayDataManger.GetInst().GetValue("MuteEffect",0);

        PlayDataManger.GetInst().SaveData();

        // 数据读取后，映射操作
        mInst.BGMusicP = initBGMusicP;
        mInst.EffectP = initEffectP;
        mInst.MuteMusic = (initMuteMusic == 0 ? false : true);
        mInst.MuteEffect = (initMuteEffect == 0 ? false : true);

        mInst.audioList = new List<AudioSource>();

        // Routes UIButton sound requests to UITruesBtnSoundDelegate. The assignment replaces any
        // earlier handler.
        UIButton.TruesBtnSoundCalled = UITruesBtnSoundDelegate;
    }

    static void UITruesBtnSoundDelegate(TEAudioType audioType) {
        // A BGMusic request plays the "base_btn" clip as a button sound, NormalBtn plays
        // "NormalBtn", and ScreenClick plays nothing.
        switch (audioType) {
            case TEAudioType.BGMusic:
                addMusicEffect(TEAudioType.NormalBtn, "base_btn", false);
                break;
            case TEAudioType.NormalBtn:
                addMusicEffect(TEAudioType.NormalBtn, "NormalBtn", false);
                break;
            case TEAudioType.ScreenClick:
                break;
        }
    }

    /// <summary>
    /// 根据已知音频文件的名称从已正在播放的链表中寻找所需的声源实例
    /// </summary>
    /// <param name="name">搜索对象名</param>
    /// <returns>声源实例存在则返回其引用，不能存在则返回空</returns>
    public AudioSource GetAudioSourceByName(string name)
    {
        // Matches the clip name exactly and returns the first hit in audioList order.
        for (int i = 0; i < audioList.Count; i++)
        {
            AudioSource audi = audioList[i];
            if (audi.clip && audi.clip.name.Equals(name))
            {
                return audi;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the clip-name prefix, so "BGMusic" finds "BGMusic_Main". A null or empty prefix
    /// returns null.
    /// </summary>
    public AudioSource GetAudioSourceBySubName(string subName)
    {
        if (subName == null || (subName != null && subName.Length == 0))
            return null;

        for (int i = 0; i < audioList.Count; i++)
        {
            AudioSource audi = audioList[i];
            if (audi.clip == null)
                continue;
            string clipName = audi.clip.name;
            if (audi.clip && clipName.Length >= subName.Length && clipName.Substring(0, subName.Length) == subName)
            {
                return audi;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取空闲声源对象
    /// </summary>
    /// <returns></returns>
    public AudioSource GetFreeAudioSource()
    {
        AudioSource freeSource = null;
        // The first source that has no clip or has stopped playing is reused.
        for (int i = 0; i < audioList.Count; i++)
        {
            AudioSource audi = audioList[i];
            if (audi.clip == null)
            {
                freeSource = audi;
                break;
            }
            if (!audi.isPlaying)
            {
                freeSource = audi;
                break;
            }
        }

        // 如果没有找到可用的声源，则新生成一个，之后加入管理
        if (freeSource == null)
        {
            // New sources go on the manager's own object and into audioList, where they are never
            // removed. The pool therefore grows to the largest number of sounds played at once.
            freeSource = mInst.gameObject.AddComponent<AudioSource>();
            this.audioList.Add(freeSource);
        }
        // These settings are reset because a reused source may have been looping.
        freeSource.loop = false;
        freeSource.playOnAwake = false;
        return freeSource;
    }

    public static void MuteMusicAction(bool isMute)
    {
        if (mInst == null)
            Spawn();
        if (isMute == mInst.MuteMusic)
            return;
        // The flag must change before addMusicEffect runs, because that method returns early while
        // MuteMusic is true.
        mInst.MuteMusic = isMute;
        // The flag is not flushed to disk here.
        PlayDataManger.GetInst().SaveValue("MuteMusic", isMute ? "1" : "0");

        // 开启背景音乐的设置开关重新播放背景音乐
        if (!isMute)
            addMusicEffect(TEAudioType.BGMusic, "BGMusic_Main", true);
        else
            StopMusicEffectWithSubName(Convert.ToString(TEAudioType.BGMusic));

    }

    public static void MuteEffectAction(bool isMute)
    {
        if (mInst == null)
            Spawn();
        if (isMute == mInst.MuteEffect)
            return;
        mInst.MuteEffect = isMute;
        PlayDataManger.GetInst().SaveValue("MuteEffect", isMute ? "1" : "0");
    }

    public static int ControlMusicVolume(int addVolume)
    {
        if (mInst == null)
            Spawn();

        // For example, 90 + 20 is clamped to 100, and a playing track is set to volume 1.0. The
        // new percent is not saved.
        mInst.BGMusicP += addVolume;
        if (mInst.BGMusicP > 100)
            mInst.BGMusicP = 100;
        if (mInst.BGMusicP < 0)
            mInst.BGMusicP = 0;

        AudioSource bgMusicSource = mInst.GetAudioSourceBySubName(Convert.ToString(TEAudioType.BGMusic));

        if (bgMusicSource && bgMusicSource.isPlaying)
        {
            bgMusicSource.volume = mInst.BGMusicP * 0.01f * _MusicVolume;
        }

        return mInst.BGMusicP;
    }

    public static int ControlEffectVolume(int addVolume)
    {
        if (mInst == null)
            Spawn();
        // Sounds already playing keep their volume; only effects started later use the new value.
        mInst.EffectP += addVolume;
        if (mInst.EffectP > 100)
            mInst.EffectP = 100;
        if (mInst.EffectP < 0)
            mInst.EffectP = 0;

        return mInst.EffectP;
    }

    public static void StopMusicEffect(string name)
    {
        if (mInst == null)
            Spawn();
        AudioSource audi = mInst.GetAudioSourceByName(name);
        if (audi != null && audi.isPlaying)
        {
            audi.Stop();
        }

    }

    public static void StopMusicEffectWithSubName(string subName)
    {
        if (mInst == null)
            Spawn();
        AudioSource audi = mInst.GetAudioSourceBySubName(subName);
        if (audi != null && audi.isPlaying)
            audi.Stop();
    }

    public static void addMusicEffectSingle(TEAudioType audioType, string name, bool isloop, System.Action<AudioSource> dataCalled)
    {
         // Unlike addMusicEffect, this ignores the mute flags and does not spawn the instance, so
         // mInst must already exist. It creates a source outside audioList that is never played
         // here and hands it to dataCalled.
         ResLoadManger.M_Instance.LoadRes("Music/" + name, typeof(AudioClip), (UnityEngine.Object tempClip) => {
            AudioSource audi = mInst.gameObject.AddComponent<AudioSource>();
            audi.loop = isloop;
            audi.playOnAwake = false;

            audi.clip = tempClip as AudioClip;
            audi.loop = isloop;
            if (audioType != TEAudioType.BGMusic) //BGMusic是背景声音，优先级大于别的音效
                audi.volume = _EffectVolume * (mInst.EffectP * 0.01f);
            else
                audi.volume = _MusicVolume * (mInst.BGMusicP * 0.01f);
            if (dataCalled != null) {
                dataCalled(audi);
            }
        });
    }

    public static void addMusicEffect(TEAudioType type, string name, bool isloop = false)
    {
        addMusicEffect(type, name, isloop, 1.0f);
    }

        public static void addMusicEffect(TEAudioType audioType, string name, bool isloop, float timeScale)
    {
        if (mInst == null)
            Spawn();
        // A muted category returns before any clip is loaded.
        if ((audioType == TEAudioType.BGMusic && mInst.MuteMusic) || 
            (audioType != TEAudioType.BGMusic && mInst.MuteEffect))
            return;

        if (audioType == TEAudioType.BGMusic)
        {
            // Stops only the first source whose clip name begins with "BGMusic".
            StopMusicEffectWithSubName(Convert.ToString(TEAudioType.BGMusic));
            //如果音源类型是背景音乐的话，不管三七二十一先停掉之前的背景音乐，避免与其他的音效重合
        }

        ResLoadManger.M_Instance.LoadRes("Music/" + name, typeof(AudioClip), (UnityEngine.Object tempClip) => {
            AudioSource audi = mInst.GetFreeAudioSource();
            audi.clip = tempClip as AudioClip;
            audi.loop = isloop;
            if (audioType != TEAudioType.BGMusic) //BGMusic是背景声音，优先级大于别的音效
                audi.volume = _EffectVolume * (mInst.EffectP * 0.01f);
            else
                audi.volume = _MusicVolume * (mInst.BGMusicP * 0.01f);
            // Pitch also scales playback speed, so 1.5 plays faster and higher.
            audi.pitch = timeScale;
            audi.Play();
        });
    }
}
