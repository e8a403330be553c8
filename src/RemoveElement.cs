using UnityEngine;
using UnityEngine.UI;
public class RemoveElement : MonoBehaviour
{
    [SerializeField]
    private LayoutElement layoutElementPrefab;

    public void Awake()
    {
        Button b = GetComponent<Button>();
        b.onClick.AddListener(() =>
        {
            // Looked up on every click, so the pop goes to whichever PageSnap sits under this
            // canvas at that moment.
            Canvas parentCanvas = GetComponentInParent<Canvas>();
            PageSnap snap = parentCanvas.GetComponentInChildren<PageSnap>();
            snap.PopLayoutElement();
        });

    }
}
