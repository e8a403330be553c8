/*
 * Turns a UI Graphic on or off from a bool, optionally inverted, falling back to a Graphic on this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EasyGraphicOnOff : MonoBehaviour
{
    public Graphic graphic;
    public bool invertSetState = false;

    void Start()
    {
        if(graphic == null)
        {
            graphic = GetComponent<Graphic>();
        }
    }

    public void SetState(bool state)
    {
        if(graphic != null)
        {
            graphic.enabled = invertSetState ? !state : state;
        }
    }
}
