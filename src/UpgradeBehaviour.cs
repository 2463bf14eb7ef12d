/*
 * Drives an upgrade panel where the player picks one of two weapons, previews its next-level stats
 * and material cost, and spends materials to raise its level. Start walks the panel's child
 * hierarchy once to cache the bar, feedback text, slot, cost and selection objects, then builds a
 * two-row navigation grid. Each frame either advances a running upgrade or handles axis navigation
 * and Submit. Submit on the upgrade button starts a timed fill only when CheckRequirements last
 * found enough materials. UpdateUpgradeType is the shared refresh path: it redraws the icon and
 * highlight, then UpdateStats and CheckRequirements recompute the preview text and the amounts to
 * remove.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBehaviour : MonoBehaviour
{
    public enum UpgradeTypes
    {
        SWORD,
        SHURIKEN
    }
    /// <summary>
    /// Tint applied to the chosen entry in the equipment list; the other entry gets
    /// _unselectedColor, which FillEquipmentSelections captures from the first entry's starting
    /// color.
    /// </summary>
    private Color _selectedColor = new Color(0.26f, 0.035f, 0.035f, 1.0f);
    private Color _unselectedColor;
    private GameObject _upgradeSelection;
    private GameObject _currentSelection;
    /// <summary>
    /// Jagged grid of selectable objects indexed [row][column], built by CreateNavigationAbility;
    /// row 0 holds the two equipment entries and row 1 repeats the upgrade button in both columns.
    /// </summary>
    private GameObject[][] _navigationSelections;
    private int _navRow;
    private int _navColumn;
    /// <summary>
    /// Fill fraction of the upgrade bar, advanced by UpgradeEquipment and set back to zero by
    /// ResetUpgradeBar.
    /// </summary>
    private float _upgradeProgress;
    private GameObject _currentSlot;
    private GameObject _feedbackText;
    private GameObject _upgradeBar;
    private GameObject _upgradeRequirements;
    private List<GameObject> _equipmentSelections = new List<GameObject>();
    /// <summary>
    /// Maps each stat row's name (such as "Weapon", "Min Damage", "Max Damage") to the object whose
    /// children hold the current and upgraded text.
    /// </summary>
    private Dictionary<string, GameObject> _statPanel = new Dictionary<string, GameObject>();
    /// <summary>
    /// While true, Update runs only the upgrade timer, so navigation and Submit are ignored until
    /// the upgrade finishes.
    /// </summary>
    private bool _isUpgrading;
    private bool _isRequirementsMet;
    /// <summary>
    /// Material counts charged when an upgrade completes. Only CheckRequirements sets them, and
    /// only when the requirement is met, so they always belong to the last level that passed the
    /// check.
    /// </summary>
    private int removeBlue;
    private int removePink;
    /// <summary>
    /// Latches after one move so a held axis moves the selection once per press rather than every
    /// frame.
    /// </summary>
    private bool _isNavigating = false;
    /// <summary>
    /// Starting choice can be set on the component; Start refreshes the whole panel from it.
    /// </summary>
    public UpgradeTypes upgradeType;
    void Start()
    {
        InitializeInformation();
    }
    void Update()
    {
        if(_isUpgrading == true)
        {
            UpgradeEquipment();
            return;
        }

        CheckPanelActivation();
        CheckNavigation();
    }
    /// <summary>
    /// Navigation is edge-triggered. Navigate runs only on the first frame any axis leaves zero,
    /// and the latch clears only when both axes return to zero; for example, holding Right moves
    /// one column however long it is held.
    /// </summary>
    private void CheckNavigation()
    {
        if(Input.GetAxisRaw("Vertical") != 0 || Input.GetAxisRaw("Horizontal") != 0)
        {
            if(_isNavigating == false)
            {
                Navigate();
                _isNavigating = true;
            }
        }
        else
        {
            _isNavigating = false;
        }
    }
    /// <summary>
    /// Moves the cursor one step, wrapping at each edge, and hands the old and new objects to the
    /// UI manager for highlighting. Horizontal wins over vertical when both are held, and a
    /// negative vertical value moves down to a higher row index.
    /// </summary>
    private void Navigate()
    {
        GameObject previousSelect = _navigationSelections[_navRow][_navColumn];
        if(Input.GetAxisRaw("Horizontal") < 0)
        {
            _navColumn--;
        }
        else if(Input.GetAxisRaw("Horizontal") > 0)
        {
            _navColumn++;
        }
        else if (Input.GetAxisRaw("Vertical") < 0)
        {
            _navRow++;
        }
        else if (Input.GetAxisRaw("Vertical") > 0)
        {
            _navRow--;
        }

        // Rows wrap first, so the column check below uses the length of the row actually landed
        // on; from row 0, pressing up gives row -1, which wraps to row 1.
        if (_navRow < 0)
        {
            _navRow = _navigationSelections.Length - 1;
        }
        else if (_navRow > _navigationSelections.Length-1)
        {
            _navRow = 0;
        }

        // With both rows two wide, column 2 wraps to 0 and column -1 wraps to 1.
        if(_navColumn < 0)
        {
            _navColumn = _navigationSelections[_navRow].Length - 1;
        }
        else if(_navColumn > _navigationSelections[_navRow].Length-1)
        {
            _navColumn = 0;
        }

        // When no axis is held, as in the call from CreateNavigationAbility, the indices are
        // unchanged and this just reselects the current cell.
        _currentSelection = _navigationSelections[_navRow][_navColumn];

        GameManager.instance.uiManager.NavigateInterface(previousSelect, _currentSelection, false );
        GameManager.instance.audioManager.PlaySound("MenuNavigate");


    }

    private void CheckPanelActivation()
    {
        if (Input.GetButtonDown("Submit"))
        {
            Use(_currentSelection);
        }
    }
    /// <summary>
    /// Dispatches on the selected object's name, so these cases must match the names of the objects
    /// in the grid; a name with no case only plays the select sound.
    /// </summary>
    private void Use(GameObject obj)
    {
        GameManager.instance.audioManager.PlaySound("ButtonSelect");
        switch (obj.name)
        {
            case "UpgradeBacking":
                // Relies on the flag left by the most recent CheckRequirements, which runs on
                // every UpdateUpgradeType call.
                if(_isRequirementsMet == true)
                {
                    _isUpgrading = true;
                    GameManager.instance.audioManager.PlaySound("WeaponUpgrading");
                    GameManager.instance.uiManager.UIConsole("Upgrading Equipment...", Color.yellow, FontStyle.Bold);
                }
                else
                {
                    string feedback = "Not enough materials, unable to upgrade equipment";
                    SetFeedbackText(feedback, Color.red);
                }
                break;
            // Switching weapons refreshes icon, stats and cost first, so the feedback text below
            // is rebuilt from the new upgradeType.
            case "Sword":
                UpdateUpgradeType(UpgradeTypes.SWORD);
                ResetFeedbackText();
                break;
            case "Shuriken":
                UpdateUpgradeType(UpgradeTypes.SHURIKEN);
                ResetFeedbackText();
                break;
        }
    }
    /// <summary>
    /// Called every frame while _isUpgrading is set. At 0.6 per second the bar fills from 0 to 1 in
    /// about 1.67 seconds. On the frame it reaches 1, the level is raised, the stored material
    /// amounts are removed and the panel is refreshed for the next level.
    /// </summary>
    private void UpgradeEquipment()
    {
        string feedbackText = null;
        string type = null;
        int level = 0;
        float upgradeSpeed = 0.6f;

        _upgradeProgress += upgradeSpeed * Time.deltaTime;
        _upgradeBar.GetComponent<Image>().fillAmount = _upgradeProgress;
        feedbackText = "Upgrading Equipment... ";
        SetFeedbackText(feedbackText, Color.yellow);
        // Progress may overshoot 1 by up to one frame's step; ResetUpgradeBar clears it back to
        // zero.
        if (_upgradeProgress >= 1)
        {
            _isUpgrading = false;
            switch (upgradeType)
            {
                case UpgradeTypes.SWORD:
                    // Incrementing through the property setter also adds one damage step and
                    // re-evaluates rarity in WeaponManager.
                    GameManager.instance.weaponManager.MeleeLevel++;
                    type = "Sword";
                    level = GameManager.instance.weaponManager.MeleeLevel;
                    break;
                case UpgradeTypes.SHURIKEN:
                    GameManager.instance.weaponManager.RangeLevel++;
                    type = "Shuriken";
                    level = GameManager.instance.weaponManager.RangeLevel;
                    break;

            }
            ResetUpgradeBar();
            feedbackText = "Successfully upgraded " + type + " to +" + level;
            SetFeedbackText(feedbackText, Color.green);
            GameManager.instance.uiManager.UIConsole(feedbackText, Color.green, FontStyle.BoldAndItalic);

            Inventory playerInventory = GameManager.instance.player.inventory;
            // Removes the amounts stored by CheckRequirements before the refresh below recomputes
            // them for the next level.
            playerInventory.RemoveItem(20, removeBlue);
            playerInventory.RemoveItem(21, removePink);

            // Refreshes stats and cost for the new level, so the next press checks the next
            // level's price; after reaching +2, the cost becomes 6 and 3.
            UpdateUpgradeType(upgradeType);

           
            GameObject particle = Resources.Load<GameObject>("FeedbackParticles/Particle_UpgradeComplete");
            GameObject upgradeParticleInstance = Instantiate(particle, GameManager.instance.player.gameObject.transform.position, Quaternion.identity);
            GameManager.instance.audioManager.PlaySound("WeaponUpgrade"); 
            // The spawned effect is handed to DestroyBehaviour with a 3 second fade so it removes
            // itself.
            upgradeParticleInstance.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, 3f);
        }
    }
    /// <summary>
    /// Central refresh: stores the choice, swaps the slot icon, highlights the chosen entry and
    /// colours the slot outline by the weapon's rarity, then cascades into UpdateStats and
    /// CheckRequirements. Index 0 of _equipmentSelections is treated as the sword and index 1 as
    /// the shuriken.
    /// </summary>
    private void UpdateUpgradeType(UpgradeTypes type)
    {
        upgradeType = type;
        Sprite sprite = null;
        // The slot's first child holds the weapon icon; its second child holds the stat panels
        // read in SetEquipmentStats.
        Image icon = _currentSlot.transform.GetChild(0).gameObject.GetComponent<Image>();
        Color color = new Color();
        
        switch (upgradeType)
        {
            case UpgradeTypes.SWORD:
                sprite = Resources.Load<Sprite>("UpgradeInterface/Sword");
                _equipmentSelections[0].GetComponent<Image>().color = _selectedColor;
                _equipmentSelections[1].GetComponent<Image>().color = _unselectedColor;
                color = GameManager.instance.itemManager.GetRarityColor(GameManager.instance.weaponManager.GetWeaponRarity("melee"));
                break;
            case UpgradeTypes.SHURIKEN:
                sprite = Resources.Load<Sprite>("UpgradeInterface/Shuriken");
                _equipmentSelections[0].GetComponent<Image>().color = _unselectedColor;
                _equipmentSelections[1].GetComponent<Image>().color = _selectedColor;
                color = GameManager.instance.itemManager.GetRarityColor(GameManager.instance.weaponManager.GetWeaponRarity("range"));
                break;
        }
        _currentSlot.GetComponent<Outline>().effectColor = color;
        icon.sprite = sprite;
        UpdateStats(upgradeType);

    }
    /// <summary>
    /// Fills each stat row's child 0 with the current value and child 2 with the value after one
    /// more level. With level 3, min damage 10 and a min increment of 2, the rows read +3 to +4 and
    /// 10 to 12.
    /// </summary>
    private void UpdateStats(UpgradeTypes type)
    {
        int level = 0;
        int currentMin = 0;
        int currentMax = 0;
        int increaseMin = 0;
        int increaseMax = 0;

        GameObject weaponStats = _statPanel["Weapon"];
        Text currentEquipmentText = weaponStats.transform.GetChild(0).gameObject.GetComponent<Text>();
        Text upgradedEquipmentText = weaponStats.transform.GetChild(2).gameObject.GetComponent<Text>();

        GameObject minDamageStats = _statPanel["Min Damage"];
        Text currentMinText = minDamageStats.transform.GetChild(0).gameObject.GetComponent<Text>();
        Text upgradedMinText = minDamageStats.transform.GetChild(2).gameObject.GetComponent<Text>();

        GameObject maxDamageStats = _statPanel["Max Damage"];
        Text currentMaxText = maxDamageStats.transform.GetChild(0).gameObject.GetComponent<Text>();
        Text upgradedMaxText = maxDamageStats.transform.GetChild(2).gameObject.GetComponent<Text>();

        switch (type)
        {
            case UpgradeTypes.SWORD:

                level = GameManager.instance.weaponManager.MeleeLevel;
                currentMin = GameManager.instance.weaponManager.GetMeleeDamage("min");
                currentMax = GameManager.instance.weaponManager.GetMeleeDamage("max");
                increaseMin = GameManager.instance.weaponManager.meleeMinIncreament;
                increaseMax = GameManager.instance.weaponManager.meleeMaxIncreament;
                break;
            case UpgradeTypes.SHURIKEN:
                level = GameManager.instance.weaponManager.RangeLevel;
                currentMin = GameManager.instance.weaponManager.GetRangeDamage("min");
                currentMax = GameManager.instance.weaponManager.GetRangeDamage("max");
                increaseMin = GameManager.instance.weaponManager.rangeMinIncreament;
                increaseMax = GameManager.instance.weaponManager.rangeMaxIncreament;
                break;
        }
        currentEquipmentText.text = "+" + level.ToString();
        upgradedEquipmentText.text = "+" + (level+1).ToString();

        currentMinText.text = currentMin.ToString();
        upgradedMinText.text = (currentMin + increaseMin).ToString();

        currentMaxText.text = currentMax.ToString();
        upgradedMaxText.text = (currentMax + increaseMax).ToString();

        // The material cost depends on the level, so it is recomputed every time the stats are.
        CheckRequirements(level);
    }
    /// <summary>
    /// Cost grows linearly with the level being reached: item 20 needs twice the next level and
    /// item 21 needs the next level itself, so at level 1 the upgrade to +2 needs 4 and 2. A
    /// missing inventory entry counts as zero.
    /// </summary>
    private void CheckRequirements(int level)
    {
        Inventory playerInventory = GameManager.instance.player.inventory;
        int requireBlue = (level + 1) * 2;
        int requirePink = (level + 1);
        int currentBlue = 0;
        int currentPink = 0;

        if(playerInventory.itemsList.ContainsKey(20) == true)
        {
            currentBlue = playerInventory.itemsList[20];
        }
        if (playerInventory.itemsList.ContainsKey(21) == true)
        {
            currentPink = playerInventory.itemsList[21];
        }

        // Each cost row's third child is the text showing have/need, e.g. "3/4".
        Text req_Blue = _upgradeRequirements.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.GetComponent<Text>();
        Text req_Pink = _upgradeRequirements.transform.GetChild(1).gameObject.transform.GetChild(2).gameObject.GetComponent<Text>();
        req_Blue.text = currentBlue + "/" + requireBlue;
        req_Pink.text = currentPink + "/" + requirePink;

        // Both counts must be met before the amounts are stored for removal. Otherwise each short
        // row turns red on its own while a satisfied row stays white.
        if(currentBlue >= requireBlue && currentPink >= requirePink)
        {
            req_Blue.color = Color.white;
            req_Pink.color = Color.white;
            _isRequirementsMet = true;
            removeBlue = requireBlue;
            removePink = requirePink;
        }
        else
        {
            _isRequirementsMet = false;
            if(currentBlue < requireBlue)
            {
                req_Blue.color = Color.red;
            }
            else
            {
                req_Blue.color = Color.white;
            }
            if(currentPink < requirePink)
            {
                req_Pink.color = Color.red;
            }
            else
            {
                req_Pink.color = Color.white;
            }
        }

    }

    /// <summary>
    /// Walks only the direct children of the "Backing" child and caches the objects it recognises
    /// by name, skipping any others. The calls after the loop depend on these references, so their
    /// order matters: SetEquipmentStats needs _currentSlot, ResetUpgradeBar needs _upgradeBar,
    /// CreateNavigationAbility needs the equipment list and upgrade button, and UpdateUpgradeType
    /// needs all of them.
    /// </summary>
    private void InitializeInformation()
    {
        foreach (RectTransform child in transform) //Fill panels info
        {
            string childName = child.gameObject.name;
            if (childName == "Backing")
            {
                foreach (RectTransform subChild in child.gameObject.transform)
                {
                    string subChildName = subChild.gameObject.name;
                    switch (subChildName)
                    {
                        case "UpgradeBar":
                            {
                                // The fill image is the first child of the bar object, not the bar
                                // itself.
                                _upgradeBar = subChild.gameObject.transform.GetChild(0).gameObject;
                                break;
                            }                       
                        case "SelectEquipment":
                            {        
                                FillEquipmentSelections(subChild.gameObject.transform);
                                break;
                            }
                        case "UpgradeBacking":
                            {
                                _upgradeSelection = subChild.gameObject;
                                break;
                            }
                        case "Feedback Text":
                            {
                                _feedbackText = subChild.gameObject;
                               
                                // Shows the selected weapon's label as soon as the text object is
                                // found, using whatever upgradeType the component started with.
                                ResetFeedbackText();
                                break;
                            }
                        case "Current Equipment Slot":
                            {
                                _currentSlot = subChild.gameObject;
                                break;
                            }
                        case "ReinforceCosts":
                            {
                                _upgradeRequirements = subChild.gameObject;
                                break;
                            }
                    }
                }
            }
        }
        SetEquipmentStats();
        ResetUpgradeBar();
        CreateNavigationAbility();
        UpdateUpgradeType(upgradeType);
        GameManager.instance.uiManager.isInterfaceMode = true;
        GameManager.instance.uiManager.isOptionMode = true;
    }

    /// <summary>
    /// Collects the children of the "Selectables" child in hierarchy order, which fixes the sword
    /// and shuriken indices used elsewhere. The unselected tint is read from the first entry, so at
    /// least one entry must exist.
    /// </summary>
    private void FillEquipmentSelections(Transform selections)
    {
        foreach(RectTransform child in selections)
        {
            if(child.gameObject.name == "Selectables")
            {
                foreach(RectTransform selectOption in child.gameObject.transform)
                {
                    _equipmentSelections.Add(selectOption.gameObject);
                }
            }
        }
        _unselectedColor = _equipmentSelections[0].GetComponent<Image>().color;
    }
    /// <summary>
    /// Builds a 2x2 grid: row 0 holds the first two equipment entries and both cells of row 1 point
    /// to the upgrade button, so left or right on that row keeps the same object selected. With no
    /// axis held, the final Navigate call selects cell [0][0] and highlights it through the UI
    /// manager.
    /// </summary>
    private void CreateNavigationAbility()
    {
        int rowAmount = 2;
        _navigationSelections = new GameObject[rowAmount][];
        for (int i = 0; i < _navigationSelections.Length; i++)
        {
            // Each row's width reuses rowAmount, so the grid is square and needs at least two
            // equipment entries.
            _navigationSelections[i] = new GameObject[rowAmount];
            switch (i)
            {
                case 0:
                    {
                        for (int j = 0; j < _navigationSelections[i].Length; j++)
                        {
                            _navigationSelections[i][j] = _equipmentSelections[j];
                        }
                        break;
                    }  
                case 1:
                    {
                        for (int j = 0; j < _navigationSelections[i].Length; j++)
                        {
                            _navigationSelections[i][j] = _upgradeSelection;
                        }
                        break;
                    }
            }
        }
        Navigate();
    }
    private void ResetUpgradeBar()
    {
        // Clearing progress here means each upgrade starts from an empty bar and takes a full
        // fill.
        _upgradeProgress = 0;
        _upgradeBar.GetComponent<Image>().fillAmount = _upgradeProgress;
    }
    /// <summary>
    /// Rebuilds the idle label from the current level, e.g. "Equipment Selected: Sword +3".
    /// </summary>
    private void ResetFeedbackText()
    {
        string feedbackText = null;
        switch (upgradeType)
        {
            case UpgradeTypes.SWORD:
                feedbackText = "Equipment Selected: Sword +" + GameManager.instance.weaponManager.MeleeLevel;
                break;
            case UpgradeTypes.SHURIKEN:
                feedbackText = "Equipment Selected: Shuriken +" + GameManager.instance.weaponManager.RangeLevel;
                break;
        }
        SetFeedbackText(feedbackText, Color.white);
    }
    /// <summary>
    /// Registers each stat row under its own name, storing the row's first child. Dictionary.Add
    /// throws on a repeated key, so row names must be unique.
    /// </summary>
    private void SetEquipmentStats()
    {
        GameObject statPanels = _currentSlot.transform.GetChild(1).gameObject;
        foreach(RectTransform child in statPanels.transform)
        {
            GameObject stats = child.gameObject.transform.GetChild(0).gameObject;
            _statPanel.Add(child.name, stats);
        }
    }
    /// <summary>
    /// Text and colour are always set together, so an earlier colour such as red for missing
    /// materials never lingers on new text.
    /// </summary>
    private void SetFeedbackText(string text,Color col)
    {
        _feedbackText.GetComponent<Text>().text = text;
        _feedbackText.GetComponent<Text>().color = col;
    }
}
