/*
 * Drives one shop row for a building level. It holds that level's price, switches the row between
 * locked, affordable and unaffordable looks, and on purchase places a box on the first empty
 * ground and charges the player. Assigning State always redraws through CheckState. Update
 * re-evaluates affordability every frame unless the row is locked. SetShopElement supplies the
 * Level, Cost and sprite that the other methods read.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopElement : MonoBehaviour {
	int Level;
	float cost;
	float Cost {
		get {
			return cost;
		}
		set {
			cost = value;
			// Every assignment to Cost also rewrites the price label.
			TextCost.text = GameSystem.ToUnitString(cost);
		}
	}
	ShopElementState state;
	ShopElementState State {
		get{
			return state;
		}
		set{
			state = value;
            CheckState(state);
		}
	}
	Sprite SpriteBuilding;
	[SerializeField]
	Image ImageBuilding;
	[SerializeField]
	RectTransform ImageBuildingRectTransform;
	[SerializeField]
	Sprite SpriteUnknown;
	[SerializeField]
	Text TextBuidlingName;
	[SerializeField]
	Text TextCost;
	[SerializeField]
	Button ButtonBuy;
	[SerializeField]
	Image ImageButtonBuy;
	[SerializeField]
	Sprite[] SpriteButtonBuy = new Sprite[2];
	[SerializeField]
	GameObject BoxPrefab;
	[SerializeField]
	RectTransform ButtonBuyRectTransform;
	[SerializeField]
	RectTransform ImageButtonLockRectTransform;

	// Use this for initialization
	void Start () {
        CheckState(State);
	}

	// Update is called once per frame
	void Update () {
		// Because the setter redraws, an unlocked row reruns CheckState every frame even when the
		// state has not changed.
		if (State != ShopElementState.Lock) {
			if (PlayerSave.GetMoney (1) < Cost) {
				State = ShopElementState.MoneyNotEnough;
			} else {
				State = ShopElementState.CanBuy;
			}
		}
	}

	public void SetShopElement(int level,int buyTimes,Sprite buildingSprite)
	{
		Level = level;
		Cost = BuildingManager.Instance.Cost (level);
		// Price compounds by 13% per earlier purchase: a base of 100 with buyTimes 2 gives 100 ×
		// 1.13 × 1.13 ≈ 127.69.
		for (int i = 1; i <= buyTimes; i++) {
			Cost *= 1.13f;
		}
		// A null sprite leaves the previous building sprite in place.
		if (buildingSprite != null) {
			ImageBuilding.sprite = buildingSprite;
			SpriteBuilding = buildingSprite;
		}
    }

	public void SetShopState(ShopElementState shopElementState)
	{
		State = shopElementState;
	}

	public void ClickBuy()
	{
		if (State != ShopElementState.CanBuy)
			return;
		// With no empty ground, the not-enough-land tip opens and nothing is charged or placed.
		if (!SpawnBox.Instance.CheckGroundHasEmpty ()) {
			PopupManager.Instance.ShowPopupNotEnoughLand ();
			return;
		}
		MusicManager.Instance.PlaySound (SoundName.ShopButtons);
		// The box is created at level Level - 1, while the purchase is recorded under index Level
		// - 2.
		CloneBox(Level - 1);
		GameInfo.Instance.Money -= Cost;
		PlayerSave.SetBuildingBuyTimes (1, Level - 2);
		// The next purchase costs 13% more, matching the growth applied in SetShopElement.
		Cost *= 1.13f;
		PopupAchievement.AddBuyBuildings ();
		if (PlayerSave.GetMoney (1) < Cost) {
			State = ShopElementState.MoneyNotEnough;
		} else {
			State = ShopElementState.CanBuy;
		}
	}

	public void CloneBox(int level)
	{
		// Only the first ground with no children receives a box; if none is empty, nothing is
		// created.
		for (int i = 0; i < BuildingGroup.Instance.GroundList.Count; i++) {
			if (BuildingGroup.Instance.GroundList [i].childCount <= 0) {
				GameObject box = Instantiate (BoxPrefab);
				box.GetComponent<Box> ().SetBox (BoxType.Common, level, BuildingGroup.Instance.GroundList [i]);
				break;
			}
		}
	}

	void CheckState(ShopElementState shopElementState)
	{
		switch (shopElementState) {
		case ShopElementState.Lock:
			// The buy button and the lock image swap places: the visible one sits at x 267 and the
			// other is pushed out to x 1000.
			ButtonBuyRectTransform.anchoredPosition = Vector2.right * 1000f;
			ImageButtonLockRectTransform.anchoredPosition = Vector2.right * 267f;
			ImageBuilding.sprite = SpriteUnknown;
			ImageBuilding.SetNativeSize ();
			TextBuidlingName.text = "?????";
			break;
		case ShopElementState.CanBuy:
			ButtonBuyRectTransform.anchoredPosition = Vector2.right * 267f;
			ImageButtonLockRectTransform.anchoredPosition = Vector2.right * 1000f;
			ImageButtonBuy.sprite = SpriteButtonBuy [0];
			ButtonBuy.enabled = true;
			ImageBuilding.sprite = SpriteBuilding;
			ImageBuildingRectTransform.sizeDelta = Vector2.one * 250f;
			TextBuidlingName.text = BuildingManager.Instance.Name (Level);
			break;
		case ShopElementState.MoneyNotEnough:
			ButtonBuyRectTransform.anchoredPosition = Vector2.right * 267f;
			ImageButtonLockRectTransform.anchoredPosition = Vector2.right * 1000f;
			ImageButtonBuy.sprite = SpriteButtonBuy [1];
			ButtonBuy.enabled = false;
			ImageBuilding.sprite = SpriteBuilding;
			ImageBuildingRectTransform.sizeDelta = Vector2.one * 250f;
			TextBuidlingName.text = BuildingManager.Instance.Name (Level);
			break;
		}
	}
}
