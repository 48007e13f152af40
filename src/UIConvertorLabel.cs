/*
 * Label and action for one convert or buy option. Start writes _convertFrom1 to the first label.
 * The second label gets either the price of the ConvertFuncPhp payment item, when GoldConvertor is
 * set, or _convertTo1. BuyGolds branches on _convertFunc: Gold ids open the payment dialog,
 * "toMoney" requests a conversion, and any other value, such as the default, does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIConvertorLabel : MonoBehaviour 
{
    public Text _converFromLabel;
    public Text _converToLabel;
	
    public int 		_convertFrom1   = 1;
    public int 		_convertTo1     = 1;
    public string 	_convertFunc    = "toGold";
    public bool 	GoldConvertor;
    public string 	ConvertFuncPhp  = "goldcoint10";

    public float _timeOut = 20;

    void Start ()
    {
        Debug.Log(ConvertFuncPhp);
        PaymentsItemInfo info = SocialNetwork.GetPaymentsItemInfo(ConvertFuncPhp);
        Debug.Log("WORX");
        _converFromLabel.text = _convertFrom1.ToString();
        _converToLabel.text = GoldConvertor? info.price.ToString() : _convertTo1.ToString();
    }

    void Update () 
    {
    }

    /// <summary>
    /// For APIs other than OdnoklassnikiAPI, the request operator started here is ended in the
    /// dialog callback, whatever the status. A profile reload happens only on Success.
    /// Kostyl.CancelFullScreenForPopup runs before the dialog opens.
    /// </summary>
    public void ShowPayment(string itemId) // покзать платежный диалог
    {
        if (!(SocialNetwork.GetAPI() is OdnoklassnikiAPI))
        {
            BB_RequestOperator.instance.StartOperator();
        }
        Kostyl.CancelFullScreenForPopup();
        
        SocialNetwork.Instance.ShowPaymentsDialog(GoodsDB.Instance.GetByItemId(itemId), delegate (PaymentsDialogStatus t)
        {
            if (t == PaymentsDialogStatus.Success)
                PhpVersionTest.I.GetProfile();
            if (!(SocialNetwork.GetAPI() is OdnoklassnikiAPI))
            {
                BB_RequestOperator.instance.EndOperator();
            }

        });
    }

    public void BuyGolds()
    {
        Debug.Log("BuyGolds: " + _convertFunc);

        switch (_convertFunc)
        {
            case ("Gold1"): ShowPayment("Gold1"); break;
            case ("Gold7"): ShowPayment("Gold7"); break;
            case ("Gold15"): ShowPayment("Gold15"); break;
            case ("Gold100"): ShowPayment("Gold100"); break;
            case ("Gold250"): ShowPayment("Gold250"); break;
            case ("toMoney"):
                // The balance of currency 1 is checked against the cost. ConvertMoney receives the
                // gain and the negated cost; from 10 to 1 passes (1, -10).
                if (BB_PlayerInfo.instance.GetMoney(1) >= _convertFrom1)
                {
                    BB_RequestOperator.instance.StartOperator();
                    PhpVersionTest.I.ConvertMoney(_convertTo1, -_convertFrom1);
                }
                break;
        }
    }
}
