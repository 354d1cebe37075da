/*
 * Inspector asset for one in-app product: its store ID, icon sprite, product type and whether
 * buying it removes ads.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPData : ScriptableObject
{
	public string ProductID;
	public Sprite Sprite;
	public ProductType ProductType;
	public bool RemovesAds;
}
