/*
 * Holds the text and flag references that RankUI fills for one ranking row.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankUI_Model : MonoBehaviour
{
    public Text Rank_Index_Text;
    public Text Rank_Name_Text;
    public Text Rank_Scole_Text;
    public GameObject Rank_Self_Flag;

    // Use this for initialization
    void Start()
    {
    }
}
