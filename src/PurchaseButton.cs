/*
 * Starts a shop purchase on press. A moreAI purchase always goes through, while other types need
 * the AI-level popup, the tutorial and the challenge menu to be closed, because && binds tighter
 * than ||.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour
{
    public ShopManager.PurchaseType type;

    void OnMouseDown()
    {
        if (type == ShopManager.PurchaseType.moreAI || !PopupController.instance.aiLevelGO.activeSelf && !PopupController.instance.tutorialGO.activeSelf && !MainMenu.instance.challengeMenu.activeSelf)
            ShopManager.Instance.Buy(type);
    }
}
