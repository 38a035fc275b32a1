/*
 * Declares the enums and interfaces that this code shares for ads and in-app purchases: gender, ad
 * position, native ad type, purchase outcome, and the purchase result and processor contracts.
 * Nothing here has logic.
 */
using UnityEngine;
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }


    public enum NativeAdType
    {
        CustomTemplate
    }
    /// <summary>
    /// The outcome passed to ICustomInAppPurchase.RecordResolution.
    /// </summary>
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct,
    }

   
  

    public interface IInAppPurchaseResult
    {
        string ProductId
        {
            get;
        }

        void FinishPurchase();
    }

    public interface ICustomInAppPurchase
    {
        string ProductId
        {
            get;
        }
        void RecordResolution(PurchaseResolutionType resolution);
    }

    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// Implementers check a SKU with IsValidPurchase, receive finished purchases through
    /// ProcessCompletedInAppPurchase, and supply an Android public key.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get; }
       
    }
}
