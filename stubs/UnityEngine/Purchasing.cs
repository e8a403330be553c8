// Stand-in for Unity IAP (UnityEngine.Purchasing): the codeless IAP button and its store, which answers every purchase unpaid (only a test's own call makes it pay).
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    // A press on the button starts a purchase of productId; the store answers after answerSeconds (real time):
    // onPurchaseFailed when unpaid, onPurchaseComplete when paid. The scene wires both to its handlers.
    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent { }
        public class OnPurchaseFailedEvent : UnityEvent { }

        public const float answerSeconds = 2f;
        static bool storePays;

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        // The store answers unpaid until a test's own call says otherwise.
        public static void SetStorePays(bool pays)
        {
            storePays = pays;
        }

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(PurchaseProduct);
        }

        void PurchaseProduct()
        {
            Debug.Log("[store] purchase of " + productId + " started");
            StartCoroutine(Answer());
        }

        IEnumerator Answer()
        {
            yield return new WaitForSecondsRealtime(answerSeconds);
            Debug.Log("[store] purchase of " + productId + (storePays ? " paid" : " failed: unpaid"));
            if (storePays)
            {
                onPurchaseComplete.Invoke();
            }
            else
            {
                onPurchaseFailed.Invoke();
            }
        }
    }
}
