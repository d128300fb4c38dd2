/*
 * Credits in-game purchases by passing product IDs through persisted preference keys and adding
 * each item's price to a shared cash total. Start sets up billing with the store, consumes and
 * queries the five SKUs, and restores the ad flags that earlier sessions saved. Each frame, Update
 * looks for a pending "ProductID" key, matches it to an item, and credits that item once; when no
 * key is pending, it moves one of nine numbered slot keys into "ProductID" to be handled on a
 * later frame. A separate pass reads a per-SKU owned state, set through the public setters, and
 * either grants or takes back each item. The static fields share the resulting cash and ad flags
 * with other scripts.
 */
using UnityEngine;
using Prime31;
using System.Linq;
using System;

public class StoreManagerScript : MonoBehaviour
{
    public static int isModeUpdateValue;
    /// <summary>
    /// Set to true every time a purchase is credited or confirmed owned.
    /// </summary>
    public static bool isOnceUpdateValue = false;
    /// <summary>
    /// Holds the product ID being handled. Neither "NA" nor the later "N.A." matches any entry in
    /// Items, so these values mean nothing is pending.
    /// </summary>
    private string PurchaseId = "NA";
    /// <summary>
    /// Parallel to ItemsPrice: Items[i] is credited ItemsPrice[i] cash. The last entry grants 100
    /// cash and also turns on ad removal.
    /// </summary>
    private string[] Items;
    private int[] ItemsPrice;
    /// <summary>
    /// Mirrors the "ActualCash" preference only after a credit, because Start does not load it.
    /// Each credit adds the item price to this static value and writes the sum back. For example,
    /// 200 plus item 1 gives 2700.
    /// </summary>
    public static int ActualCash;
    public static bool isRemoveAds;
    public static bool isInterestialAds;
    void Start()
    {
        // These checks test only whether the key exists. A saved value of 0 would still switch the
        // flag on.
        if (PlayerPrefs.HasKey("isInterestialAds"))
        {
            isInterestialAds = true;
        }
        if (PlayerPrefs.HasKey("isRemoveAds"))
        {
            isRemoveAds = true;
            // Calls hideAds(true) through JNI on the object stored in the activity class's static
            // "ctx" field, so ads stay hidden on every launch after ad removal was bought.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
            using (AndroidJavaObject appctx = jc.GetStatic<AndroidJavaObject>("ctx"))
                appctx.Call("hideAds", true);
        }

        // Keeps this object alive across scene loads, so Update can keep polling for purchases.
        DontDestroyOnLoad(gameObject);
        Items = new string[] { "crazygames.fbi.750diamonds", "crazygames.fbi.2500diamonds", "crazygames.fbi.7000diamonds",
         "crazygames.fbi.10500diamonds", "crazygames.fbi.removeads" };
        ItemsPrice = new int[] { 750, 2500, 7000,
         10500, 100 };

        string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        GoogleIAB.init(key);

        string[] skus = new string[] { "crazygames.fbi.750diamonds", "crazygames.fbi.2500diamonds", "crazygames.fbi.7000diamonds",
         "crazygames.fbi.10500diamonds", "crazygames.fbi.removeads" };
        // Consumes the SKUs before querying inventory, so the query sees them as consumed.
        GoogleIAB.consumeProducts(skus);
        GoogleIAB.queryInventory(skus);
    }

