/*
 * Runs a shop panel whose buy buttons are named after product identifiers. Start caches the
 * InAppManager, marks owned offers and hides this button once the full game is owned. openCloseBtn
 * swaps the shop with the game menu objects, and purchase clicks pass the button's name as the
 * product identifier.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonOffers : MonoBehaviour
{

    private InAppManager iap;
    public GameObject offers;
    public GameObject OfferPlace;
    public GameObject[] gameMenu;

    void Start()
    {
        iap = FindObjectOfType<InAppManager>();
        UpdateOfferChecks();
        if (MenuController.IsFullGame())
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each entry's buy button sits at GetChild(0).GetChild(0) with a "Purchased" child. When an
    /// item is owned, that marker shows, the sibling at GetChild(1) and the button's first child
    /// hide, and the button is disabled. Entries matching no listed product stay untouched.
    /// </summary>
    public void UpdateOfferChecks()
    {
        PlayerPrefs.Save();
        InAppManager iap = FindObjectOfType<InAppManager>();
        string[] prodNames = new string[]	{	InAppManager.IAP_PACK_CARGO,
            InAppManager.IAP_ALL_PRODUCTS, InAppManager.IAP_PACK_COMMERCIAL,
            InAppManager.IAP_PACK_MILITARY, InAppManager.IAP_PACK_SPECIAL,
            InAppManager.IAP_PACK_PRIVATE, InAppManager.IAP_PACK_CITIES,
            InAppManager.IAP_PREMIUM_SUBSCRIBE};
        for (int i = 0; i < prodNames.Length; i++)
        {
            for (int k = 0; k < OfferPlace.transform.childCount; k++)
            {
                Transform ButtonPurchase = OfferPlace.transform.GetChild(k).GetChild(0).GetChild(0);
                if (prodNames[i] == ButtonPurchase.name)
                {
                    ButtonPurchase.FindChild("Purchased").gameObject.SetActive(iap.CheckOwnsItem(prodNames[i]));
                    OfferPlace.transform.GetChild(k).GetChild(0).GetChild(1).gameObject.SetActive(!ButtonPurchase.FindChild("Purchased").gameObject.activeSelf);
                    ButtonPurchase.transform.GetChild(0).gameObject.SetActive(!ButtonPurchase.FindChild("Purchased").gameObject.activeSelf);
                    OfferPlace.transform.GetChild(k).GetChild(0).GetChild(0).GetComponent<Button>().interactable = !iap.CheckOwnsItem(prodNames[i]);
                }
            }
        }
    }

    public void openCloseBtn(bool opened)
    {
        // False opens the shop and hides the menu, true does the reverse, and prices refresh
        // either way.
        if (!opened)
        {
            offers.SetActive(true);
            foreach(var menuObject in gameMenu) menuObject.SetActive(false);
        }
        else if (opened)
        {
            offers.SetActive(false);
            foreach(var menuObject in gameMenu) menuObject.SetActive(true);
        }
        offers.GetComponent<OfferPricesController>().UpdateOffers();
    }

    public void purchases(Button btn)
    {
        // Uses the iap cached in Start.
        iap.StartPurchase(btn.name);
    }
    public void restore()
    {
        iap.RestoreAllPurchases();
    }
}
