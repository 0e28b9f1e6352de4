/*
 * Turns on the label that matches an unlock message type. The six Add…Level types and AddGold map
 * to labels 1 to 7, and "success" maps to label 0.
 */
using UnityEngine;

public class UnlockSuccess : MonoBehaviour {

    public UILabel[] label;

    /// <summary>
    /// Matches are exact and case-sensitive, such as "AddweaponsLevel". An unknown type changes
    /// nothing, and no label is ever turned back off here, so label needs at least eight elements.
    /// </summary>
    void Change(string type)
    {
        if (type == "AddArmorLevel")
        {
            label[1].enabled = true;
        }
        else if (type == "AddweaponsLevel")
        {
            label[2].enabled = true;
        }
        else if (type == "AddattackSpeedLevel")
        {
            label[3].enabled = true;
        }
        else if (type == "AddmoveSpeedLevel")
        {
            label[4].enabled = true;
        }
        else if (type == "AddpropsAdsorptionLevel")
        {
            label[5].enabled = true;
        }
        else if (type == "AddturretSpeedLevel")
        {
            label[6].enabled = true;
        }
        else if (type == "AddGold")
        {
            label[7].enabled = true;
        }else if(type == "success")
        {
            label[0].enabled = true;
        }
    }
}
