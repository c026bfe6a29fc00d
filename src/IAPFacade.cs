using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store, with one non-consumable product: the full game. What the store answers is shown on
/// the store screen, and an owned full game turns premium mode on.
/// </summary>
public class IAPFacade : MonoBehaviour, IStoreListener
{
    public UserInterface main_interface;
    public ScreenIAP screen_iap;

    public string product_fullgame = "full_game";

    private IStoreController controller;
    private IExtensionProvider extensions;

    // True once the store has answered that it is ready.
    public bool IsInitialized ()
    {
        return controller != null && extensions != null;
    }

    public void Init ()
    {
        var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
        builder.AddProduct (product_fullgame, ProductType.NonConsumable);
        UnityPurchasing.Initialize (this, builder);
    }

    // Forgets the store and sets it up again, so that what is owned is read again.
    public void ReInitialize ()
    {
        controller = null;
        extensions = null;
        Init ();
    }

    public void PurchaseFullgame ()
    {
        screen_iap.Show ();

        if (!IsInitialized ())
        {
            screen_iap.ReturnFailure ();
            return;
        }

        controller.InitiatePurchase (product_fullgame);
    }

    public void RestorePurchases ()
    {
        if (!IsInitialized ())
        {
            screen_iap.ReturnFailure ();
            return;
        }

        // A restored full game comes through ProcessPurchase, which shows the success.
        extensions.GetExtension<IGooglePlayStoreExtensions> ().RestoreTransactions ((bool result) =>
        {
            if (!result || !SingletonGlobal.instance.data.premium)
                screen_iap.ReturnFailure ();
        });
    }

    public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;

        if (controller.products.WithID (product_fullgame).hasReceipt)
            SingletonGlobal.instance.SetPremiumMode ();
        else
            SingletonGlobal.instance.LockPremiumMode ();

        main_interface.CheckPremiumStatus ();
        screen_iap.Hide ();
    }

    public void OnInitializeFailed (InitializationFailureReason error)
    {
        screen_iap.ReturnFailure ();
    }

    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
    {
        if (e.purchasedProduct.definition.id == product_fullgame)
        {
            SingletonGlobal.instance.SetPremiumMode ();
            main_interface.CheckPremiumStatus ();
            screen_iap.ReturnSuccess ();
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed (Product product, PurchaseFailureReason reason)
    {
        screen_iap.ReturnFailure ();
    }
}
