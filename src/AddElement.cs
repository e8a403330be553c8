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
            // The canvas and ScrollSnap are looked up on every click, not once in Awake, so the
            // current hierarchy is used.
            Canvas parentCanvas = GetComponentInParent<Canvas>();
            ScrollSnap snap = parentCanvas.GetComponentInChildren<ScrollSnap>();
            snap.PushLayoutElement(Instantiate(layoutElementPrefab));
        });

    }
}
