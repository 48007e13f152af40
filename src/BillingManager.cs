/// <summary>
/// The billing service's part: no store here, so the player has bought nothing.
/// </summary>
public class BillingManager
{
    public static BillingManager instance = new BillingManager();

    public int userPurchaseGroup;
}
