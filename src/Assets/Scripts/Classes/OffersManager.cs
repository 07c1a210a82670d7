/*
 * Keeps the state of the limited-time offer and the offer-wall buttons. Offer fields are loaded
 * from UserData when the singleton is built. SetLimitedTimeOffer overwrites them from a parameter
 * dictionary, persists most of them, and restarts the countdown through SetLimitedTimeOfferEnd.
 * Remaining time is read through TimeUntilLimitedOfferEnd and its text form. The two
 * EnableOfferWallButton methods record a dialog mode and ask any FreeGemsController in the scene
 * to refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OffersManager : Singleton<OffersManager>
{
    /// <summary>
    /// Running total of gems added through AddPendingGems. Nothing in this class resets it.
    /// </summary>
    private int pendingGems = 0;
    
    /// <summary>
    /// Nothing in this class assigns this span, so it stays zero and the remaining time equals end
    /// minus now.
    /// </summary>
    private TimeSpan limitedTimeOfferTimeSpan;
    private DateTime limitedTimeOfferEndDateTime;
	public String LimitedOfferProductCode;
    public String LimitedOfferScreenTitle;
    public String LimitedOfferGemsAmount;
    public String LimitedOfferGemsAmountTotal;
    public Double LimitedOfferMinutesToEnd;
    public string LimitedOfferDiscount;
    public string LimitedOfferDiscountString;
    private FreeGemsMode dialogModeStore;
    private FreeGemsMode dialogModeMap;


    /// <summary>
    /// The constructor is protected so instances come from the singleton base. Each field falls
    /// back to its current value when nothing is stored.
    /// </summary>
    protected OffersManager()
    {
        limitedTimeOfferEndDateTime = DateTime.UtcNow;
        // The end time is stored as the string of DateTime.ToBinary. With nothing stored, the
        // default is "now", so the offer counts as already ended.
        limitedTimeOfferEndDateTime = DateTime.FromBinary(Convert.ToInt64(UserData.GetValueStr("LimitedTimeOfferEnd", limitedTimeOfferEndDateTime.ToBinary().ToString())));
		LimitedOfferProductCode = UserData.GetValueStr("LimitedOfferProductCode", "" + LimitedOfferProductCode);
        LimitedOfferScreenTitle = UserData.GetValueStr("LimitedOfferScreenTitle", "" + LimitedOfferScreenTitle);
        LimitedOfferGemsAmount = UserData.GetValueStr("LimitedOfferGemsAmount", "" + LimitedOfferGemsAmount);
        LimitedOfferDiscount = UserData.GetValueStr("LimitedOfferDiscount", "" + LimitedOfferDiscount);
        LimitedOfferDiscountString = UserData.GetValueStr("LimitedOfferDiscountString", "" + LimitedOfferDiscountString);
    }


    public FreeGemsMode DialogMoreStore
    {
        get { return dialogModeStore; }
    }
    public FreeGemsMode DialogModeMap
    {
        get { return dialogModeMap; }
    }

    #region offerwall

    public bool ShowOfferWallButtonOnMap
    {
        get; private set;
    }
    public bool ShowOfferWallButtonInStore
    {
        get; private set;
    }

    #endregion

    public void AddPendingGems(int gems)
    {
        pendingGems += gems;
    }

    public int GetPendingGems()
    {
        return pendingGems;
    }
    
    public TimeSpan TimeUntilLimitedOfferEnd()
    {
        // Computes span - (now - end), which is span + end - now. For example, with an end 10
        // minutes ahead and a zero span, the result is 10 minutes.
        var retTimeSpan = limitedTimeOfferTimeSpan.Subtract(DateTime.UtcNow.Subtract(limitedTimeOfferEndDateTime));
        // Once the end has passed, the result is clamped to zero instead of going negative.
        if (retTimeSpan.TotalMilliseconds < 0)
        {
            return TimeSpan.Zero;
        }
        return retTimeSpan;
    }

    public string TimeUntilLimitedOfferEndAsText(string format = @"mm\:ss")
    {
        var ts = TimeUntilLimitedOfferEnd();
        // Adding the span to DateTime.MinValue lets an ordinary date format print it. The default
        // format shows only minutes and seconds, so 1 h 5 min 3 s prints as "05:03".
        var epoch = DateTime.MinValue;
        var timeEndDate = epoch.Add(ts);
        return timeEndDate.ToString(format);
    }

    public void SetLimitedTimeOfferEnd(double minutes)
    {
        limitedTimeOfferEndDateTime = DateTime.UtcNow.AddMinutes(minutes);
        // The new end is persisted at once, so the constructor restores it on the next run.
        UserData.SetValue("LimitedTimeOfferEnd", limitedTimeOfferEndDateTime.ToBinary().ToString());
    }

    public bool IsCurrentLimitedTimeOfferEnded()
    {
        // Because TimeUntilLimitedOfferEnd clamps at zero, this is true exactly when the remaining
        // time is zero.
        if (TimeUntilLimitedOfferEnd().TotalMilliseconds <= 0)
        {
            return true;
        }
        return false;
    }

    void UpdateOfferWallButton()
    {
        // Refreshes the button only if a FreeGemsController is currently in the scene; otherwise
        // this does nothing.
        var controller = FindObjectOfType<FreeGemsController>();
        if (controller != null)
        {
            controller.SetState();
        }
    }

    #region offerwall

    public void EnableOfferWallButtonOnMap(Action onComplete, Dictionary<string, object> parameters)
    {
        // parameters must not be null. A "dialogMode" value must be the exact name of a
        // FreeGemsMode member, or Enum.Parse throws. Without the key, the mode is FreeGems.
        dialogModeMap = parameters.ContainsKey("dialogMode") ? (FreeGemsMode)Enum.Parse(typeof(FreeGemsMode), (string)parameters["dialogMode"]) : FreeGemsMode.FreeGems;
        ShowOfferWallButtonOnMap = true;         
        UpdateOfferWallButton();
        
        if (onComplete != null)
            onComplete();
    }

    public void EnableOfferWallButtonInStore(Action onComplete, Dictionary<string, object> parameters)
    {
        // Same parsing rules as the map version, but stored for the store screen.
        dialogModeStore = parameters.ContainsKey("dialogMode") ? (FreeGemsMode)Enum.Parse(typeof(FreeGemsMode), (string)parameters["dialogMode"]) : FreeGemsMode.FreeGems;
        ShowOfferWallButtonInStore = true; 
        UpdateOfferWallButton();
        
        if (onComplete != null)
            onComplete();
    }

    

    #endregion

    public void SetLimitedTimeOffer(string Source, Dictionary<string, object> parameters, Action onComplete)
    {
        bool openPopup = false;
        // With null parameters, no offer field changes, but the button is still enabled and
        // onComplete still runs.
        if(parameters != null)
        {
            if(parameters.ContainsKey("productCode"))
            {
                LimitedOfferProductCode = parameters["productCode"].ToString();
                UserData.SetValue("LimitedOfferProductCode", LimitedOfferProductCode);
            }

            if(parameters.ContainsKey("screenTitle"))
            {
                LimitedOfferScreenTitle = parameters["screenTitle"].ToString();
                UserData.SetValue("LimitedOfferScreenTitle", LimitedOfferScreenTitle);
            }

            LimitedOfferMinutesToEnd = 24 * 60; //1 day
            // TryParse writes 0 when it fails, so the one-day default is set again. For example,
            // "abc" gives 1440 minutes, while "30" gives 30.
            if (!parameters.ContainsKey("minutesToEnd") || !Double.TryParse(parameters["minutesToEnd"].ToString(), out LimitedOfferMinutesToEnd))
            {
                LimitedOfferMinutesToEnd = 24 * 60;
            }

            // The countdown restarts on every call that has parameters, even when "minutesToEnd"
            // is absent.
            SetLimitedTimeOfferEnd(LimitedOfferMinutesToEnd);

            if(parameters.ContainsKey("discount"))
            {
                LimitedOfferDiscount = parameters["discount"].ToString();
                UserData.SetValue("LimitedOfferDiscount", LimitedOfferDiscount);
            }

            if(parameters.ContainsKey("discountString"))
            {
                LimitedOfferDiscountString = parameters["discountString"].ToString();
                UserData.SetValue("LimitedOfferDiscountString", LimitedOfferDiscountString);
            }
            
            // Gem amounts are recomputed only when the product code is in the billing catalog;
            // otherwise the earlier values remain.
            if(Singleton<QuavilixBillingManager>.Instance.IAPInGameProducts.ContainsKey(LimitedOfferProductCode))
            {
                var reward = Singleton<QuavilixBillingManager>.Instance.IAPInGameProducts[LimitedOfferProductCode];

                int gemsNumber = 0;
                int freeGemsNubmer = 0;
                // Gems and free gems are summed separately. For example, rewards of 100 gems and
                // 20 free gems give 100 and a total of 120.
                foreach(var r in reward.Rewards)
                {
                    if(r.type == QuavilixInGameProduct.RewardType.Gems)
                    {
                        gemsNumber += r.amonut;
                    }
                    else if(r.type == QuavilixInGameProduct.RewardType.FreeGems)
                    {
                        freeGemsNubmer += r.amonut;                       
                    }
                }

                LimitedOfferGemsAmount = gemsNumber.ToString();
                LimitedOfferGemsAmountTotal = (gemsNumber + freeGemsNubmer).ToString();
                // Only the paid gem amount is persisted; the total is not saved.
                UserData.SetValue("LimitedOfferGemsAmount", LimitedOfferGemsAmount);
            }
            
            // Compares the text form case-sensitively, so only the exact string "true" opens the
            // popup.
            if(parameters.ContainsKey("openPopup") && parameters["openPopup"].ToString() == "true")
            {
                openPopup = true;
            }
        }

        LimitedTimePromotionButtonController.EnableButton();
        if (openPopup) 
        {
            // When the popup opens, it receives onComplete, so this method does not call it.
            LimitedTimePromotionController.ShowPopUp(Source, onComplete);
        }
        else 
        {
            if (onComplete != null)
                onComplete();
        }
    }

}
