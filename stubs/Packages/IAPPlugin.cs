// Stand-in for the in-app purchase plug-in (billing service): every request answers unpaid.
using UnityEngine;

public static class IAPPlugin
{
    public static void BuyProduct(string productName) { EngineHost.Print("[billing] " + productName + ": not purchased"); }

    public static void RestorePurchases() { EngineHost.Print("[billing] restore: nothing purchased"); }
}
