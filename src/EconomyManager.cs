/*
 * Scene singleton over the EconomyData asset that turns its tables into unit prices, earnings and
 * purchase-scaled prices. Prices are stored as an amount plus a count of trailing zeros and
 * expanded into BigInteger, which the altered price then scales step by step.
 */
using System.Numerics;
using Assets.Scripts._1_Merge.Meta;
using UnityEngine;

public class EconomyManager : MonoSingleton<EconomyManager>
{
    [SerializeField] private EconomyData _metaData;
    public EconomyData Metadata => _metaData;

    public Price GetUnitPriceAtLevel(int level)
    {
        // UnitPrices is indexed by the level itself, so each entry's position must equal its
        // level.
        return _metaData.UnitPrices[level].Price;
    }

    public BigInteger GetUnitPriceAsBigInteger(int level)
    {
        var priceStructure = GetUnitPriceAtLevel(level);

        // Amount times ten to the power Zeros; for example Amount 15 with Zeros 3 gives 15000.
        return BigInteger.Multiply(priceStructure.Amount, BigInteger.Pow(10, priceStructure.Zeros));
    }

    /// <summary>
    /// FirstUnitEarnings times EarningsIncrement raised to level minus one; level 3 gives
    /// FirstUnitEarnings times the increment squared. Levels at or below 1 return the base value.
    /// </summary>
    public float GetUnitEarnings(int level)
    {
        float earnings = _metaData.FirstUnitEarnings;
        if (level == 1)
            return earnings;

        for (int i = 1; i < level; i++)
        {
            earnings *= _metaData.EarningsIncrement;
        }

        return earnings;
    }

    /// <summary>
    /// Compounds the base price once per purchase in thousandths, so other levels rise 17.5% per
    /// purchase. Integer division truncates at every step: base 1000 after two purchases gives
    /// 1175, then 1380.
    /// </summary>
    public BigInteger GetAlteredUnitPrice(int level, int purchaseAmounts)
    {
        var price = GetUnitPriceAsBigInteger(level);

        if (purchaseAmounts == 0)
            return price;

        var alteredPrice = price;
        var factor = 1175;

        for (int i = 1; i <= purchaseAmounts; i++)
        {
            // Level 1 is cheaper: its first two purchases add nothing, the third +14% and each
            // one after it +7%.
            if (level == 1)
            {
                if (i < 3)
                    factor = 1000;
                else if (i == 3)
                    factor = 1140;
                else if (i > 3)
                    factor = 1070;
            }

            alteredPrice *= factor;
            alteredPrice /= 1000;
        }

        return alteredPrice;
    }
    
    
    /// <summary>
    /// Runs from the component's context menu in the inspector and logs the level 25 price both in
    /// full and abbreviated.
    /// </summary>
    [ContextMenu("Debug print level 25 price")]
    public void DebugPrintLevel25Price()
    {
        Debug.Log(GetUnitPriceAsBigInteger(25).ToString("N0"));
        Debug.Log(EconomyUtils.BigNumberToString(GetUnitPriceAsBigInteger(25)));
    }

    protected override void InternalInit()
    {
    }

    protected override void InternalOnDestroy()
    {
    }
}
