/*
 * Runs a locker-room shop screen: it builds item tiles from the ItemContent array into per-type
 * scroll panels, previews each selected item's stats and textures, and buys or equips it through
 * one shared button. ItemContent is the shared state; ItemGameObjects and m_lstPurchasedEquipped
 * line up with it by index, and the category buttons assume racquets at indexes 0–4, outfits at
 * 5–9 and shoes at 10–14. Clicking a tile sets _selectedItem and _purchaseButtonStatus, and
 * OnPurchaseButtonClicked acts on both. A gear purchase opens a confirmation popup, and the coins
 * are only deducted in that popup's close callback, which Start subscribes. Each item's bought and
 * equipped flags are saved as JSON in the persistent data folder and loaded again in Start.
 * CreateNewShopItem must run before CreateGameObjectArray, because the second finds tiles by the
 * names the first gives them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.IO;

public class ShopManager : MonoBehaviour {
	/// <summary>
	/// Appended directly to Application.persistentDataPath, so it carries its own leading slash;
	/// RequestToSaveFile and LoadFile both build the full path this way.
	/// </summary>
	public const string ShopItemsFilePath = "/ShopItems.belmerex";

	/// <summary>
	/// Order matters: the save file, ItemGameObjects, m_lstPurchasedEquipped and the fixed category
	/// index ranges in OnLockerRoomButtonsClicked all match entries by index.
	/// </summary>
	public ShopItem[] ItemContent;
	public GameObject ItemPrefab;
	/// <summary>
	/// Scratch value holding the current item's type name while panel paths are built; each loop
	/// overwrites it.
	/// </summary>
	string type;
	/// <summary>
	/// Filled by CreateGameObjectArray with one tile per ItemContent entry at the same index; name
	/// lookups and the category buttons read it.
	/// </summary>
	public GameObject[] ItemGameObjects;

	// shop button

	[SerializeField] Button PurchaseButton;

	/// <summary>
	/// Set by OnItemClicked; the purchase button and the buy confirmation callback both act on it,
	/// so it must be set before either runs.
	/// </summary>
	ShopItem _selectedItem;

	// Player Stats
	[SerializeField] Text ExperienceText;
	[SerializeField] Text CoinsText;
	[SerializeField] ValueImageFillers AccuracyFiller;
    [SerializeField] ValueImageFillers AgilityFiller;
    [SerializeField] ValueImageFillers PowerFiller;

	[SerializeField] private List<GameObject> LstTrophies;

	// Item status and stat deltas
	[SerializeField] private Text m_txtItemStatus;
	[SerializeField] private Text m_txtAccDeltaText;
	[SerializeField] private Text m_txtAgiDeltaText;
	[SerializeField] private Text m_txtPowDeltaText;

	/// <summary>
	/// Clears every tile from the four panel contents, then instantiates one prefab per ItemContent
	/// entry under the panel named after its type and fills in its cost label and image.
	/// </summary>
	public void CreateNewShopItem(){
		Transform RacquetPanel = transform.Find ("BlackImage/RacquetPanel/Viewport/Content");

		// After each DestroyImmediate, i is decremented so that index 0 is destroyed again; the
		// child is removed at once, so childCount shrinks. With 3 children, child 0 is removed
		// three times and the loop ends at childCount 0.
		for (int i = 0; i < RacquetPanel.childCount; i++) {
			DestroyImmediate (RacquetPanel.GetChild (i).gameObject);
			i--;
		}

		Transform OutfitPanel = transform.Find ("BlackImage/OutfitPanel/Viewport/Content");

		for (int i = 0; i < OutfitPanel.childCount; i++) {
			DestroyImmediate (OutfitPanel.GetChild (i).gameObject);
			i--;
		}

		Transform ShoePanel = transform.Find ("BlackImage/ShoePanel/Viewport/Content");

		for (int i = 0; i < ShoePanel.childCount; i++) {
			DestroyImmediate (ShoePanel.GetChild (i).gameObject);
			i--;
		}

		Transform OthersPanel = transform.Find ("BlackImage/OthersPanel/Viewport/Content");

		for (int i = 0; i < OthersPanel.childCount; i++) {
			DestroyImmediate (OthersPanel.GetChild (i).gameObject);
			i--;
		}

		for (int i = 0; i < ItemContent.Length; i++) {

			// The enum name becomes part of the path, so each Type value needs a matching
			// "<Type>Panel" under BlackImage, or Find returns null.
			type = ItemContent [i].currentType.ToString ();

			GameObject ItemObj = Instantiate (ItemPrefab);

			//				setting parent according to the panel
			ItemObj.transform.SetParent (transform.Find ("BlackImage/" + type + "Panel/Viewport/Content"), false);
			// The tile is named after ItemName; the Find calls below, CreateGameObjectArray and
			// GetGameObjectItemByName all locate tiles by this name.
			ItemObj.name = ItemContent [i].ItemName;

			string ItemNameObj = ItemObj.name;
			// Stays empty for an Others item whose name matches none of the three checks below, so
			// its Cost label shows nothing.
			string cost = string.Empty;

			// Others items take their price from GameConfig constants instead of their own
			// ItemCost.
			if (ItemContent [i].currentType == ShopItem.Type.Others) {
				//				I know that hardcoding is a bad thing but at the time of need we don't have that much time to think of a productive solution
				if (ItemContent [i].ItemName == "Health") {
					cost = GameConfig.HealthCost.ToString ();
				}
				if (ItemContent [i].ItemName == "Investment") {
					cost = GameConfig.InvestmentCost.ToString ();
				}
				if (ItemContent [i].ItemName == "Protection") {
					cost = GameConfig.ProtectionCost.ToString ();
				}
			} else {
				cost = ItemContent [i].ItemCost.ToString ();
			}


			// Finds the tile again by its full path; the prefab needs direct children named "Cost"
			// with a Text and "ItemImage" with an Image.
			transform.Find ("BlackImage/" + type + "Panel/Viewport/Content/" + ItemNameObj + "/Cost").GetComponent<Text> ().text = cost;
			transform.Find ("BlackImage/" + type + "Panel/Viewport/Content/" + ItemNameObj + "/ItemImage").GetComponent<Image> ().sprite = ItemContent [i].ItemImage;

		}

	}

	/// <summary>
	/// Resolves each ItemContent entry to its tile with the same path scheme; a missing tile makes
	/// .gameObject throw, so run this after CreateNewShopItem.
	/// </summary>
	public void CreateGameObjectArray(){
		
		// Creating GameObject Array on that basis of array names
		ItemGameObjects = new GameObject[ItemContent.Length];  
		for (int i = 0; i < ItemContent.Length; i++) {
				type = ItemContent [i].currentType.ToString ();
				ItemGameObjects [i] = transform.Find ("BlackImage/" + type + "Panel/Viewport/Content/" + ItemContent [i].ItemName).gameObject;
		}

		Debug.Log ("Array Creation successfull :: Count : " + ItemGameObjects.Length);

	}

	void Start () {
		// Bars use a 0–100 range, with the primary (base) attribute as the filled value.
		AgilityFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Agility);
		AccuracyFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Accuracy);
		PowerFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Power);

		// The close callbacks are wired once, here in Start, rather than on every enable.
		InsufficientFundsPanel.CloseCallbackFunction += HideInsufficientFundsPanel;

		CharacterChangeConfirmationPanel.CloseCallbackFunction += ConfirmationClosed;
		BuyConfirmationPanel.CloseCallbackFunction += BuyConfirmationClosed;

		// Overwrites Bought and IsEquiped in ItemContent from disk. Unity runs OnEnable before
		// Start on first activation, so the first OnEnable still sees inspector defaults.
		LoadFile ();
		// 1.3333334f is 4/3 as a float. 1024/768 = 1.333 takes the 4:3 panel position and
		// 1920/1080 = 1.778 takes the 16:9 one; ShowItemContainer later moves the models there.
		if (((float)Screen.width / (float)Screen.height) <= 1.3333334f) {
			m_vCharacter_panel_pos = m_tFourByThreePanelTransform.position;
		} else {
			m_vCharacter_panel_pos = m_tSixteenByNinePanelTransform.position;
		}
	}

	/// <summary>
	/// Runs on each opening of the screen: it refreshes the labels and bars, returns to the
	/// character view with the item container hidden, closes all popups, shows the gendered model,
	/// reapplies textures for the equipped gear and updates the trophies.
	/// </summary>
	void OnEnable () {
		DFAnalyticsManager.CustomEvent("Screen_MyLocker");

		UpdateCoinsAndExperienceText ();

		Debug.Log ("GameConfig.Instance.PlayerAttributes.Accuracy : " + GameConfig.Instance.PrimaryPlayerAttributes.Accuracy);
		Debug.Log ("GameConfig.Instance.PlayerAttributes.Agility : " + GameConfig.Instance.PrimaryPlayerAttributes.Agility);
		Debug.Log ("GameConfig.Instance.PlayerAttributes.Power : " + GameConfig.Instance.PrimaryPlayerAttributes.Power);

		// Repeats Start's bar setup so that reopening the screen shows the current primary values.
		AccuracyFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Accuracy);
		AgilityFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Agility);
		PowerFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Power);


		// The screen always opens on the character view, not on the last item panel.
		HideItemContainer ();
		CharacterCanvas.SetActive (true);

		InsufficientFundsPanel.HidePopup ();
		CharacterChangeConfirmationPanel.HidePopup();
		BuyConfirmationPanel.HidePopup();

		// setting capsule character
		if(GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male){
			MaleCharacterModel.SetActive(true);
			FemaleCharacterModel.SetActive(false);
		}else{
			MaleCharacterModel.SetActive(false);
			FemaleCharacterModel.SetActive(true);
		}

		// Restores the materials to the equipped gear, dropping any preview applied by
		// UpdateTextureFromShopItem.
		AssignTexturesToMaterials ();

		UpdateTrophies ();

		InstructionHandler.Instance.ShowCoachmark(CoachmarkLocation.MainMenuLockerRoomMain);
	}

	/// <summary>
	/// Hides every trophy, then shows the first CompletedTournamentCount entries in list order; a
	/// count of 2 shows entries 0 and 1. LstTrophies must hold at least that many entries.
	/// </summary>
	void UpdateTrophies(){
		foreach(var trophy in LstTrophies){
			trophy.SetActive (false);
		}
		for(int i=0;i<TournamentManager.instance.CompletedTournamentCount;i++){
			LstTrophies[i].SetActive (true);
		}
	}
	void OnDisable() {
		// Unity's object bool check skips the call when the canvas is unassigned or already
		// destroyed.
		if (CharacterCanvas) {
			CharacterCanvas.SetActive (false);
		}
	}


	#region --------------------------------- Coins and Experience------------------------

	/// <summary>
	/// Updates both the header labels and the internal copies; call it after any coin or experience
	/// change. Prefixing string.Empty turns the number into text.
	/// </summary>
	void UpdateCoinsAndExperienceText(){
		ExperienceText.text = string.Empty + GameConfig.Instance.CurrentExperiencePoints;
		CoinsText.text = string.Empty + GameConfig.Instance.CurrentCoins;

		InternalExperienceText.text = string.Empty + GameConfig.Instance.CurrentExperiencePoints;
		InternalCoinsText.text = string.Empty + GameConfig.Instance.CurrentCoins;
	}




	#endregion	


	#region Skill Fillers

	/// <summary>
	/// Sets the stat preview for an item. Normally each secondary target is the primary value plus
	/// the item's value. A zero accuracy or agility switches some bars and targets to GameConfig
	/// totals. Example: item (0, 5, 3) with primary agility 40 gives an agility target of 45, while
	/// the accuracy and power targets become their totals. A zero power is never tested on its own.
	/// </summary>
	public void IncreaseSecondarySliders(float accuracy,float agility, float power)
	{
		Debug.Log ("Secondary Slider : " + accuracy +" :: "+agility +" :: "+power );

		float tempAccVal = GameConfig.Instance.PrimaryPlayerAttributes.Accuracy + accuracy;
		float tempAgiVal = GameConfig.Instance.PrimaryPlayerAttributes.Agility + agility;
		float tempPowVal = GameConfig.Instance.PrimaryPlayerAttributes.Power + power;

		// Accuracy 0: the accuracy and power bars show totals, agility shows primary, and the
		// accuracy and power targets become totals.
		if(accuracy==0)
		{
			AccuracyFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.TotalPlayerAttributes.Accuracy);

			AgilityFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Agility);

			PowerFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.TotalPlayerAttributes.Power);

			tempAccVal = GameConfig.Instance.TotalPlayerAttributes.Accuracy;
			tempPowVal = GameConfig.Instance.TotalPlayerAttributes.Power;
		}
		// Runs after the branch above and can override it: with agility 0, the accuracy and power
		// bars go back to primary while their targets keep any totals already set.
		if(agility==0)
		{
			AccuracyFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Accuracy);

			AgilityFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.TotalPlayerAttributes.Agility);

			PowerFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Power);

			tempAgiVal = GameConfig.Instance.TotalPlayerAttributes.Agility;
		}
		// With both at zero, this final branch sets all three bars and all three targets to
		// totals, undoing the second branch's reset.
		if(accuracy==0 && agility==0)
		{
			AccuracyFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.TotalPlayerAttributes.Accuracy);

			AgilityFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.TotalPlayerAttributes.Agility);

			PowerFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.TotalPlayerAttributes.Power);

			tempAccVal = GameConfig.Instance.TotalPlayerAttributes.Accuracy;
			tempAgiVal = GameConfig.Instance.TotalPlayerAttributes.Agility;
			tempPowVal = GameConfig.Instance.TotalPlayerAttributes.Power;
		}

		// Labels show the raw item values whichever branch ran, e.g. 5 becomes "+5%".
		m_txtAccDeltaText.text = "+" + accuracy.ToString() + "%";
		m_txtAgiDeltaText.text = "+" + agility.ToString() + "%";
		m_txtPowDeltaText.text = "+" + power.ToString() + "%";

		// The secondary fill is cleared first, so each preview animates from zero.
		AccuracyFiller.ResetSecondaryFillToZero ();
		AgilityFiller.ResetSecondaryFillToZero ();
		PowerFiller.ResetSecondaryFillToZero ();

		AccuracyFiller.IncreaseSecondaryValueTo(tempAccVal,true,false,false);
		AgilityFiller.IncreaseSecondaryValueTo(tempAgiVal,true,false,false);
		PowerFiller.IncreaseSecondaryValueTo(tempPowVal,true,false,false);
	}

	#endregion



	/// <summary>
	/// Drives PurchaseButton's label and which branch OnPurchaseButtonClicked takes.
	/// </summary>
	private enum ButtonStatus{
		Purchase,
		Equip,
		Disabled
	}

	// Item Panel //

	public void OnItemClicked(GameObject item){

		

		// A call for a toggle that is now off returns here, so only the tile being switched on is
		// processed.
		if (item.GetComponent<Toggle> ().isOn == false) {
			Debug.Log ("Toggle became off : " + item.name);
			return;
		}

		string itemName = item.name;
		Debug.Log ("Clicked on : " + itemName);

		// Looks the tile up through ItemGameObjects, so CreateGameObjectArray must have run first.
		GameObject ClickedItemObj = GetGameObjectItemByName (itemName);
		if (ClickedItemObj != null) {

			// Make sure that the toggle is turned on
			Toggle itemToggle = ClickedItemObj.GetComponent<Toggle> ();
			itemToggle.isOn = true;

			//Finding the ItemContent attached with the current GameObject clicked
			_selectedItem = GetItemContentFromName (itemName);

			// Others items are never marked bought or equipped here, so their button always reads
			// PURCHASE and their stat preview is cleared.
			if (_selectedItem.currentType == ShopItem.Type.Others) {
				ChangeButtonStatus (ButtonStatus.Purchase);
				AccuracyFiller.ResetSecondaryFillToZero();
				AgilityFiller.ResetSecondaryFillToZero();
				PowerFiller.ResetSecondaryFillToZero();
			} else {
				
				UpdateTextureFromShopItem (_selectedItem);
				IncreaseSecondarySliders (_selectedItem.Accuracy, _selectedItem.Agility, _selectedItem.Power);
				// Equipped takes precedence over bought; Bought is an int flag where 0 means not
				// bought.
				if (_selectedItem.IsEquiped) {
					m_txtItemStatus.text = string.Empty;
					ChangeButtonStatus (ButtonStatus.Disabled);
				} else if (_selectedItem.Bought == 0) {
					m_txtItemStatus.text = string.Empty;
					ChangeButtonStatus (ButtonStatus.Purchase);
				} else {
					m_txtItemStatus.text = string.Empty;
					ChangeButtonStatus (ButtonStatus.Equip);
				}
			}
		} else {
			Debug.LogError ("ShopManager :: OnItemClicked :: NO ARRAY ITEM WITH KEY : " + itemName + " EXISTS. PLEASE CHECK IF YOU CLICKED THE DICTIONARY BUTTONS");
		}
	}

	/// <summary>
	/// Linear search that returns the first tile with a matching name, or null if there is none.
	/// </summary>
	GameObject GetGameObjectItemByName(string itemName){
		GameObject ReturnObj = null;
		for (int i = 0; i < ItemGameObjects.Length; i++) {
			if (ItemGameObjects [i].name == itemName) {
				ReturnObj = ItemGameObjects [i];
				break;
			}
		}
		return ReturnObj;
	}
	/// <summary>
	/// Same first-match search over ItemContent; returns null if no name matches.
	/// </summary>
	ShopItem GetItemContentFromName(string itemName){
		ShopItem returnObj = null;
		for (int i = 0; i < ItemContent.Length; i++) {
			if (ItemContent [i].ItemName == itemName) {
				returnObj = ItemContent [i];
				break;
			}
		}
		return returnObj;
	}

	/// <summary>
	/// Holds the last status set by ChangeButtonStatus; OnPurchaseButtonClicked branches on it, so
	/// the two must stay in step.
	/// </summary>
	private ButtonStatus _purchaseButtonStatus;

	/// <summary>
	/// Disabled labels the button EQUIPPED and makes it non-interactable, so the click handler has
	/// no Disabled case.
	/// </summary>
	void ChangeButtonStatus(ButtonStatus status){
		_purchaseButtonStatus = status;
		switch (_purchaseButtonStatus) {
		case ButtonStatus.Purchase:
			{
				PurchaseButton.interactable = true;
				PurchaseButton.GetComponentInChildren<Text> ().text = "PURCHASE";
				break;	
			}
		case ButtonStatus.Equip:
			{
				PurchaseButton.interactable = true;
				PurchaseButton.GetComponentInChildren<Text> ().text = "EQUIP";
				break;	
			}
		case ButtonStatus.Disabled:
			{
				PurchaseButton.interactable = false;
				PurchaseButton.GetComponentInChildren<Text> ().text = "EQUIPPED";
				break;	
			}
		}
	}
	/// <summary>
	/// An Others item is bought at once through GameConfig.OnBuyItem, and any result other than
	/// "success" opens the insufficient-funds popup. A gear item only checks coins here and opens
	/// the confirmation popup. Equip moves the equipped flag within the item's type, saves, and
	/// updates the physical and secondary attributes.
	/// </summary>
	public void OnPurchaseButtonClicked(){
		switch (_purchaseButtonStatus) {
		case ButtonStatus.Purchase:
			{
				if (_selectedItem.currentType == ShopItem.Type.Others) {
					// Compares case-insensitively, unlike the exact match in CreateNewShopItem; an
					// Others item matching none of the three names does nothing.
					if (_selectedItem.ItemName.Equals ("Health", StringComparison.OrdinalIgnoreCase)) {
						string result = GameConfig.Instance.OnBuyItem (GameConfig.BuyItem.Health);
						if (result == "success") {
							UpdateCoinsAndExperienceText ();
						} else {
							Debug.Log ("Could not purchase Health : " + result);
							ShowInsufficientFundsPanel();
						}
					} else if (_selectedItem.ItemName.Equals ("Investment", StringComparison.OrdinalIgnoreCase)) {
						string result = GameConfig.Instance.OnBuyItem (GameConfig.BuyItem.Investment);
						if (result == "success") {
							UpdateCoinsAndExperienceText ();
						} else {
							Debug.Log ("Could not purchase Investment : " + result);
							ShowInsufficientFundsPanel();
						}
					} else if (_selectedItem.ItemName.Equals ("Protection", StringComparison.OrdinalIgnoreCase)) {
						string result = GameConfig.Instance.OnBuyItem (GameConfig.BuyItem.Protection);
						if (result == "success") {
							UpdateCoinsAndExperienceText ();
						} else {
							Debug.Log ("Could not purchase Protection : " + result);
							ShowInsufficientFundsPanel();
						}
					}
				} else {
					Dictionary<string, object> eventProperty = new Dictionary<string, object>();
					eventProperty.Add("Item", _selectedItem.ItemName);
					DFAnalyticsManager.CustomEvent("Button_MyLocker_Buy", eventProperty);
					// Equal coins are enough: 100 coins can buy an item costing 100.
					if (GameConfig.Instance.CurrentCoins >= _selectedItem.ItemCost) {
						BuyConfirmationPanel.ShowPopup ();
					} else {
						Debug.Log ("Insufficient funds to buy : " + _selectedItem.ItemName);
						ShowInsufficientFundsPanel();
					}
				}
				break;	
			}
		case ButtonStatus.Equip:
			{
				Dictionary<string, object> eventProperty = new Dictionary<string, object>();
				eventProperty.Add("Item", _selectedItem.ItemName);
				DFAnalyticsManager.CustomEvent("Event_MyLocker_ItemEquipped", eventProperty);

				// Clears every item of this type, including the selected one, so only the item set
				// next stays equipped.
				ResetEquipedStatusByType (_selectedItem.currentType);

				_selectedItem.IsEquiped = true;
				Debug.Log ("Successfully Equipped : " + _selectedItem.ItemName);
				ChangeButtonStatus (ButtonStatus.Disabled);

				// Saves the shop-items file before GameConfig's own state changes and is saved.
				RequestToSaveFile ();


				GameConfig.Instance.UpdatePlayerPhysicalAttributeByTypeAndID (_selectedItem.currentType, _selectedItem.ItemName);

				// Update Player Attribute
				#region --------------------------------- Player Stats - From Equiping Items------------------------

				float accuracy;
				float agility;
				float power;

				// A zero stat on the new item keeps the previous secondary value. Secondary (4, 2,
				// 6) plus item (0, 5, 0) gives (4, 5, 6).
				accuracy = _selectedItem.Accuracy == 0 ? GameConfig.Instance.SecondaryPlayerAttributes.Accuracy : _selectedItem.Accuracy;
				agility = _selectedItem.Agility == 0 ? GameConfig.Instance.SecondaryPlayerAttributes.Agility : _selectedItem.Agility;
				power = _selectedItem.Power == 0 ? GameConfig.Instance.SecondaryPlayerAttributes.Power : _selectedItem.Power;

				GameConfig.Instance.SecondaryPlayerAttributes = new GameConfig.Attributes (accuracy, agility, power);

				// Persists GameConfig separately from the shop-items file written above.
				GameConfig.Instance.RequestToSaveFile ();

				#endregion	
				m_txtItemStatus.text = string.Empty;

				UpdatePurchasedEquippedIcons();
				break;	
			}
		}
	}
	/// <summary>
	/// Close callback for the buy popup, which is hidden first. Only a Yes deducts coins, marks the
	/// item bought, saves both files and switches the button to Equip. It relies on _selectedItem
	/// still being the item that opened the popup.
	/// </summary>
	void BuyConfirmationClosed()
	{
		BuyConfirmationPanel.HidePopup ();
		if (BuyConfirmationPanel.IsYesClicked) {
			
			DFAnalyticsManager.CustomEvent ("Event_MyLocker_ItemPurchased");	
			// No coin check here; OnPurchaseButtonClicked checked the balance before showing the
			// popup.
			GameConfig.Instance.DecreaseCurrentCoins (_selectedItem.ItemCost);
			GameConfig.Instance.RequestToSaveFile ();
			UpdateCoinsAndExperienceText ();
			// Stored as 1, matching the == 1 checks in UpdatePurchasedEquippedIcons and
			// OnLockerRoomButtonsClicked.
			_selectedItem.Bought = 1;
			Debug.Log ("Successfully bought : " + _selectedItem.ItemName);
			ChangeButtonStatus (ButtonStatus.Equip);

			RequestToSaveFile ();
			m_txtItemStatus.text = string.Empty;
			UpdatePurchasedEquippedIcons();
			DFToastMessage.Instance.ShowMessage("Equip to use purchased Gear".ToUpper());

		} else {
		}
	}

	void ShowInsufficientFundsPanel(){
		DFAnalyticsManager.CustomEvent ("Event_MyLocker_InsufficientFunds");
		InsufficientFundsPanel.ShowPopup ();
	}
	/// <summary>
	/// On Yes, it selects the main menu and then the earn-coins action, in that order; both
	/// outcomes are logged to analytics.
	/// </summary>
	void HideInsufficientFundsPanel(){
		InsufficientFundsPanel.HidePopup ();

		if (InsufficientFundsPanel.IsYesClicked) {    
			DFAnalyticsManager.CustomEvent ("Button_MyLocker_InsufficientFunds_EarnFreeCoins");
			Mainmenu.Instance.SelectAction ("MainMenu");
			Mainmenu.Instance.SelectAction ("EarnMoreCoins");
		} else {
			DFAnalyticsManager.CustomEvent ("Button_MyLocker_InsufficientFunds_Cancel");
		}
	}

	// Confirmation
	[SerializeField] private ConfirmationPopup InsufficientFundsPanel;
	[SerializeField] private ConfirmationPopup CharacterChangeConfirmationPanel;
	[SerializeField] private ConfirmationPopup BuyConfirmationPanel;

	// Character Canvas
	[SerializeField] private GameObject MaleCharacterModel;
	[SerializeField] private GameObject FemaleCharacterModel;

	// Internal Coins and Experience
	[SerializeField] private Text InternalExperienceText;
	[SerializeField] private Text InternalCoinsText;

	/// <summary>
	/// Model position while the item container is open; Start picks it from the screen aspect
	/// ratio.
	/// </summary>
	Vector3 m_vCharacter_panel_pos;
	/// <summary>
	/// The models return here when the item container hides.
	/// </summary>
	[SerializeField] Transform  m_tOriginalTransform;
	[SerializeField] Transform m_tFourByThreePanelTransform;
	[SerializeField] Transform m_tSixteenByNinePanelTransform;





	#region -------------------------------- SAVING AND LOADING FILE -------------------------------
	//// Saving Loading File ///

	// Shop Items Save and Load
	ShopItemsFile LocalCopyOfShopItemsData;

	/// <summary>
	/// Copies the name, Bought and IsEquiped of every ItemContent entry, in order, and writes them
	/// as JSON, replacing the whole file.
	/// </summary>
	private void RequestToSaveFile(){
		ShopItemsFile data = new ShopItemsFile (); 

		ShopItemsData[] tempItemData = new ShopItemsData[ItemContent.Length];  
		Debug.Log("data : " +tempItemData.Length);
		Debug.Log("ItemContent : " +ItemContent.Length);
		for (int i = 0; i < ItemContent.Length; i++) {
			tempItemData [i] = new ShopItemsData();
			tempItemData [i].ItemName = ItemContent[i].ItemName;
			tempItemData [i].Bought = ItemContent[i].Bought;
			tempItemData [i].IsEquiped = ItemContent[i].IsEquiped;
		}
		data.items = tempItemData;

		File.WriteAllText (Application.persistentDataPath + ShopItemsFilePath, JsonUtility.ToJson (data));
	}

	/// <summary>
	/// A missing file, unparsable JSON or a null items array causes the current ItemContent values
	/// to be written as a new file. Otherwise flags are copied only where the names match at the
	/// same index, up to the shorter length. With 14 saved entries and 15 items, the last item
	/// keeps its inspector defaults.
	/// </summary>
	private void LoadFile(){
		if (File.Exists (Application.persistentDataPath + ShopItemsFilePath)) {

			LocalCopyOfShopItemsData = null;
			// JsonUtility.FromJson throws ArgumentException on malformed JSON; catching it leaves
			// the value null, so the check below rewrites the file.
			try {
				LocalCopyOfShopItemsData = JsonUtility.FromJson<ShopItemsFile> (File.ReadAllText (Application.persistentDataPath + ShopItemsFilePath));
			} catch (ArgumentException) {
			}
			if (LocalCopyOfShopItemsData == null || LocalCopyOfShopItemsData.items == null) {
				Debug.Log ("ShopItemsDataFile couldn't be read. Creating one right now");
				RequestToSaveFile ();
				return;
			}

			for (int i = 0; i < LocalCopyOfShopItemsData.items.Length && i < ItemContent.Length; i++) {
				if (LocalCopyOfShopItemsData.items [i].ItemName == ItemContent [i].ItemName) {
					ItemContent [i].Bought = LocalCopyOfShopItemsData.items [i].Bought;
					ItemContent [i].IsEquiped = LocalCopyOfShopItemsData.items [i].IsEquiped;
					Debug.Log (ItemContent [i].ItemName + " :: Bought : " +ItemContent [i].Bought + " :: Equipped : " + ItemContent [i].IsEquiped);
				}
			}
		} else {
			Debug.Log ("ShopItemsDataFile doesn't exist. Creating one right now");

			RequestToSaveFile ();
		}
	}

	#endregion

	#region ------------------------------------------Helper Functions ------------------------------

	/// <summary>
	/// Clears IsEquiped on every item of the given type; the caller then sets the new one.
	/// </summary>
	private void ResetEquipedStatusByType(ShopItem.Type type){
		for (int i = 0; i < ItemContent.Length;i++){
			if(ItemContent[i].currentType==type){
				ItemContent [i].IsEquiped = false;
			}
		}
	}
	#endregion

	#region ------------------------------ LOCKERROOM UI CONTROLLERS ------------------------

	[SerializeField] private GameObject CharacterCanvas;

	[SerializeField] private GameObject ItemContainer;
	[SerializeField] private Text ItemContainerTitle;

	[SerializeField] private List<GameObject> LockerRoomButtons;


	/// <summary>
	/// Moves both models to the aspect-dependent position, shows the container, resets the bars to
	/// primary values, hides the locker buttons and refreshes the badges.
	/// </summary>
	private void ShowItemContainer(){
		MaleCharacterModel.transform.position = m_vCharacter_panel_pos;
		FemaleCharacterModel.transform.position = m_vCharacter_panel_pos;
		ItemContainer.SetActive (true);
		AgilityFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Agility);
        AccuracyFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Accuracy);
        PowerFiller.setPrimaryInitialValue(0,100,GameConfig.Instance.PrimaryPlayerAttributes.Power);

		ToggleLockerRoomButtons (false);

		UpdatePurchasedEquippedIcons();
	}

	private void HideItemContainer (){
		MaleCharacterModel.transform.position = m_tOriginalTransform.position;
		FemaleCharacterModel.transform.position = m_tOriginalTransform.position;
		ItemContainer.SetActive (false);
		ToggleLockerRoomButtons (true);
	}

	/// <summary>
	/// m_lstPurchasedEquipped must be at least as long as ItemContent and share its order; Others
	/// entries are skipped. An equipped item shows the equipped sprite even when it is also bought.
	/// </summary>
	private void UpdatePurchasedEquippedIcons(){
		for (int i = 0; i < ItemContent.Length; i++) {
			if (ItemContent [i].currentType != ShopItem.Type.Others) {
				if (ItemContent [i].IsEquiped) {
					m_lstPurchasedEquipped [i].gameObject.SetActive (true);
					m_lstPurchasedEquipped [i].sprite = m_equippedSprite;
				} else if (ItemContent [i].Bought == 1) {
					m_lstPurchasedEquipped [i].gameObject.SetActive (true);
					m_lstPurchasedEquipped [i].sprite = m_purchasedSprite;
				} else {
					m_lstPurchasedEquipped [i].gameObject.SetActive (false);
					m_lstPurchasedEquipped [i].sprite = null;
				}
			}
		}
	}

	[SerializeField] private List<Image> m_lstPurchasedEquipped;
	[SerializeField] private Sprite m_equippedSprite;
	[SerializeField] private Sprite m_purchasedSprite;

	private void ToggleLockerRoomButtons(bool a_bIsVisible){
		foreach (var button in LockerRoomButtons) {
			button.SetActive (a_bIsVisible);
		}
	}

	/// <summary>
	/// Scroll panels shown by the category buttons; these are separate from the same-named local
	/// Transforms in CreateNewShopItem.
	/// </summary>
	[SerializeField] private GameObject RacquetPanel;
	[SerializeField] private GameObject ShoesPanel;
	[SerializeField] private GameObject OutfitPanel;

	/// <summary>
	/// IDs: 0 racquets, 1 shoes, 2 outfits, 3 powerups. For 0–2, it shows only the chosen panel
	/// scrolled to the start and clears its toggle group. It then selects the category's equipped
	/// item, else the first bought one, else the first in range, through OnItemClicked, so the
	/// preview and button update.
	/// </summary>
	public void OnLockerRoomButtonsClicked(int a_iID){
		Debug.Log ("ShopManager :: OnLockerRoomButtonsClicked : " + a_iID);
		switch (a_iID) {
		case 0:
			{
				DFAnalyticsManager.CustomEvent ("Button_MyLocker_Racquets");
				ShowItemContainer ();
				HideAllPanels ();
				ItemContainerTitle.text = "RACQUETS";
				RacquetPanel.SetActive (true);

				RacquetPanel.GetComponent<ScrollRect> ().horizontalNormalizedPosition = 0;

				// Uses the first racquet tile's toggle group to clear every tile; all tiles in the
				// range must share that group.
				ItemGameObjects [0].GetComponent<Toggle> ().group.SetAllTogglesOff ();

				//Find out which racquet is equipped and click its index item
				int MatchedIndex_Racquet = 0;
				bool EquippedIndexFound = false;
				// Racquets are assumed to sit at ItemContent indexes 0 to 4.
				for (int i = 0; i < 5; i++) {
					if (ItemContent [i].IsEquiped == true) {
						MatchedIndex_Racquet = i;
						EquippedIndexFound = true;
						break;
					}
				}
				if(!EquippedIndexFound){
					for (int i = 0; i < 5; i++) {
						if (ItemContent [i].Bought == 1) {
							MatchedIndex_Racquet = i;
							break;
						}
					}
				}
				// isOn is set first because OnItemClicked returns early for a toggle that is off.
				ItemGameObjects [MatchedIndex_Racquet].GetComponent<Toggle> ().isOn = true;
				OnItemClicked (ItemGameObjects [MatchedIndex_Racquet]);

				// For index 3 or 4 the panel scrolls fully right, to a normalized position of 1.
				if (MatchedIndex_Racquet > 2) {
					RacquetPanel.GetComponent<ScrollRect> ().horizontalNormalizedPosition = 1f;
				}

				break;	
			}
		case 1:
			{
				DFAnalyticsManager.CustomEvent ("Button_MyLocker_Shoes");
				ShowItemContainer ();
				HideAllPanels ();
				ItemContainerTitle.text = "SHOES";
				ShoesPanel.SetActive (true);
				ShoesPanel.GetComponent<ScrollRect> ().horizontalNormalizedPosition = 0;
				ItemGameObjects [10].GetComponent<Toggle> ().group.SetAllTogglesOff ();

				//Find out which shoe is equipped and click its index item
				int MatchedIndex_Shoe = 10;
				bool EquippedIndexFound = false;
				// Shoes are assumed to sit at indexes 10 to 14; the default index 10 is the first
				// shoe.
				for (int i = 10; i < 15; i++) {
					if (ItemContent [i].IsEquiped == true) {
						MatchedIndex_Shoe = i;
						EquippedIndexFound = true;
						break;
					}
				}
				if(!EquippedIndexFound){
					for (int i = 10; i < 15; i++) {
						if (ItemContent [i].Bought == 1) {
							MatchedIndex_Shoe = i;
							break;
						}
					}
				}

				ItemGameObjects [MatchedIndex_Shoe].GetComponent<Toggle> ().isOn = true;
				OnItemClicked (ItemGameObjects [MatchedIndex_Shoe]);

				// 13 or 14 scrolls the panel fully right.
				if (MatchedIndex_Shoe > 12) {
					ShoesPanel.GetComponent<ScrollRect> ().horizontalNormalizedPosition = 1f;
				}

				break;	
			}
		case 2:
			{
				DFAnalyticsManager.CustomEvent ("Button_MyLocker_Outfits");
				ShowItemContainer ();
				HideAllPanels ();
				ItemContainerTitle.text = "OUTFITS";
				OutfitPanel.SetActive (true);
				OutfitPanel.GetComponent<ScrollRect> ().horizontalNormalizedPosition = 0;

				ItemGameObjects [5].GetComponent<Toggle> ().group.SetAllTogglesOff ();

				//Find out which outfit is equipped and click its index item
				int MatchedIndex_Outfit = 5;
				bool EquippedIndexFound = false;
				// Outfits are assumed to sit at indexes 5 to 9.
				for (int i = 5; i < 10; i++) {
					if (ItemContent [i].IsEquiped == true) {
						MatchedIndex_Outfit = i;
						EquippedIndexFound = true;
						break;
					}
				}
				if(!EquippedIndexFound){
					for (int i = 5; i < 10; i++) {
						if (ItemContent [i].Bought == 1) {
							MatchedIndex_Outfit = i;
							break;
						}
					}
				}
				ItemGameObjects [MatchedIndex_Outfit].GetComponent<Toggle> ().isOn = true;
				OnItemClicked (ItemGameObjects [MatchedIndex_Outfit]);

				// 8 or 9 scrolls the panel fully right.
				if (MatchedIndex_Outfit > 7) {
					OutfitPanel.GetComponent<ScrollRect> ().horizontalNormalizedPosition = 1f;
				}


				break;	
			}
		case 3:
			{
				DFAnalyticsManager.CustomEvent ("Button_MyLocker_Powerups");
				// Powerups go to the main menu without opening the item container.
				Mainmenu.Instance.SelectAction ("Powerups");
				break;	
			}
		}
	}

	private void HideAllPanels(){
		RacquetPanel.SetActive (false);
		ShoesPanel.SetActive (false);
		OutfitPanel.SetActive (false);
	}

	/// <summary>
	/// Reapplies the equipped textures to drop the preview before hiding the container.
	/// </summary>
	public void OnBackButtonInItemContainerClicked(){
		AssignTexturesToMaterials ();
		HideItemContainer ();
	}
	/// <summary>
	/// While a tournament is active, changing character needs confirmation, because proceeding
	/// resets all tournaments.
	/// </summary>
	public void OnCharacterClicked(){
		
		if(TournamentManager.instance.IsAnyTournamentActive)
		{
			Debug.Log ("Tournament Active, show warning dialog here");
			ToggleConfirmationPanel(true);
		}
		else
		{
			Mainmenu.Instance.OnSelectCharacterFromLockerRoomClicked ();
		}
	}

	private void ToggleConfirmationPanel (bool value){
		if (value) {
			CharacterChangeConfirmationPanel.ShowPopup ();
		} else {
			CharacterChangeConfirmationPanel.HidePopup ();
		}
	}

	public void OnCancelInConfirmationClicked(){
		ToggleConfirmationPanel (false);
	}

	/// <summary>
	/// Close callback for the character-change popup; both paths hide the popup.
	/// </summary>
	void ConfirmationClosed(){
		if (CharacterChangeConfirmationPanel.IsYesClicked) {
			OnProceedInConfirmationClicked ();
		} else {
			OnCancelInConfirmationClicked ();
		}
	}

	public void OnProceedInConfirmationClicked(){
		// Tournament state is reset before leaving for character selection.
		TournamentManager.instance.ResetAll ();
		ToggleConfirmationPanel (false);
		Mainmenu.Instance.OnSelectCharacterFromLockerRoomClicked ();
	}
	#endregion
	[SpaceAttribute(5)]
	[HeaderAttribute("Male Materials")]
	[SerializeField] private Material m_maleOutfitMaterial;
	[SerializeField] private Material m_maleShoesMaterial;
	[SerializeField] private Material m_maleSkinMaterial;
	[SpaceAttribute(5)]
	[HeaderAttribute("Female Materials")]
	[SerializeField] private Material m_femaleOutfitMaterial;
	[SerializeField] private Material m_femaleShoesMaterial;
	[SerializeField] private Material m_femaleSkinMaterial;
	[SpaceAttribute(5)]
	[HeaderAttribute("Common Racquet Material")]
	[SerializeField] private Material m_racquetMaterial;

	/// <summary>
	/// Sets outfit and shoe textures for both genders from the equipped IDs, skin texture by
	/// gender, skin colour from the current ID, and the shared racquet texture. Both genders are
	/// updated, so switching models needs no refresh.
	/// </summary>
	private void AssignTexturesToMaterials(){
		m_maleOutfitMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(GameConfig.AvatarGender.Male,GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit);
		m_femaleOutfitMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(GameConfig.AvatarGender.Female, GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit);
		m_maleShoesMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(GameConfig.AvatarGender.Male,GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes);
		m_femaleShoesMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(GameConfig.AvatarGender.Female,GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes);
		m_maleSkinMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(GameConfig.AvatarGender.Male);
		m_femaleSkinMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(GameConfig.AvatarGender.Female);
		m_maleSkinMaterial.color = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentSkinColor);
		m_femaleSkinMaterial.color = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentSkinColor);
		m_racquetMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetRacquetTextureFromID (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentRacket);
	}

	/// <summary>
	/// Preview: first restores every material from the equipped gear, then overrides only the
	/// clicked item's category. Others has no case, so it gets only the restore.
	/// </summary>
	private void UpdateTextureFromShopItem(ShopItem a_shopItem){
		ShopItem.Type type = a_shopItem.currentType;
		string itemName = a_shopItem.ItemName;
		AssignTexturesToMaterials ();
		switch (type){
			case ShopItem.Type.Shoe:
			{
				GameConfig.ShoeTypes itemID;
				// Exact name match: "Shoes 3" gives Shoes3, while any other name, such as "shoes
				// 1" or "Shoes 6", falls to Shoes5.
				if (itemName == "Shoes 1") {
					itemID = GameConfig.ShoeTypes.Shoes1;
				}
				else if(itemName == "Shoes 2")
				{
					itemID = GameConfig.ShoeTypes.Shoes2;
				}
				else if(itemName == "Shoes 3")
				{
					itemID = GameConfig.ShoeTypes.Shoes3;
				}
				else if(itemName == "Shoes 4")
				{
					itemID = GameConfig.ShoeTypes.Shoes4;
				}
				else
				{
					itemID = GameConfig.ShoeTypes.Shoes5;
				}
				m_maleShoesMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(GameConfig.AvatarGender.Male,itemID);
				m_femaleShoesMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(GameConfig.AvatarGender.Female,itemID);
				break;
			}
			case ShopItem.Type.Racquet:
			{
				GameConfig.RaquetTypes itemID;
				// Same mapping for racquets: a name other than "Racquet 1" to "Racquet 4" gives
				// Racquet5.
				if (itemName == "Racquet 1") {
					itemID = GameConfig.RaquetTypes.Raquet1;
				}
				else if(itemName == "Racquet 2")
				{
					itemID = GameConfig.RaquetTypes.Racquet2;
				}
				else if(itemName == "Racquet 3")
				{
					itemID = GameConfig.RaquetTypes.Racquet3;
				}
				else if(itemName == "Racquet 4")
				{
					itemID = GameConfig.RaquetTypes.Racquet4;
				}
				else
				{
					itemID = GameConfig.RaquetTypes.Racquet5;
				}
				m_racquetMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetRacquetTextureFromID (itemID);
				break;
			}
			case ShopItem.Type.Outfit:
			{
				GameConfig.OutfitTypes itemID;
				// Same mapping for outfits: a name other than "Outfit 1" to "Outfit 4" gives
				// Outfit5.
				if (itemName == "Outfit 1") {
					itemID = GameConfig.OutfitTypes.Outfit1;
				}
				else if(itemName == "Outfit 2")
				{
					itemID = GameConfig.OutfitTypes.Outfit2;
				}
				else if(itemName == "Outfit 3")
				{
					itemID = GameConfig.OutfitTypes.Outfit3;
				}
				else if(itemName == "Outfit 4")
				{
					itemID = GameConfig.OutfitTypes.Outfit4;
				}
				else
				{
					itemID = GameConfig.OutfitTypes.Outfit5;
				}
				m_maleOutfitMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(GameConfig.AvatarGender.Male,itemID);
				m_femaleOutfitMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(GameConfig.AvatarGender.Female, itemID);
				break;
			}
		}
	}
}
