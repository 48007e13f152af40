/*
 * Payment glue: item prices and the pay dialog both go through PaymentService, and the dialog's
 * outcome reaches the caller as a PaymentsDialogStatus.
 */
using System;
using UnityEngine;
using Payments;

public class PaymentsItemInfo
{
    public string itemId;
    public int price;
}

public enum PaymentsDialogStatus
{
    Success,
    Failed,
    Canceled
}

public class SocialNetworkAPI
{
}

public class OdnoklassnikiAPI : SocialNetworkAPI
{
}

/// <summary>
/// The social network's payments, over the payment service.
/// </summary>
public class SocialNetwork
{
    public static SocialNetwork Instance = new SocialNetwork();

    public static object GetAPI()
    {
        // Each call returns a new plain SocialNetworkAPI, typed as object.
        return new SocialNetworkAPI();
    }

    public static PaymentsItemInfo GetPaymentsItemInfo(string itemId)
    {
        return new PaymentsItemInfo { itemId = itemId, price = PaymentService.PriceOf(itemId) };
    }

    public void ShowPaymentsDialog(GoodsDBItemInfo item, Action<PaymentsDialogStatus> callback)
    {
        if (item == null)
        {
            Debug.LogError("No goods to pay for");
            // A null item still gets its callback, with Failed, so the caller hears back.
            callback(PaymentsDialogStatus.Failed);
            return;
        }
        // A false from the service maps to Canceled; Failed comes only from the null check above.
        PaymentService.Pay(item.itemId, paid => callback(paid ? PaymentsDialogStatus.Success : PaymentsDialogStatus.Canceled));
    }
}
