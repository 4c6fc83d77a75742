/*
 * Starts an in-app purchase. index selects the product in MyTool.PayId; the payment SDK answers
 * through AdPayCallback.handleResult, which calls onSuccess with the product id for "1,<id>" and
 * onFail for anything else. Callers grant goods only in onSuccess.
 */
using System;

public class PaymentTool
{
    public static void PurchaseProduct(int index, string payload, Action<string> onSuccess, Action onFail)
    {
        AdPayCallback.Instance.SetCallback(onSuccess, onFail);
        SwiftSDK.Pay(MyTool.PayId[index]);
    }
}
