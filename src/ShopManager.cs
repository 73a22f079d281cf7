/*
 * Handles in-app purchases through Unibiller. Init starts the biller, subscribes four handlers and
 * looks up the "NoAds" and "MoreAI" items. When the biller is ready, it asks for a transaction
 * restore. A completed purchase is mapped by item id to PurchaseType and rewarded. No-ads disables
 * ads and hides the menu button. More-AI hides objects in PopupController. Either one leaves a
 * flag for the menu or popup to read when it is absent.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
	private static bool applicationIsQuitting = false;
	private static object _lock = new object();

	public static ShopManager Instance
	{
		get
		{
			if (applicationIsQuitting)
			{
				return null;
			}
			
			lock (_lock)
			{
				if (_instance == null)
				{
					_instance = (ShopManager)FindObjectOfType(typeof(ShopManager));
				}

				if (FindObjectsOfType(typeof(ShopManager)).Length > 1)
				{
					return _instance;
				}

				if (_instance == null)
				{
					GameObject singleton = new GameObject();
					_instance = singleton.AddComponent<ShopManager>();
					singleton.name = "(singleton) " + typeof(ShopManager);
	
					DontDestroyOnLoad(singleton);
				}
	
				return _instance;
			}
		}
	}

	private static ShopManager _instance;

	/// <summary>
	/// The handlers are unsubscribed so the static Unibiller events stop calling into a destroyed
	/// component.
	/// </summary>
	private void OnDestroy()
	{
		applicationIsQuitting = true;
		Unibiller.onBillerReady -= OnBillerReady;
		Unibiller.onPurchaseCompleteEvent -= HandleonPurchaseComplete;
		Unibiller.onPurchaseFailed -= HandleonPurchaseFailed;
		Unibiller.onTransactionsRestored -= HandleonTransactionsRestored;
	}

	public void Init()
	{
		Unibiller.Initialise();
		Unibiller.onBillerReady += OnBillerReady;
		Unibiller.onPurchaseCompleteEvent += HandleonPurchaseComplete;
		Unibiller.onPurchaseFailed += HandleonPurchaseFailed;
		Unibiller.onTransactionsRestored += HandleonTransactionsRestored;

		noAdsItem = Unibiller.GetPurchasableItemById("NoAds");
		moreAIItem = Unibiller.GetPurchasableItemById("MoreAI");
	}

	private static void OnBillerReady(UnibillState result)
	{
		initialized = true;

		// This runs on every ready event, so earlier purchases are requested again each time the
		// biller starts.
		Unibiller.restoreTransactions();
	}

	static bool initialized = false;

	private static void HandleonTransactionsRestored(bool success)
	{
	}

	private static void HandleonPurchaseFailed(Unibill.PurchaseFailedEvent obj)
	{
	}

	private void HandleonPurchaseComplete(Unibill.PurchaseEvent item)
	{
		var purchased = ParseItemToType(item.PurchasedItem);
		Rewarditems(purchased);
	}

	public enum PurchaseType { none, noAds, moreAI }

	private PurchaseType ParseItemToType(PurchasableItem item)
	{
		// The match ignores case, so id "NoAds" gives noAds and "MoreAI" gives moreAI. An id
		// naming no member makes Enum.Parse throw.
		return (PurchaseType)System.Enum.Parse(typeof(PurchaseType), item.Id, true);
	}

	private static PurchasableItem noAdsItem = null;
    private static PurchasableItem moreAIItem = null;

    public void Buy(PurchaseType myItem)
	{
        // none does nothing, and a value outside the enum throws.
        switch (myItem)
        {
            case PurchaseType.none:
                break;
            case PurchaseType.noAds:
                Unibiller.initiatePurchase(noAdsItem, string.Empty);
                break;
            case PurchaseType.moreAI:
                Unibiller.initiatePurchase(moreAIItem, string.Empty);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
	}

	public void Rewarditems(PurchaseType myItem)
	{
        switch (myItem)
        {
            case PurchaseType.none:
                break;
            case PurchaseType.noAds:
                // DisableAds saves the choice. The menu button is hidden now if the menu exists,
                // otherwise MainMenu.noAdsOnInit tells it to hide later.
                MIVEFEN.Ads.AdManagerBase<AdManager>.Instance.DisableAds();
                if (MainMenu.instance != null)
                    MainMenu.instance.noAdsButton.SetActive(false);
                else
                    MainMenu.noAdsOnInit = true;
                break;
            case PurchaseType.moreAI:
                if (PopupController.instance != null)
                    PopupController.HideMoreAIObjects();
                else
                    PopupController.hideMoreAIOnInit = true;
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
