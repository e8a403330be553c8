/*
 * Swaps the sprite on a UI Image between an on and an off sprite according to a bool, also in edit
 * mode. The image is the target button's own Image if a button is set, otherwise the given Image.
 * Start wires the button's click to flip the state. Update compares the serialized fields with
 * cached copies and redraws when any has changed.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class ToggleIMageButton : MonoBehaviour
{
    [SerializeField]
    private bool bState = true;

    [SerializeField]
    private Sprite OnState;
    [SerializeField]
    private Sprite OfState;

    [SerializeField]
    private Button TargetButton;
    [SerializeField]
    private Image TargetImage;

    [SerializeField]
    private bool IsFixed;

    [SerializeField]
    private bool IsNativeSize;

    private bool _IsFixed;

    private bool _IsNativeSize;

    private bool _bState = true;

    private Image bImage;

    void Start()
    {
        Init();

        if (TargetButton != null)
        {
            // Listeners added through script are cleared first, so only this toggle handler stays;
            // the fixed variant also disables the button after its first click.
            if (!IsFixed)
            {
                TargetButton.onClick.RemoveAllListeners();
                TargetButton.onClick.AddListener(()=> 
                {
                    bState = !bState;
                });
            }
            else
            {
                TargetButton.onClick.RemoveAllListeners();
                TargetButton.onClick.AddListener(()=> 
                {
                    bState = !bState;
                    TargetButton.interactable = false;
                });
            }
        }

        bImage.sprite = bState ? OnState : OfState;
    }
    void Update()
    {
        // Inspector edits and click toggles change only the serialized fields, so this comparison
        // is what refreshes the image.
        if (_bState != bState || _IsFixed != IsFixed || _IsNativeSize != IsNativeSize)
        {
            UpdGUI();
        }
    }

    /// <summary>
    /// Does not update the cached copies, so the next Update still runs UpdGUI once to sync them.
    /// </summary>
    public void SetState(bool state)
    {
        if (bState != state)
        {
            bState = state;
            if (bImage == null)
            {
                Init();
            }

            bImage.sprite = bState ? OnState : OfState;
            
            if (IsNativeSize)
            {
                bImage.SetNativeSize();
            }
        }
    }

    void UpdGUI()
    {
        // Init calls back into UpdGUI only once an image is found, so this cannot loop.
        if (bImage == null)
        {
            Init();
            return;
        }
        bImage.sprite = bState ? OnState : OfState;
        if (IsNativeSize)
        {
            bImage.SetNativeSize();
        }
        // These copies are saved only after the redraw, so Update stops redrawing until a field
        // changes again.
        _bState = bState;
        _IsFixed = IsFixed;
        _IsNativeSize = IsNativeSize;
    }

    void Init()
    {
        if (TargetButton != null)
        {
            bImage = TargetButton.GetComponent<Image>();
        }
        else
        {
            bImage = TargetImage;
        }

        if (bImage != null)
        {
            UpdGUI();
        }
    }

}
