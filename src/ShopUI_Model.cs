/*
 * Holds a button, an icon and a name label for one shop entry.
 */
using UnityEngine;

public class ShopUI_Model : MonoBehaviour
{
    public UIButton Click_Btn;
    public UnityEngine.UI.Image Icon_Img;
    public UnityEngine.UI.Text Name_Text;

    // Use this for initialization
    void Start() 
    {
    }
}
