using UnityEngine;

public class FoodData : ScriptableObject
{
    public int lv;
    public int price;     //单次获得钱
    /// <summary>
    /// The gain is in ten-thousandths.
    /// </summary>
    public float pricePlus;     //单次获得钱的增益（万分比)
    public float makeTime;   //制作时间
    public float badTime;   //腐烂时间
    public int priceRubbish;  //扣钱
}
