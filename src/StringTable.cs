/*
 * Declares an audio type enum and a keyed string struct with two text fields.
 */
using UnityEngine;

public enum TEAudioType
{
    BGMusic,
    NormalBtn,
    ScreenClick,

    NULL
}

public struct StringItem
{
    public string strkey;
    public string strCn;
    public string strEn;
}
