/*
 * Runs a chained server test. Start logs in with a fixed account, and a purchase request is sent
 * only after a successful login. play runs only after a successful purchase. Each step is started
 * from inside the previous step's callback, so the order holds however long each request takes to
 * report back.
 */
using UnityEngine;

public class MFServerTest : MonoBehaviour
{
    private AccountManager am;
    private WWWSender ws;
    private string id;
    private string pw;
    private string name;

    void Awake()
    {
        am = AccountManager.Instance;
        ws = WWWSender.Instance;    
    }

    private void Start()
    {
        id = "testuser1";
        pw = "<TEST_PASSWORD>";
        name = "Mr.Tester";
        login();
    }

    private void login()
    {
        Debug.LogFormat("[TEST] login");
        // The callback gets the login status. Any code other than success logs an error and stops
        // the chain before purchase.
        WWWSender.Instance.login(id, pw, delegate (WWWHelper.STATUS_CODE loginStatus)
        {
            if (loginStatus != WWWHelper.STATUS_CODE.success)
            {
                Debug.LogErrorFormat("로그인 실패!!");
                return;
            }

            purchase();
        }
        );
    }

    private void purchase()
    {
        Debug.LogFormat("[TEST] purchase");
        // The Payload field of this receipt JSON is a string that itself holds a further escaped
        // JSON string, which is why the backslashes stack in layers. The receipt is sent with the
        // gold_1 item ID.
        string purchaseInfo = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"GPA.0000-0000-0000-00000\",\"Payload\":\"{\\\"json\\\":\\\"{\\\\\\\"orderId\\\\\\\":\\\\\\\"GPA.0000-0000-0000-00000\\\\\\\",\\\\\\\"packageName\\\\\\\":\\\\\\\"com.calvetec.thenecromancer\\\\\\\",\\\\\\\"productId\\\\\\\":\\\\\\\"gold_1\\\\\\\",\\\\\\\"purchaseTime\\\\\\\":1503306276126,\\\\\\\"purchaseState\\\\\\\":0,\\\\\\\"purchaseToken\\\\\\\":\\\\\\\"<PURCHASE_TOKEN>\\\\\\\"}\\\",\\\"signature\\\":\\\"<PURCHASE_SIGNATURE>\\\"}\"}";
		WWWSender.Instance.purchase(ITEM_ID_GROUP.gold_1, purchaseInfo, delegate(WWWHelper.STATUS_CODE statusCode)
		{
            if ( statusCode != WWWHelper.STATUS_CODE.success)
            {
                Debug.LogErrorFormat("구매 실패!!");
				return;
            } 
			play();
		});

	}

	private void play()
	{
		enforce();
		enforce();
	}

	private void enforce()
	{
		pvp();
	}

	private void pvp()
	{

	}

}
