using UnityEngine;

/// <summary>
/// Camera blur shown behind stacked pages; UIManger only switches it on and off.
/// </summary>
public class RapidBlurEffect : MonoBehaviour
{
}
