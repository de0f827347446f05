/*
 * Holds an id with a float price and a float coin amount.
 */
using UnityEngine;
[System.Serializable]
public class PayVO {
    public string id;
    public float price;
    public float coin;
}
