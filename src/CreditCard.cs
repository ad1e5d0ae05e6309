/*
 * Shows one purchasable credits product on a card and, when the product has a promotion, counts
 * down the time left until it ends, once per second. SetUrbanProduct must be called first, because
 * OnEnable and EnablePromoPack read the stored product. A click passes that product to
 * UrbanShopPacks for purchase.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class CreditCard : MonoBehaviour
{
    public TextMeshProUGUI creditsAmount1Txt;
    public TextMeshProUGUI creditsAmount2Txt;
    public TextMeshProUGUI priceTxt;

    [Header("Promotion")]
    public GameObject timerGO;
    public TextMeshProUGUI timerTxt;

    private UrbanProduct _urbanProduct;

    /// <summary>
    /// Seconds until the promotion ends. It is taken from the clock each time the timer starts, so
    /// the countdown is recomputed after the card is disabled and enabled again.
    /// </summary>
    private long _secondsRemaining;

    public void SetUrbanProduct(UrbanProduct urbanProduct)
    {
        _urbanProduct = urbanProduct;
        creditsAmount1Txt.text = Loc.I._("{0} Credits", _urbanProduct.creditsAmount);
        creditsAmount2Txt.text =_urbanProduct.creditsAmount + string.Empty;
        priceTxt.text = _urbanProduct.localizedPriceString;

        // A card created active ran OnEnable before it had its product.
        if (gameObject.activeInHierarchy)
            OnEnable();
    }

    void OnEnable()
    {
        // If the pack is a promo, we show its timer
        if (_urbanProduct != null)
        {
            EnablePromoPack(_urbanProduct.promotion != null);
        }
    }

    void OnDisable()
    {
        // Stops the countdown; OnEnable restarts it from the current time.
        StopAllCoroutines();
    }

    public void EnablePromoPack(bool active)
    {
        timerGO.SetActive(active);
        if (active)
        {
            // A promotion that is already over gives zero or less, so the countdown loop never
            // runs.
            _secondsRemaining = _urbanProduct.promotion.dateEnd - TimeTool.UnixTimeNow();
            StartCoroutine(DecreaseTimer());
        }
    }

    private IEnumerator DecreaseTimer()
    {
        // While there are seconds remaining
        while (_secondsRemaining > 0)
        {
            // The text first changes after one second. Example: 90061 seconds left become 90060,
            // shown as 1:01:01:00.
            yield return new WaitForSeconds(1);
            _secondsRemaining--;

            TimeSpan t = TimeSpan.FromSeconds(_secondsRemaining);
            timerTxt.text = string.Format("{0:D}:{1:D2}:{2:D2}:{3:D2}",
                t.Days, t.Hours,
                t.Minutes, t.Seconds);
        }
    }

    public void OnClick()
    {
        UrbanShopPacks.Instance.PurchaseProduct(_urbanProduct);
    }
}
