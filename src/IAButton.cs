/*
 * Groups a button with price and description text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAButton : MonoBehaviour
{
    public Button button;
    public Text price;
    public Text description;
}
