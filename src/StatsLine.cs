/*
 * UI references for one stats row: icon, highlight, name, value.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsLine : MonoBehaviour
{
    public Image icon;
    public Image highlight;
    public Text fieldName;
    public Text fieldValue;

}
