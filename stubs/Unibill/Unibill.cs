// Stand-in for the Unibill billing plug-in: it answers unpaid. A purchase fails and a restore brings
// nothing back; only a test's own call to TestPurchase makes a purchase succeed.
using System;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
    public string Id { get; private set; }
    public PurchasableItem(string id) { Id = id; }
}

namespace Unibill
{
    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }
        public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
    }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }
        public string Reason { get; private set; }
        public PurchaseFailedEvent(PurchasableItem item, string reason) { PurchasedItem = item; Reason = reason; }
    }
}

public static class Unibiller
{
    public static event Action<UnibillState> onBillerReady;
    public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<bool> onTransactionsRestored;

    /// <summary>The biller is ready on the next frame, as the store answers after start-up.</summary>
    public static void Initialise()
    {
        new GameObject("Unibiller").AddComponent<Ready>();
    }

    class Ready : MonoBehaviour
    {
        void Start()
        {
            onBillerReady?.Invoke(UnibillState.SUCCESS);
            Destroy(gameObject);
        }
    }

    public static PurchasableItem GetPurchasableItemById(string id) { return new PurchasableItem(id); }

    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        Debug.Log("Billing: purchase of " + (item == null ? "nothing" : item.Id) + " not paid");
        onPurchaseFailed?.Invoke(new Unibill.PurchaseFailedEvent(item, "not paid"));
    }

    public static void restoreTransactions() { onTransactionsRestored?.Invoke(true); }

    /// <summary>For tests only: the store reports the item as paid.</summary>
    public static void TestPurchase(string id)
    {
        onPurchaseCompleteEvent?.Invoke(new Unibill.PurchaseEvent(new PurchasableItem(id)));
    }
}
