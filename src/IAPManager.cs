using UnityEngine;

/// <summary>
/// Product 0 unlocks every chapter, product g chapter g; only what the store answers as paid unlocks.
/// </summary>
public class IAPManager : MonoBehaviour
{
	public static IAPManager Instance { get; set; }

	void Awake()
	{
		Instance = this;
	}

	public string GetLocalizedPrice(int product_index)
	{
		return AppStore.GetPrice(product_index);
	}

	public void PurchaseProductIndex(int product_index)
	{
		if (AppStore.Purchase(product_index)) Unlock(product_index);
	}

	public void RestorePurchased()
	{
		foreach (int product_index in AppStore.Restore()) Unlock(product_index);
	}

	void Unlock(int product_index)
	{
		for (int g = 0; g < GameManager.Instance.ListUnlockedGroups.Count; g ++)
		{
			if (product_index == 0 || product_index == g) GameManager.Instance.ListUnlockedGroups[g] = true;
		}
		GameManager.Instance.SaveResult();
	}
}