    void Update()
    {
        // CheckResponse returns true whenever a "ProductID" key is present, even one that matches
        // no item. While such a key is present, the slot keys are never promoted.
        if (CheckResponse() == false)
        {
            CheckResponse();
            if (CheckPurchasedID(PurchaseId) == false)
            {
                CheckPurchasedID(PurchaseId);
            }
        }

    }
    /// <summary>
    /// Handles the pending "ProductID" key. It deletes the key only when the ID matches an item,
    /// and resets PurchaseId so later slot checks compare against a neutral value.
    /// </summary>
    private bool CheckResponse()
    {
        if (PlayerPrefs.HasKey("ProductID"))
        {
            PurchaseId = PlayerPrefs.GetString("ProductID");
            if (SetPurchaseID())
            {
                PlayerPrefs.DeleteKey("ProductID");
                CheckPurchasedID(PurchaseId);
                PurchaseId = "N.A.";
            }
            return true;
        }
        return false;
    }
    private bool SetPurchaseID()
    {
        // Contains already covers Equals, so any ID that contains an SKU matches. The first match,
        // tested in index order 0 to 4, wins.
        if (PurchaseId.Contains(Items[0]) || PurchaseId.Equals(Items[0]))
        {

            // Each marker key ("1K", "2K", "5K", "10K", "50K") records that its item was credited,
            // so delivering the same ID again adds no cash but still returns true.
            if (!PlayerPrefs.HasKey("1K"))
            {
                PlayerPrefs.SetInt("1K", ItemsPrice[0]);
                PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("1K"));
                ActualCash = PlayerPrefs.GetInt("ActualCash");
            }
            // Item 0 credits cash but, unlike items 1 to 4, does not set the interstitial flag
            // here.
            isOnceUpdateValue = true;
            return true;
        }
        else if (PurchaseId.Contains(Items[1]) || PurchaseId.Equals(Items[1]))
        {

            if (!PlayerPrefs.HasKey("2K"))
            {
                PlayerPrefs.SetInt("2K", ItemsPrice[1]);
                PlayerPrefs.SetInt("isInterestialAds", 1);
                isInterestialAds = true;
                PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("2K"));
                ActualCash = PlayerPrefs.GetInt("ActualCash");
            }
            isOnceUpdateValue = true;
            return true;

        }
        else if (PurchaseId.Contains(Items[2]) || PurchaseId.Equals(Items[2]))
        {

            if (!PlayerPrefs.HasKey("5K"))
            {
                PlayerPrefs.SetInt("5K", ItemsPrice[2]);
                PlayerPrefs.SetInt("isInterestialAds", 1);
                isInterestialAds = true;
                PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("5K"));
                ActualCash = PlayerPrefs.GetInt("ActualCash");
            }
            isOnceUpdateValue = true;
            return true;

        }
        else if (PurchaseId.Contains(Items[3]) || PurchaseId.Equals(Items[3]))
        {
            if (!PlayerPrefs.HasKey("10K"))
            {
                PlayerPrefs.SetInt("10K", ItemsPrice[3]);
                PlayerPrefs.SetInt("isInterestialAds", 1);
                isInterestialAds = true;
                PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("10K"));
                ActualCash = PlayerPrefs.GetInt("ActualCash");
            }
            isOnceUpdateValue = true;
            return true;


        }
        else if (PurchaseId.Contains(Items[4]) || PurchaseId.Equals(Items[4]))
        {
            if (!PlayerPrefs.HasKey("50K"))
            {
                // Unlike items 0 to 3, this item also saves and sets the remove-ads flag and hides
                // ads at once through the activity object.
                PlayerPrefs.SetInt("50K", ItemsPrice[4]);
                PlayerPrefs.SetInt("isInterestialAds", 1);
                PlayerPrefs.SetInt("isRemoveAds", 1);
                PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("50K"));
                ActualCash = PlayerPrefs.GetInt("ActualCash");
                isInterestialAds = true;
                isRemoveAds = true;
                using (AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
                using (AndroidJavaObject appctx = jc.GetStatic<AndroidJavaObject>("ctx"))
                    appctx.Call("hideAds", true);
            }
            isOnceUpdateValue = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Checks the numbered slot keys in the fixed order _11 to _99 and handles only the first one
    /// present on each call. The condition passes whenever the slot value is not exactly equal to
    /// PID. In that case the value is copied into "ProductID" for CheckResponse on a later frame,
    /// the slot is deleted, and the method returns true. A slot holding the same ID as PID is
    /// simply deleted, and the method returns false.
    /// </summary>
    private bool CheckPurchasedID(string PID)
    {
        // Example: PID is "NA" and ProductID_22 holds an SKU. Slot 11 is absent, so slot 22 is
        // copied into "ProductID" and removed.
        if (PlayerPrefs.HasKey("ProductID_11"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_11")) || !PID.Equals(PlayerPrefs.GetString("ProductID_11")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_11"));
                PlayerPrefs.DeleteKey("ProductID_11");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_11");
        }

        else if (PlayerPrefs.HasKey("ProductID_22"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_22")) || !PID.Equals(PlayerPrefs.GetString("ProductID_22")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_22"));
                PlayerPrefs.DeleteKey("ProductID_22");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_22");
        }
        else if (PlayerPrefs.HasKey("ProductID_33"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_33")) || !PID.Equals(PlayerPrefs.GetString("ProductID_33")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_33"));
                PlayerPrefs.DeleteKey("ProductID_33");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_33");
        }
        else if (PlayerPrefs.HasKey("ProductID_44"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_44")) || !PID.Equals(PlayerPrefs.GetString("ProductID_44")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_44"));
                PlayerPrefs.DeleteKey("ProductID_44");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_44");
        }
        else if (PlayerPrefs.HasKey("ProductID_55"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_55")) || !PID.Equals(PlayerPrefs.GetString("ProductID_55")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_55"));
                PlayerPrefs.DeleteKey("ProductID_55");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_55");
        }
        else if (PlayerPrefs.HasKey("ProductID_66"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_66")) || !PID.Equals(PlayerPrefs.GetString("ProductID_66")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_66"));
                PlayerPrefs.DeleteKey("ProductID_66");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_66");
        }
        else if (PlayerPrefs.HasKey("ProductID_77"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_77")) || !PID.Equals(PlayerPrefs.GetString("ProductID_77")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_77"));
                PlayerPrefs.DeleteKey("ProductID_77");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_77");
        }
        else if (PlayerPrefs.HasKey("ProductID_88"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_88")) || !PID.Equals(PlayerPrefs.GetString("ProductID_88")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_88"));
                PlayerPrefs.DeleteKey("ProductID_88");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_88");
        }
        else if (PlayerPrefs.HasKey("ProductID_99"))
        {
            if (!PID.Contains(PlayerPrefs.GetString("ProductID_99")) || !PID.Equals(PlayerPrefs.GetString("ProductID_99")))
            {
                PlayerPrefs.SetString("ProductID", PlayerPrefs.GetString("ProductID_99"));
                PlayerPrefs.DeleteKey("ProductID_99");
                return true;
            }
            PlayerPrefs.DeleteKey("ProductID_99");
        }
        // Also reached after a slot was discarded as equal to PID, so false does not always mean
        // every slot was empty.
        return false;
    }
    /// <summary>
    /// Set only through PurchaseCount and 0 by default. When it is 0, taking back any item also
    /// clears the interstitial flag.
    /// </summary>
    int val_pc;
    /// <summary>
    /// Reconciles the owned state stored under each SKU's own preference key, handling item 4 first
    /// and then items 0 to 3. A state of 1 or 2 means owned, and the item is credited if its marker
    /// is missing. Any other state with the marker present takes the item back: the marker is
    /// deleted and the item's price is subtracted from the "coin" preference, not from ActualCash.
    /// Each state is then reset to 0, so a later pass with no new state changes nothing.
    /// </summary>
    void GetPurchasedProductIDPurchasedState()
    {
        if (PlayerPrefs.HasKey(Items[4].ToString()))
        {
            // Both values come from SetPurchasedProductIDPurchasedState: 1 when the key already
            // existed and 2 when it was new.
            if (PlayerPrefs.GetInt(Items[4].ToString()) == 1 || PlayerPrefs.GetInt(Items[4].ToString()) == 2)
            {
                if (!PlayerPrefs.HasKey("50K"))
                {
                    PlayerPrefs.SetInt("50K", ItemsPrice[4]);
                    PlayerPrefs.SetInt("isInterestialAds", 1);
                    PlayerPrefs.SetInt("isRemoveAds", 1);
                    PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("50K"));
                    ActualCash = PlayerPrefs.GetInt("ActualCash");
                    isInterestialAds = true;
                    isRemoveAds = true;
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.games.apps.main.MainPanelActivity"))
                    using (AndroidJavaObject appctx = jc.GetStatic<AndroidJavaObject>("ctx"))
                        appctx.Call("hideAds", true);
                }


                isOnceUpdateValue = true;
            }
            else if (PlayerPrefs.HasKey("50K"))
            {
                PlayerPrefs.DeleteKey("50K");
                int totalcoins = PlayerPrefs.GetInt("coin");
                // 100 matches ItemsPrice[4], the amount this item added when it was credited.
                totalcoins = totalcoins - 100;
                PlayerPrefs.SetInt("coin", totalcoins);
                // Taking back ad removal clears only the flag and the saved key. It does not call
                // the activity's hideAds again.
                isRemoveAds = false;
                PlayerPrefs.DeleteKey("isRemoveAds");
                if (val_pc == 0)
                {
                    PlayerPrefs.DeleteKey("isInterestialAds");
                    isInterestialAds = false;
                }
            }

            // Resetting to 0 means a later pass treats the item as not owned and takes it back if
            // its marker is still present, unless the state is set to 1 or 2 again first.
            PlayerPrefs.SetInt(Items[4].ToString(), 0);
        }
        if (PlayerPrefs.HasKey(Items[0].ToString()))
        {
            if (PlayerPrefs.GetInt(Items[0].ToString()) == 1 || PlayerPrefs.GetInt(Items[0].ToString()) == 2)
            {
                if (!PlayerPrefs.HasKey("1K"))
                {
                    PlayerPrefs.SetInt("1K", ItemsPrice[0]);
                    PlayerPrefs.SetInt("isInterestialAds", 1);
                    isInterestialAds = true;
                    PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("1K"));
                    ActualCash = PlayerPrefs.GetInt("ActualCash");
                }


                isOnceUpdateValue = true;
            }
            else if (PlayerPrefs.HasKey("1K"))
            {
                PlayerPrefs.DeleteKey("1K");
                int totalcoins = PlayerPrefs.GetInt("coin");
                // Uses the same amount as ItemsPrice[0]. The same pattern holds below with 2500,
                // 7000 and 10500.
                totalcoins = totalcoins - 750;
                PlayerPrefs.SetInt("coin", totalcoins);
                if (val_pc == 0)
                {
                    PlayerPrefs.DeleteKey("isInterestialAds");
                    isInterestialAds = false;
                }
            }

            PlayerPrefs.SetInt(Items[0].ToString(), 0);
        }

        if (PlayerPrefs.HasKey(Items[1].ToString()))
        {
            if (PlayerPrefs.GetInt(Items[1].ToString()) == 1 || PlayerPrefs.GetInt(Items[1].ToString()) == 2)
            {
                if (!PlayerPrefs.HasKey("2K"))
                {
                    PlayerPrefs.SetInt("2K", ItemsPrice[1]);
                    PlayerPrefs.SetInt("isInterestialAds", 1);
                    isInterestialAds = true;
                    PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("2K"));
                    ActualCash = PlayerPrefs.GetInt("ActualCash");
                }


                isOnceUpdateValue = true;
            }
            else if (PlayerPrefs.HasKey("2K"))
            {
                PlayerPrefs.DeleteKey("2K");
                int totalcoins = PlayerPrefs.GetInt("coin");
                totalcoins = totalcoins - 2500;
                PlayerPrefs.SetInt("coin", totalcoins);
                if (val_pc == 0)
                {
                    PlayerPrefs.DeleteKey("isInterestialAds");
                    isInterestialAds = false;
                }
            }

            PlayerPrefs.SetInt(Items[1].ToString(), 0);
        }
        if (PlayerPrefs.HasKey(Items[2].ToString()))
        {
            if (PlayerPrefs.GetInt(Items[2].ToString()) == 1 || PlayerPrefs.GetInt(Items[2].ToString()) == 2)
            {
                if (!PlayerPrefs.HasKey("5K"))
                {
                    PlayerPrefs.SetInt("5K", ItemsPrice[2]);
                    PlayerPrefs.SetInt("isInterestialAds", 1);
                    isInterestialAds = true;
                    PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("5K"));
                    ActualCash = PlayerPrefs.GetInt("ActualCash");
                }


                isOnceUpdateValue = true;
            }
            else if (PlayerPrefs.HasKey("5K"))
            {
                PlayerPrefs.DeleteKey("5K");
                int totalcoins = PlayerPrefs.GetInt("coin");
                totalcoins = totalcoins - 7000;
                PlayerPrefs.SetInt("coin", totalcoins);
                if (val_pc == 0)
                {
                    PlayerPrefs.DeleteKey("isInterestialAds");
                    isInterestialAds = false;
                }
            }
            PlayerPrefs.SetInt(Items[2].ToString(), 0);
        }
        if (PlayerPrefs.HasKey(Items[3].ToString()))
        {
            if (PlayerPrefs.GetInt(Items[3].ToString()) == 1 || PlayerPrefs.GetInt(Items[3].ToString()) == 2)
            {
                if (!PlayerPrefs.HasKey("10K"))
                {
                    PlayerPrefs.SetInt("10K", ItemsPrice[3]);
                    PlayerPrefs.SetInt("isInterestialAds", 1);
                    isInterestialAds = true;
                    PlayerPrefs.SetInt("ActualCash", ActualCash + PlayerPrefs.GetInt("10K"));
                    ActualCash = PlayerPrefs.GetInt("ActualCash");
                }


                isOnceUpdateValue = true;
            }
            else if (PlayerPrefs.HasKey("10K"))
            {
                PlayerPrefs.DeleteKey("10K");
                int totalcoins = PlayerPrefs.GetInt("coin");
                totalcoins = totalcoins - 10500;
                PlayerPrefs.SetInt("coin", totalcoins);
                if (val_pc == 0)
                {
                    PlayerPrefs.DeleteKey("isInterestialAds");
                    isInterestialAds = false;
                }
            }

            PlayerPrefs.SetInt(Items[3].ToString(), 0);
        }
    }
    /// <summary>
    /// Marks the SKU as not owned, so the next reconcile pass takes it back if its marker is
    /// present.
    /// </summary>
    public void SetSkusProductIDPurchasedState(string PRODUCTID)
    {
        PlayerPrefs.SetInt(PRODUCTID.ToString(), 0);
    }
    /// <summary>
    /// Marks the SKU as owned. Both 1 and 2 count as owned; the value only records whether the key
    /// existed beforehand.
    /// </summary>
    public void SetPurchasedProductIDPurchasedState(string PRODUCTID)
    {
        if (PlayerPrefs.HasKey(PRODUCTID.ToString()))
            PlayerPrefs.SetInt(PRODUCTID.ToString(), 1);
        else
            PlayerPrefs.SetInt(PRODUCTID.ToString(), 2);
    }

    /// <summary>
    /// Saves the count in val_pc, which decides whether taking back an item also clears the
    /// interstitial flag, and returns the count unchanged.
    /// </summary>
    int PurchaseCount(int pc)
    {
        val_pc = pc;
        return pc;
    }

}
