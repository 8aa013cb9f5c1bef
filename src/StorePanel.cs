/*
 * Store panel. On Start it loads store items and per-language currencies through the JSON parser.
 * It then adds one gold row per ITEM_ID_GROUP name containing "gold_", priced in the user's
 * currency, and attaches click handlers to every child of contentTr. The handler depends on the
 * child's name: "AD" plays an ad and grants a reward, and any other name is treated as an item id
 * for an in-app purchase whose receipt goes to the server. The calls in Start must keep their
 * order, because BindEvent reads the names that the gold rows receive in Init.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StorePanel : MonoBehaviour
{
    [SerializeField]
    private Transform contentTr;
    [SerializeField]
    private GameObject goldRowPrefab;

    /// <summary>
    /// Both lists are filled once in Start and then only read by the lookup helpers.
    /// </summary>
    private List<StoreItem> storeItems;
    private List<StoreCurrencyItem> storeCurrencyItem;

    private MenuGameManager mgm;
    private WWWSender ws;

    void Start()
    {
        mgm = MenuGameManager.Instance;
        LoadShopItems();
        PrintGoldRows();
        BindEvent();
    }

    void LoadShopItems()
    {
        MFJsonParser jsonParser = new MFJsonParser();
        storeItems = jsonParser.parseStoreItems();
        storeCurrencyItem = jsonParser.parseStoreCurrencyItems();
    }

    StoreItem GetShopItem(ITEM_ID_GROUP item_id)
    {
        // When no entry matches, a default StoreItem is returned instead of null, so callers
        // always get an object.
        StoreItem result = new StoreItem();
        foreach(StoreItem tempItem in storeItems)
        {
            if(tempItem.item_id == item_id)
            {
                result = tempItem;
                break;
            }
        }

        return result;

    }

    string GetShopCurrency()
    {
        // Falls back to "USD" when no entry matches the user's lang; the first match wins.
        string currency = "USD";
        foreach (StoreCurrencyItem tempItem in storeCurrencyItem)
        {
            if (tempItem.lang.Equals(AccountManager.Instance.userInfo.lang))
            {
                currency = tempItem.currency;
                break;
            }
        }

        return currency;

    }

    void PrintGoldRows()
    {
        // Selection is by substring, so any enum name containing "gold_" anywhere gets a row, and
        // rows follow enum declaration order.
        foreach(string str in Enum.GetNames(typeof(ITEM_ID_GROUP)))
        {
            //swicth key  contain유무 
            if(str.IndexOf("gold_") < 0)
            {
                continue;
            }

            GameObject goldRowObj =  NGUITools.AddChild(contentTr.gameObject, goldRowPrefab);
            ITEM_ID_GROUP currEnum = (ITEM_ID_GROUP)Enum.Parse(typeof(ITEM_ID_GROUP), str);
            StoreItem shopItem = GetShopItem(currEnum);
            // The currency is looked up again for every row, though the result does not depend on
            // the item.
            string shopCurrency = GetShopCurrency();

            string priceWithCurrency = null;
            // The price is read by reflection, using the currency code as a field name, and cast
            // to float. StoreItem is therefore expected to hold a float field named exactly like
            // each currency code.
            float price = (float)shopItem.GetType().GetField(shopCurrency).GetValue(shopItem);
            // Example: 1.99 has a fraction and shows as "USD   1.99", while 5.0 shows as "USD
            // 5".
            if(price != Math.Floor(price))
            {
                priceWithCurrency = string.Format("{0}   {1}", shopCurrency, price.ToString("n2"));
            }
            else
            {
                priceWithCurrency = string.Format("{0}   {1}", shopCurrency, price.ToString("n0"));
            }

            goldRowObj.GetComponent<StoreGoldRow>().Init(currEnum, shopItem.name, priceWithCurrency);
        }

        contentTr.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Takes no arguments so it can be called directly after a finished Unity ad or by name through
    /// Invoke. It asks the server to record the ad and reports the returned gold delta. The status
    /// code is not checked: the panel closes and the message shows either way.
    /// </summary>
    void adReward()
    {
        SystemMessageManager sm = SystemMessageManager.Instance;
        WWWSender webCon = WWWSender.Instance;

        sm.showLoadingPanel();
        webCon.saveAD((code, gold_delta) =>
        {
            sm.hideLoadingPanel();
            closeWindow();
            string msg = string.Format("Got {0} gold", gold_delta.ToString("n0"));
            sm.show(msg, () =>
            {
                mgm.playPurchaseSound();
                mgm.refreshWealthUI();
            });
        }
        );
    }

    void BindEvent()
    {
        // Both managers are found by scene search; when one is missing, the buttons that need it
        // get no handler.
        ADManager adManager = FindObjectOfType<ADManager>();
        IAPManager iapManager = FindObjectOfType<IAPManager>();
        SystemMessageManager sm = SystemMessageManager.Instance;
        WWWSender ws = WWWSender.Instance;

        foreach (Transform child in contentTr)
        {
            string name = child.name;
            UIButton btn = child.GetComponent<UIButton>();
            if (name.Equals("AD"))
            {
                if (adManager == null)
                {
                    continue;
                }
                btn.onClick.Add(new EventDelegate(delegate()
                {
                    mgm.playNormalBtn();

                    // The int overload of Range excludes its maximum and returns 1 to 99. The
                    // values 1 to 9, about 9%, take the Google ad path; the rest use the Unity ad.
                    int randRate = UnityEngine.Random.Range(1, 100);
                    if (randRate < 10) {
                        adManager.showGoogleAd();
                        // On the Google path the reward follows a fixed 3-second delay, with no
                        // result from the ad itself.
                        Invoke("adReward", 3f);
                    }
                    else
                    {
                        adManager.showUnityAd((adResult) =>
                        {
                            switch (adResult)
                            {
                                // Only a finished Unity ad grants the reward; failed and skipped
                                // ones do nothing.
                                case UnityEngine.Advertisements.ShowResult.Finished:
                                    adReward();
                                    break;
                                case UnityEngine.Advertisements.ShowResult.Failed:
                                    break;
                                case UnityEngine.Advertisements.ShowResult.Skipped:
                                    break;
                                default:
                                    break;
                            }
                        });
                    }
                }));
            }
            else
            {
                if (iapManager == null)
                {
                    continue;
                }

                // The try covers only registering the handler, and a failure there hides the row.
                // The Enum.Parse inside the delegate runs at click time, outside this try.
                try
                {
                    btn.onClick.Add(new EventDelegate(delegate ()
                    {
                        mgm.playNormalBtn();

                        sm.showLoadingPanel();
                        // The child's name has to parse as an ITEM_ID_GROUP; gold rows meet this
                        // because StoreGoldRow.Init renamed them.
                        ITEM_ID_GROUP item_id = (ITEM_ID_GROUP)Enum.Parse(typeof(ITEM_ID_GROUP), name);
                        iapManager.BuyConsumable(item_id, (product_item_id, isSuccess, product) => {
                            sm.hideLoadingPanel();
                            // An unsuccessful store purchase only hides the loading panel; the
                            // server is contacted only after success.
                            if (isSuccess)
                            {
                                mgm.playPurchaseSound();
                                // send purchaze info to server
                                ws.purchase(item_id, product.receipt, (code) =>
                                {
                                    // When the server confirms, the panel closes. Any other code
                                    // plays the negative sound, shows a failure message and keeps
                                    // the panel open.
                                    if (code == WWWHelper.STATUS_CODE.success)
                                    {
                                        mgm.refreshWealthUI();
                                        closeWindow();
                                        Debug.LogFormat("[SHOPPANEL] PURCASED SUCCESS!");
                                    }
                                    else
                                    {
                                        mgm.playNegativeBtn();
                                        sm.show("PURCASED FAILED!", () => {
                                            mgm.playNormalBtn();
                                        });
                                    }
                                });
                            }
                        });
                    }));
                }
                catch (Exception)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    // click listener
    public void clickClose()
    {
        mgm.playNormalBtn();
        closeWindow();
    }

    // private 
    private void closeWindow()
    {
        gameObject.SetActive(false);
    }
}
