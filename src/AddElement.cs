using UnityEngine;
using UnityEngine.UI;
public class AddElement : MonoBehaviour
{
    [SerializeField]
    private LayoutElement layoutElementPrefab;

    public void Awake()
    {
        Button b = GetComponent<Button>();
        b.onClick.AddListener(() =>
        {
            // The canvas and PageSnap are looked up on every click, not once in Awake, so the
            // current hierarchy is used.
            Canvas parentCanvas = GetComponentInParent<Canvas>();
            PageSnap snap = parentCanvas.GetComponentInChildren<PageSnap>();
            snap.PushLayoutElement(Instantiate(layoutElementPrefab));
        });

    }
}
