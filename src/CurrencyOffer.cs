using UnityEngine;

/// <summary>
/// The price of unlocking the item this sits on.
/// </summary>
public class CurrencyOffer : MonoBehaviour
{
    public CurrencyCost Cost = new CurrencyCost();
}
