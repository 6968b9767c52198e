using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Clickable UI button: a click plays the button's sound through TruesBtnSoundCalled, then calls onClick
/// with the button's GameObject.
/// </summary>
public class UIButton : MonoBehaviour, IPointerClickHandler
{
    // TEMusicManger hooks this when it is created.
    public static Action<TEAudioType> TruesBtnSoundCalled;

    public TEAudioType SoundType = TEAudioType.NormalBtn;
    public Action<GameObject> onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (TruesBtnSoundCalled != null)
            TruesBtnSoundCalled(SoundType);
        if (onClick != null)
            onClick(gameObject);
    }
}
