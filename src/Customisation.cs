/*
 * Runs the outfit shop for two playable characters. The player picks a clothing slot and taps item
 * buttons to buy, equip or unequip a texture; the choice is stored in PlayerPrefs and applied to
 * shared materials. SelectObjToChange sets the active slot in MatToChange and loads its icons.
 * ChangeMaterial then treats the tapped button's badge sprite as the item's current state, spends
 * tokens through TokenManager and calls ScaleSelectedObj, which rereads PlayerPrefs to redraw the
 * badges and, when FromChangeMaterial is set, saves the equipped index. Ownership is kept per item
 * and the equipped index per slot, with -1 meaning nothing worn, and ToggleCharacter swaps which
 * character model and panel are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Customisation : MonoBehaviour {

    public GameObject SydetroCha;
    public GameObject YamiChar;

    public GameObject SydetroCustom;
    public GameObject SydetroHudiCustom;
    public GameObject YamiCustom;

    /// <summary>
    /// Sydetro's jacket and shirt models; the shirt and jacket slots switch which of the two is
    /// active.
    /// </summary>
    public GameObject JacketObj;
    public GameObject ShirtObj;
    public GameObject HatObj;

    public Sprite Yami;
    public Sprite Sydetro;

    /// <summary>
    /// These badge sprites double as each button's item state: ChangeMaterial and ScaleSelectedObj
    /// compare the badge Image's sprite against them, so the three must be distinct assets.
    /// </summary>
    public Sprite EqippedSpr;
    public Sprite BuySpr;
    public Sprite UnlockedSpr;

    public Material Goggle;
    public Material Watch;
    public Material Shirt;
    public Material pant;
    public Material Shoe;
    public Material Hat;

    /// <summary>
    /// Texture arrays indexed by item index; ChangeMaterial indexes them with the tapped button
    /// index and SetDafaultTexturtes with the saved equipped index.
    /// </summary>
    public Texture[] GoggleTex;
    public Texture[] WatchTex;
    public Texture[] ShirtTex;
    public Texture[] PantTex;
    public Texture[] ShoeTex;
    public Texture[] HatTex;
    public Texture[] DefaultTextures;
    /// <summary>
    /// Active slot index: 0 goggles, 1 hat, 2 watch, 3 shirt, 4 jeans, 5 shoes, 6 jacket. It is set
    /// in SelectObjToChange; -1 exists only briefly in OnEnable.
    /// </summary>
    public int MatToChange = 0;
    /// <summary>
    /// Last token total shown in NumbrOfTokens; Update compares it with TokenManager each frame so
    /// the label is rewritten only when the total changes.
    /// </summary>
    public int TokensCount;

    /// <summary>
    /// Item buttons for the active slot. Each is read as having child 0 holding the icon Image and
    /// child 1 holding the badge Image, whose child 0 is the price group with the price Text under
    /// its own child 0.
    /// </summary>
    public UnityEngine.UI.Button[] TextureButtons;

    public Sprite[] GoggleSpr;
    public Sprite[] WatchSpr;
    public Sprite[] ShirtSpr;
    public Sprite[] PantSpr;
    public Sprite[] ShoeSpr;
    public Sprite[] HatSpr;

    public Sprite[] JacketSpr;

    /// <summary>
    /// Icon count per slot index, used only to size the placeholder icon array in
    /// SelectObjToChange.
    /// </summary>
    public int[] MatIndividualCnt;


    /// <summary>
    /// Prices indexed by item index within the slot; ChangeMaterial compares them with the token
    /// total and ScaleSelectedObj prints them on the price label.
    /// </summary>
    public int[] CostOfWatches;
    public int[] CostOfGoggle;
    public int[] CostOfShirt;
    public int[] CostOfJean;
    public int[] CostOfShoe;
    public int[] CostOfHats;
    public int[] CostOfJacket;

    public GameObject[] Watches;
    public GameObject[] Goggles;

    /// <summary>
    /// Chooses the Yami key set in SetDafaultTexturtes and the Yami_ event names in ChangeMaterial,
    /// and stops the shirt and jacket slots from swapping the jacket and shirt objects.
    /// </summary>
    public bool IsYami;
    public bool IsHudi;
    /// <summary>
    /// Set by ChangeMaterial just before it calls ScaleSelectedObj, so that call skips the click
    /// sound and, on a tap of an owned item already showing UnlockedSpr, equips it and stores the
    /// index; cleared whenever a badge change is made or a slot is selected.
    /// </summary>
    public bool FromChangeMaterial;
    /// <summary>
    /// Suffix appended to every ownership, equipped, spent-token and IsShirt key written here, so
    /// each character keeps separate save data.
    /// </summary>
    public string PrefsSaveCharc;
    
    public Text NumbrOfTokens;

    public Animator SydetroAnimator;
    /// <summary>
    /// Reselecting slot 0 on every enable reloads the goggle icons and resets every badge through
    /// ScaleSelectedObj(-1); clearing the flag afterwards keeps a pending equip from carrying over.
    /// </summary>
    void OnEnable()
    {
        this.MatToChange = -1;
        this.SelectObjToChange(0);
        this.FromChangeMaterial = false;
    }

    /// <summary>
    /// Applies the saved equipped texture for goggles, watch, shirt, jeans and shoes to the shared
    /// materials, picking the Sydetro or Yami key set by IsYami. A stored -1 skips that slot and
    /// leaves its material unchanged; a missing key reads as 0 from PlayerPrefs, so item 0's
    /// texture is applied. The hat slot is not restored here.
    /// </summary>
    public void SetDafaultTexturtes()
    {
        if (!this.IsYami)
        {
            if (PlayerPrefs.GetInt("WithGoggleSydetro_") >= 0)
            {
                this.Goggle.mainTexture = this.GoggleTex[PlayerPrefs.GetInt("WithGoggleSydetro_")];
            }
            if (PlayerPrefs.GetInt("WithWatchSydetro_") >= 0)
            {
                this.Watch.mainTexture = this.WatchTex[PlayerPrefs.GetInt("WithWatchSydetro_")];
            }
            if (PlayerPrefs.GetInt("WithShirtSydetro_") >= 0)
            {
                this.Shirt.mainTexture = this.ShirtTex[PlayerPrefs.GetInt("WithShirtSydetro_")];
            }
            if (PlayerPrefs.GetInt("WithJeanSydetro_") >= 0)
            {
                this.pant.mainTexture = this.PantTex[PlayerPrefs.GetInt("WithJeanSydetro_")];
            }
            if (PlayerPrefs.GetInt("WithShoeSydetro_") >= 0)
            {
                this.Shoe.mainTexture = this.ShoeTex[PlayerPrefs.GetInt("WithShoeSydetro_")];
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("WithGoggleYami_") >= 0)
            {
                this.Goggle.mainTexture = this.GoggleTex[PlayerPrefs.GetInt("WithGoggleYami_")];
            }
            if (PlayerPrefs.GetInt("WithWatchYami_") >= 0)
            {
                this.Watch.mainTexture = this.WatchTex[PlayerPrefs.GetInt("WithWatchYami_")];
            }
            if (PlayerPrefs.GetInt("WithShirtYami_") >= 0)
            {
                this.Shirt.mainTexture = this.ShirtTex[PlayerPrefs.GetInt("WithShirtYami_")];
            }
            if (PlayerPrefs.GetInt("WithJeanYami_") >= 0)
            {
                this.pant.mainTexture = this.PantTex[PlayerPrefs.GetInt("WithJeanYami_")];
            }
            if (PlayerPrefs.GetInt("WithShoeYami_") >= 0)
            {
                this.Shoe.mainTexture = this.ShoeTex[PlayerPrefs.GetInt("WithShoeYami_")];
            }
        }
    }

    /// <summary>
    /// Only an instance with both IsHudi and IsYami false reselects slot 0 here, repeating what
    /// OnEnable already did.
    /// </summary>
    void Start()
    {


        if (!this.IsHudi && !this.IsYami)
        {
            this.SelectObjToChange(0);
        }
    }

    void Update()
    {
        // Polling the total each frame catches token changes made anywhere, not only by purchases
        // in this class.
        if (this.TokensCount != TokenManager.Instance.GetTotTokens())
        {
            this.TokensCount = TokenManager.Instance.GetTotTokens();
            this.NumbrOfTokens.text = this.TokensCount.ToString();
        }

        // H and M are keyboard shortcuts that only fire animator triggers; textures and saved data
        // are untouched.
        if (Input.GetKeyDown(KeyCode.H))
        {
            this.SydetroAnimator.SetTrigger("Watch");
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            this.SydetroAnimator.SetTrigger("Shades");
            this.SydetroAnimator.SetTrigger("Shoes");
            this.SydetroAnimator.SetTrigger("Tshirt");
            this.SydetroAnimator.SetTrigger("Pant");
        }

    }

    /// <summary>
    /// Redraws the first three item buttons for the active slot with Count as the selected one, or
    /// none when Count is -1. The owned flag (1 once bought) and the slot's equipped index are read
    /// from PlayerPrefs, so the result reflects any purchase ChangeMaterial has just stored. Slots
    /// 1 and 6 have no branch, so for them both reads stay 0 and no price is written.
    /// </summary>
    public void ScaleSelectedObj(int Count)
    {
        // Calls coming from ChangeMaterial have already played the click, so the flag prevents a
        // second sound.
        if (!this.FromChangeMaterial && SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1f);
        }

        int MatNum = 0;
        int WithMatNum = 0;
        int SlotEquipped = 0;
        string StrPref = string.Empty;

        // Each slot branch builds its keys from the slot name, PrefsSaveCharc and Count; with
        // Count -1 the ownership key ends in -1 and is only read, and no price label is touched.
        if (this.MatToChange == 2)
        {
            MatNum = PlayerPrefs.GetInt("WatchesNum_" + this.PrefsSaveCharc + Count);
            WithMatNum = PlayerPrefs.GetInt("WithWatch" + this.PrefsSaveCharc);
            StrPref = "WithWatch";
            // The price is written even for owned items; for those the loop below hides the label.
            if (Count >= 0)
            this.TextureButtons[Count].transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "Buy @ " + this.CostOfWatches[Count];
        }

        if (this.MatToChange == 3)
        {
            MatNum = PlayerPrefs.GetInt("ShirtNum_" + this.PrefsSaveCharc + Count);
            WithMatNum = PlayerPrefs.GetInt("WithShirt" + this.PrefsSaveCharc);
            StrPref = "WithShirt";
            if (Count >= 0)
            this.TextureButtons[Count].transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "Buy @ " + this.CostOfShirt[Count];
        }

        if (this.MatToChange == 4)
        {
            MatNum = PlayerPrefs.GetInt("JeansNum_" + this.PrefsSaveCharc + Count);
            WithMatNum = PlayerPrefs.GetInt("WithJean" + this.PrefsSaveCharc);
            StrPref = "WithJean";
            if (Count >= 0)
            this.TextureButtons[Count].transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "Buy @ " + this.CostOfJean[Count];
        }

        if (this.MatToChange == 5)
        {
            MatNum = PlayerPrefs.GetInt("ShoeNum_" + this.PrefsSaveCharc + Count);
            WithMatNum = PlayerPrefs.GetInt("WithShoe" + this.PrefsSaveCharc);
            StrPref = "WithShoe";
            if (Count >= 0)
            this.TextureButtons[Count].transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "Buy @ " + this.CostOfShoe[Count];
        }

        if (this.MatToChange == 0)
        {
            MatNum = PlayerPrefs.GetInt("GoggleNum_" + this.PrefsSaveCharc + Count);
            WithMatNum = PlayerPrefs.GetInt("WithGoggle" + this.PrefsSaveCharc);
            StrPref = "WithGoggle";
            if (Count >= 0)
            this.TextureButtons[Count].transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "Buy @ " + this.CostOfGoggle[Count];
        }


        // SlotEquipped is 1 only when some item in this slot is equipped, so the equipped test
        // below cannot match when nothing is worn.
        if (WithMatNum >= 0)
        {
            SlotEquipped = 1;
        }


        // Only buttons 0 to 2 are handled, so TextureButtons must hold at least three, and a Count
        // above 2 leaves every button unselected.
        for (int i = 0; i < 3; i++)
        {
			if (i == Count)
			{
				// The selected button tweens to 0.8 over 0.1 s, turns white and shows its badge;
				// the others snap to 0.6 and turn grey.
				iTween.ScaleTo(this.TextureButtons[i].gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.1f);
				this.TextureButtons[i].GetComponent<Image>().color = Color.white;
                this.TextureButtons[i].transform.GetChild(1).gameObject.SetActive(true);

				// Owned items hide the price. Traced: right after a purchase the badge is still
				// BuySpr, so it becomes UnlockedSpr and the item is not yet worn; the next tap
				// arrives with UnlockedSpr and FromChangeMaterial set, so the badge becomes
				// EqippedSpr and Count is saved as the slot's equipped index. An item matching the
				// saved index shows EqippedSpr directly; unowned items keep BuySpr with the price
				// visible.
				if (MatNum == 1)
				{
					this.TextureButtons[i].transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
					if (WithMatNum == Count && SlotEquipped == 1)
					{
						this.TextureButtons[i].transform.GetChild(1).GetComponent<Image>().sprite = this.EqippedSpr;
					}
					else if (WithMatNum != Count || SlotEquipped != 1)
					{
						if (this.TextureButtons[i].transform.GetChild(1).GetComponent<Image>().sprite == this.BuySpr)
						{
							this.TextureButtons[i].transform.GetChild(1).GetComponent<Image>().sprite = this.UnlockedSpr;
							this.FromChangeMaterial = false;
						}
						else if (this.FromChangeMaterial)
						{
							this.TextureButtons[i].transform.GetChild(1).GetComponent<Image>().sprite = this.EqippedSpr;
							PlayerPrefs.SetInt(StrPref+PrefsSaveCharc, Count);
							this.FromChangeMaterial = false;
						}
					}
				}
			}
			else
			{
				// Deselected buttons go back to the buy badge with the price shown, so each time
				// one is selected its state is rebuilt from PlayerPrefs.
				this.TextureButtons[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				this.TextureButtons[i].GetComponent<Image>().color = Color.grey;
                this.TextureButtons[i].transform.GetChild(1).gameObject.SetActive(false);
                this.TextureButtons[i].transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
				this.TextureButtons[i].transform.GetChild(1).GetComponent<Image>().sprite = this.BuySpr;
				
			}
        }


    }


    /// <summary>
    /// Handles a tap on item Count of the active slot, deciding from the button's badge sprite. If
    /// the badge is not EqippedSpr, the item is bought when its ownership key is -1 and the tokens
    /// suffice, the texture is applied only if the badge was already past BuySpr, and
    /// ScaleSelectedObj completes the state change. If it is EqippedSpr, the equipped index becomes
    /// -1 and the default texture returns. So an unowned item takes one tap to buy, one to equip
    /// and one to remove.
    /// </summary>
    public void ChangeMaterial(int Count)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1f);
        }

        // The total is read once before any purchase and only compared against prices; the
        // deduction goes through TokenManager.
        int toklMon = TokenManager.Instance.GetTotTokens();

            // Marks the ScaleSelectedObj calls below as coming from a tap, which may equip and
            // must not replay the click.
            this.FromChangeMaterial = true;

            if (this.MatToChange == 1)
            {
                if (toklMon >= CostOfHats[Count])
                {

				}
            }
            if (MatToChange == 0)
            {

                if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.EqippedSpr)
                {
                    // Purchase needs the stored flag to be exactly -1. The tokens are taken
                    // through TokenManager, the price is added to the character's running spent
                    // total under TokensForChar, and the flag becomes 1.
                    if (PlayerPrefs.GetInt("GoggleNum_" + this.PrefsSaveCharc + Count) == -1 && toklMon >= CostOfGoggle[Count])
                    {

                        TokenManager.Instance.DeductTokens(CostOfGoggle[Count]);
                        PlayerPrefs.SetInt ("TokensForChar" + this.PrefsSaveCharc, PlayerPrefs.GetInt ("TokensForChar" + this.PrefsSaveCharc) + CostOfGoggle[Count]);
                        PlayerPrefs.SetInt("GoggleNum_" + this.PrefsSaveCharc + Count, 1);
                    }

                    // The badge read here is still the one from before this tap, so a fresh
                    // purchase (badge BuySpr) does not put the goggles on yet; a later tap with
                    // UnlockedSpr does.
                    if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.BuySpr)
                    {
                        this.Goggle.mainTexture = this.GoggleTex[Count];
                        SydetroAnimator.SetTrigger("Shades");
                        if (this.IsYami)
                        {
                            FlurryInterface.SendGenericEvent("Yami_Shades_" + Count.ToString());
                        }
                        else
                        {
                            FlurryInterface.SendGenericEvent("HR_Shades_" + Count.ToString());
                        }
                    }

                    this.ScaleSelectedObj(Count);

                }
                else if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite == this.EqippedSpr)
                {
                    // Storing -1 makes ScaleSelectedObj and SetDafaultTexturtes treat the slot as
                    // empty. Goggles take DefaultTextures[0] through MatToChange, while watch,
                    // shirt, jeans and shoes use fixed indices 5, 2, 3 and 4.
                    PlayerPrefs.SetInt("WithGoggle" + this.PrefsSaveCharc, -1);
                    this.Goggle.mainTexture = this.DefaultTextures[MatToChange];
                    this.FromChangeMaterial = false;
                    this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite = this.UnlockedSpr;
                    if (this.IsYami)
                    {
                        FlurryInterface.SendGenericEvent("Yami_Shades_" + Count.ToString());
                    }
                    else
                    {
                        FlurryInterface.SendGenericEvent("HR_Shades_" + Count.ToString());
                    }
                }


            }

            // The watch, shirt, jeans and shoe branches repeat the same buy, equip and unequip
            // steps with their own keys, textures, animator trigger and event names.
            if (MatToChange == 2)
            {

                if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.EqippedSpr)
                {
                    if (toklMon >= CostOfWatches[Count] && PlayerPrefs.GetInt("WatchesNum_" + this.PrefsSaveCharc + Count) == -1)
                    {
                        TokenManager.Instance.DeductTokens(CostOfWatches[Count]);
                        PlayerPrefs.SetInt ("TokensForChar" + this.PrefsSaveCharc , PlayerPrefs.GetInt ("TokensForChar" + this.PrefsSaveCharc) + CostOfWatches[Count]);
                        PlayerPrefs.SetInt("WatchesNum_" + this.PrefsSaveCharc + Count, 1);
                    }

                    if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.BuySpr)
                    {
                        this.Watch.mainTexture = this.WatchTex[Count];
                        SydetroAnimator.SetTrigger("Watch");
                        if (this.IsYami)
                        {
                            FlurryInterface.SendGenericEvent("Yami_Watch_" + Count.ToString());
                        }
                        else
                        {
                            FlurryInterface.SendGenericEvent("HR_Watch_" + Count.ToString());
                        }

                    }

                    this.ScaleSelectedObj(Count);

                }
                else if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite == this.EqippedSpr)
                {
                    PlayerPrefs.SetInt("WithWatch" + this.PrefsSaveCharc, -1);
                    this.Watch.mainTexture = this.DefaultTextures[5];
                    this.FromChangeMaterial = false;
                    this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite = this.UnlockedSpr;
                    if (this.IsYami)
                    {
                        FlurryInterface.SendGenericEvent("Yami_Watch_" + Count.ToString());
                    }
                    else
                    {
                        FlurryInterface.SendGenericEvent("HR_Watch_" + Count.ToString());
                    }
                }

            }

            if (MatToChange == 3)
            {
                if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.EqippedSpr)
                {
                    // For a non-Yami character, any tap in the shirt slot swaps the jacket model
                    // out for the shirt model, even when nothing is bought or equipped.
                    if (!this.IsYami)
                    {
                        this.JacketObj.SetActive(false);
                        this.ShirtObj.SetActive(true);
                    }
                    if (toklMon >= CostOfShirt[Count] && PlayerPrefs.GetInt("ShirtNum_" + this.PrefsSaveCharc + Count) == -1)
                    {
                        TokenManager.Instance.DeductTokens(CostOfShirt[Count]);
                        PlayerPrefs.SetInt ("TokensForChar" + this.PrefsSaveCharc, PlayerPrefs.GetInt ("TokensForChar" + this.PrefsSaveCharc) + CostOfShirt[Count]);
                        PlayerPrefs.SetInt("ShirtNum_" + this.PrefsSaveCharc + Count, 1);
                    }

                    if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.BuySpr)
                    {
                        this.Shirt.mainTexture = this.ShirtTex[Count];
                        SydetroAnimator.SetTrigger("Tshirt");
                        if (this.IsYami)
                        {
                            FlurryInterface.SendGenericEvent("Yami_Dress_" + Count.ToString());
                        }
                        else
                        {
                            FlurryInterface.SendGenericEvent("HR_Shirt_" + Count.ToString());
                        }
                    }

                    this.ScaleSelectedObj(Count);

                }
                else if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite == this.EqippedSpr)
                {
                    PlayerPrefs.SetInt("WithShirt" + this.PrefsSaveCharc, -1);
                    this.Shirt.mainTexture = this.DefaultTextures[2];
                    this.FromChangeMaterial = false;
                    this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite = this.UnlockedSpr;
                    if (this.IsYami)
                    {
                        FlurryInterface.SendGenericEvent("Yami_Dress_" + Count.ToString());
                    }
                    else
                    {
                        FlurryInterface.SendGenericEvent("HR_Shirt_" + Count.ToString());
                    }
                }


            }

            if (MatToChange == 4)
            {
                if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.EqippedSpr)
                {
                    if (toklMon >= CostOfJean[Count] && PlayerPrefs.GetInt("JeansNum_" + this.PrefsSaveCharc + Count) == -1)
                    {
                        TokenManager.Instance.DeductTokens(CostOfJean[Count]);
                        PlayerPrefs.SetInt ("TokensForChar" + this.PrefsSaveCharc, PlayerPrefs.GetInt ("TokensForChar" + this.PrefsSaveCharc) + CostOfJean[Count]);
                        PlayerPrefs.SetInt("JeansNum_" + this.PrefsSaveCharc + Count, 1);
                    }

                    if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.BuySpr)
                    {
                        this.pant.mainTexture = this.PantTex[Count];
                        SydetroAnimator.SetTrigger("Pant");
                        if (this.IsYami)
                        {
                            FlurryInterface.SendGenericEvent("Yami_Scarf_" + Count.ToString());
                        }
                        else
                        {
                            FlurryInterface.SendGenericEvent("HR_Pant_" + Count.ToString());
                        }
                    }

                    this.ScaleSelectedObj(Count);

                }
                else if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite == this.EqippedSpr)
                {
                    PlayerPrefs.SetInt("WithJean" + this.PrefsSaveCharc, -1);
                    this.pant.mainTexture = this.DefaultTextures[3];
                    this.FromChangeMaterial = false;
                    this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite = this.UnlockedSpr;
                    if (this.IsYami)
                    {
                        FlurryInterface.SendGenericEvent("Yami_Scarf_" + Count.ToString());
                    }
                    else
                    {
                        FlurryInterface.SendGenericEvent("HR_Pant_" + Count.ToString());
                    }
                }


            }

            if (MatToChange == 5)
            {
                if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.EqippedSpr)
                {
                    if (toklMon >= CostOfShoe[Count] && PlayerPrefs.GetInt("ShoeNum_" + this.PrefsSaveCharc + Count) == -1)
                    {
                        TokenManager.Instance.DeductTokens(CostOfShoe[Count]);
                        PlayerPrefs.SetInt ("TokensForChar" + this.PrefsSaveCharc, PlayerPrefs.GetInt ("TokensForChar" + this.PrefsSaveCharc) + CostOfShoe[Count]);
                        PlayerPrefs.SetInt("ShoeNum_" + this.PrefsSaveCharc + Count, 1);
                    }

                    if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite != this.BuySpr)
                    {
                        this.Shoe.mainTexture = this.ShoeTex[Count];
                        SydetroAnimator.SetTrigger("Shoes");
                        if (this.IsYami)
                        {
                            FlurryInterface.SendGenericEvent("Yami__Shoe_" +  Count.ToString());
                        }
                        else
                        {
                            FlurryInterface.SendGenericEvent("HR_Shoe_" + Count.ToString());
                        }
                    }

                    this.ScaleSelectedObj(Count);

                }
                else if (this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite == this.EqippedSpr)
                {
                    PlayerPrefs.SetInt("WithShoe" + this.PrefsSaveCharc, -1);
                    this.Shoe.mainTexture = this.DefaultTextures[4];
                    this.FromChangeMaterial = false;
                    this.TextureButtons[Count].transform.GetChild(1).GetComponent<Image>().sprite = this.UnlockedSpr;
                    if (this.IsYami)
                    {
                        FlurryInterface.SendGenericEvent("Yami__Shoe_" + Count.ToString());
                    }
                    else
                    {
                        FlurryInterface.SendGenericEvent("HR_Shoe_" + Count.ToString());
                    }
                }

            }

        // The jacket slot only switches models and stores IsShirt as 0 for this character; no
        // purchase or texture change happens.
        if (MatToChange == 6)
        {
            if (!this.IsYami)
            {
                this.JacketObj.SetActive(true);
                this.ShirtObj.SetActive(false);
            }
            PlayerPrefs.SetInt("IsShirt" + this.PrefsSaveCharc, 0);
        }
        // Refreshes the label at once rather than waiting for Update to see the changed total.
        this.NumbrOfTokens.text = TokenManager.Instance.GetTotTokens().ToString();
    }

    /// <summary>
    /// Does the same model swap and IsShirt save as the jacket slot in ChangeMaterial, but without
    /// the IsYami check.
    /// </summary>
    public void ChangeShirtToHudi()
    {
        this.JacketObj.SetActive(true);
        this.ShirtObj.SetActive(false);
        PlayerPrefs.SetInt("IsShirt" + this.PrefsSaveCharc, 0);
    }


    /// <summary>
    /// Selects a slot and puts that slot's icon sprites on the first N buttons, where N is the
    /// length of the slot's sprite array, so TextureButtons must be at least that long. The array
    /// sized from MatIndividualCnt is kept only for indices outside 0 to 6, where its entries are
    /// null sprites.
    /// </summary>
    public void SelectObjToChange(int ObjCnt)
    {
        this.MatToChange = ObjCnt;

        Sprite[] Ico = new Sprite[MatIndividualCnt[ObjCnt]];

        if (ObjCnt == 2)
        {
            Ico = this.WatchSpr;
        }

        if (ObjCnt == 1)
        {
            Ico = this.HatSpr;
        }

        if (ObjCnt == 3)
        {
            Ico = this.ShirtSpr;
        }

        if (ObjCnt == 4)
        {
            Ico = this.PantSpr;
        }

        if (ObjCnt == 5)
        {
            Ico = this.ShoeSpr;
        }

        if (ObjCnt == 0)
        {
            Ico = this.GoggleSpr;
        }

        if (ObjCnt == 6)
        {
            Ico = this.JacketSpr;
        }

        for (int i = 0; i < Ico.Length; i++)
        {
            this.TextureButtons[i].transform.GetChild(0).GetComponent<Image>().sprite = Ico[i];
        }

			// Clearing the flag and passing -1 deselects every button and resets each badge to
			// BuySpr.
			this.FromChangeMaterial = false;
			this.ScaleSelectedObj(-1);
    }


    /// <summary>
    /// A general highlight for any button set: the selected one tweens to 0.8 over 0.5 s and turns
    /// white, and the rest snap to 0.6 and grey. No badges or PlayerPrefs are touched, and a
    /// SelectedIndex outside the array leaves all unselected.
    /// </summary>
    public void ScaleSelectedObj(Button[] Objects, int SelectedIndex)
    {
        for (int i = 0; i < Objects.Length; i++)
        {
            if (i == SelectedIndex)
            {
                iTween.ScaleTo(Objects[i].gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.5f);
                Objects[i].GetComponent<Image>().color = Color.white;
            }
            else
            {
                Objects[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                Objects[i].GetComponent<Image>().color = Color.grey;
            }
        }
    }

    /// <summary>
    /// Activates only the object at CheckNum and deactivates the rest; a CheckNum of -1 deactivates
    /// them all.
    /// </summary>
    public void ResetGoggleWatchObj(GameObject[] ObjToChange, int CheckNum)
    {
        for (int i = 0; i < ObjToChange.Length; i++)
        {
            if (i == CheckNum)
            {
                ObjToChange[i].SetActive(true);
            }
            else
            {
                ObjToChange[i].SetActive(false);
            }
        }
    }


    /// <summary>
    /// Shows buttons 0 to Count+1 and hides the rest. The first and last shown stay active but have
    /// both images disabled, so they draw nothing. For Count 3, buttons 0 to 4 are active, only 1
    /// to 3 are visible, and 5 onward are hidden.
    /// </summary>
    public void ChangeObjectsCount(int Count)
    {
        for (int i = 0; i < this.TextureButtons.Length; i++)
        {
            if (i > Count + 1)
            {
                this.TextureButtons[i].gameObject.SetActive(false);
            }
            else
            {
                this.TextureButtons[i].gameObject.GetComponent<Image>().enabled = true;
                this.TextureButtons[i].transform.GetChild(0).GetComponent<Image>().enabled = true;
                this.TextureButtons[i].gameObject.SetActive(true);
                if (i == 0 || i == Count + 1)
                {
                    this.TextureButtons[i].gameObject.GetComponent<Image>().enabled = false;
                    this.TextureButtons[i].transform.GetChild(0).GetComponent<Image>().enabled = false;
                }

            }
        }
        // The SnapVerical component on this object's second child is reset after the button set
        // changes, so it starts from the new layout.
        this.transform.GetChild(1).GetComponent<SnapVerical>().ResetOnStart();
    }

    /// <summary>
    /// Acts only while Menu reports the customisation page. The tapped object's sprite name picks
    /// the character: Toggle_yami shows the Yami model and panel and hides Sydetro's, Toggle_rohan
    /// does the reverse, and any other name changes nothing.
    /// </summary>
    public void ToggleCharacter(GameObject Charc)
    {
        if (Menu.Instance.InPage == Menu.PageStatus.Customisation)
        {
            if (SoundManager.SharedInstance != null)
            {
                SoundManager.SharedInstance.PlayClip("auButtonClick", 1f);
            }

            if (Charc.GetComponent<Image>().sprite.name == "Toggle_yami")
            {
                this.SydetroCha.SetActive(false);
                this.YamiChar.SetActive(true);
                this.YamiCustom.SetActive(true);
                this.SydetroCustom.SetActive(false);
            }
            else if (Charc.GetComponent<Image>().sprite.name == "Toggle_rohan")
            {
                this.YamiCustom.SetActive(false);
                this.SydetroCustom.SetActive(true);
                this.SydetroCha.SetActive(true);
                this.YamiChar.SetActive(false);
            }
        }
       
    }

}
