/*
 * Sets up Unity IAP with six consumable gem products and adds diamonds to the DiamondManager on
 * this GameObject when a purchase completes. Start builds the configuration and calls
 * UnityPurchasing.Initialize, which later calls OnInitialized to store the controller and
 * extensions. Purchases are refused until both are set. ProcessPurchase maps each product id to a
 * fixed diamond amount.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;
    IStoreController controller;
    IExtensionProvider extensions;
    DiamondManager DiamondMngr;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // DiamondManager must be on the same GameObject, and it is looked up before Initialize so
        // that ProcessPurchase can use it.
        DiamondMngr = this.gameObject.GetComponent<DiamondManager>();

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        builder.AddProduct(Gems.BLUE_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.RED_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.GREEN_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.PINK_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.YELLOW_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.PURPLE_GEM, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    private bool IsInitialized()
    {
        // Both are assigned together in OnInitialized, so a null here means initialization has not
        // finished or has failed.
        return controller != null && extensions != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        foreach (var p in controller.products.all)
        {
            Debug.Log(p.metadata.localizedTitle);
            Debug.Log(p.metadata.localizedDescription);
            Debug.Log(p.metadata.localizedPriceString);
        }
    }

    /// <summary>
    /// controller stays null until OnInitialized runs, so calling this earlier throws a
    /// NullReferenceException.
    /// </summary>
    public Product GetProductWithId(string id)
    {
        return controller.products.WithID(id);
    }

    public void OnPurchaseClicked(string productId)
    {
        Debug.Log(productId);
        if (!IsInitialized())
        {
            
            // Clicks made before the store is initialized are dropped, and only the product id
            // logged above records them.
            return;
        }

        controller.InitiatePurchase(productId);
    }
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("purchase failed: " + i.definition);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Ordinal comparison matches ids exactly and is case-sensitive; for example, a RED_GEM
        // purchase adds 300, so 50 diamonds become 350.
        if (String.Equals(e.purchasedProduct.definition.id, Gems.BLUE_GEM, StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 100;
        }
        else if (String.Equals(e.purchasedProduct.definition.id, Gems.RED_GEM, StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 300;
        }
        else if (String.Equals(e.purchasedProduct.definition.id, Gems.GREEN_GEM, StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 600;
        }
        else if (String.Equals(e.purchasedProduct.definition.id, Gems.PINK_GEM, StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 900;
        }
        else if (String.Equals(e.purchasedProduct.definition.id, Gems.YELLOW_GEM, StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 1200;
        }
        else if (String.Equals(e.purchasedProduct.definition.id, Gems.PURPLE_GEM, StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 2000;
        }
        // Returning Complete tells Unity IAP the consumable was delivered, even for an id that
        // matches no branch and adds nothing.
        return PurchaseProcessingResult.Complete;
    }
}
