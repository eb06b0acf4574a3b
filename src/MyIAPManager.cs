using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

/// <summary>
/// Registers the coin packs and ad removal with Unity IAP and keeps the store handles once ready.
/// </summary>
public class MyIAPManager : IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;

    public MyIAPManager()
    {
        //initializes our class with our Receiver class, meaning our Reciever points to this class
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //adding all our product IDs to our IAP platform
        //so our platform knows what our app has for sale
        builder.AddProduct("no_popup_ads", ProductType.NonConsumable, new IDs
        {
            {"no_popup_ads",GooglePlay.Name },
        });
        builder.AddProduct("100_coins", ProductType.Consumable, new IDs
        {
            {"100_coins",GooglePlay.Name },
        });
        // The store ID differs from the product ID; purchases report the product ID.
        builder.AddProduct("250_coins", ProductType.Consumable, new IDs
        {
            {"300_coins",GooglePlay.Name },
        });
        builder.AddProduct("500_coins", ProductType.Consumable, new IDs
        {
            {"500_coins",GooglePlay.Name },
        });
        builder.AddProduct("1000_coins", ProductType.Consumable, new IDs
        {
            {"1000_coins",GooglePlay.Name },
        });
        builder.AddProduct("2500_coins", ProductType.Consumable, new IDs
        {
            {"2500_coins",GooglePlay.Name },
        });
        //initialize IAP manager, will run 3 callbacks for initialization.
        //as avbove, 'this' refers/points to this class, we're referencing ourselves,
        //therefore we need to implemenet the proper methods required
        //as seen below in the callbacks
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        //stores out representation the store controller
        //controller will control all our purchases
        this.controller = controller;

        //represents the platform our app will be published in
        //(in our case GooglePay.Name) even though we set this above
        this.extensions = extensions;
    }

    /* Callback function for initializeFailed function of the IStoreListener
	 * This function currently does nothing, but it could use the InitializationFailureReason
	 * variable (error) to insert error-specific handling code here
	 */
    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    /* Callback function for ProcessPurchase of the IStoreListener
	 * Having this function return with .PurchaseCompleted calls 
	 * our next callback:  OnPurchaseFailed or
     * OnPurchaseSucceeded callback, 
	 * triggers the UI popup for the user
	 * 
	 * This function is also used to award items, but were not doing
	 * that in this app. It may be useful for you to study this 
	 * function - we can use it in future projects to add
	 * such items such as coins, keys, lives, etc.
	 */
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        //we return purchasecompleted, therefore for our app, will show the popup 'purchaseSucceeeded' for thr user
        return PurchaseProcessingResult.Complete;
    }

    /* Callback function of the IStoreListner
   * This function currently does nothing.
   */
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }
}
