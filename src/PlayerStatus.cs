/*
 * Tracks the player's state during a level: the items they hold and the one loaded for use, the
 * tile they have selected, pause, restart and level loading, and a set of sound cues. A lazily
 * found singleton gives other systems access. Held items live in three places that AddItem,
 * ItemUsed and ClearItems keep in step: the Item list, the per-button data, and the slots of the
 * item menu. Touches reach TileTouch and BlockObjectTouch, mouse presses on the item camera are
 * read each frame in Update, and a loaded item is unloaded by ClearItem.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controls what the player is currently doing
/// </summary>
/// 
[AddComponentMenu("Managers/Status/Player Status")]
public class PlayerStatus : MonoBehaviour
{
    /// <summary>
    /// The singleton instance
    /// </summary>
    private static PlayerStatus mInstance = null;
    /// <summary>
    /// Capacity of the item menu: ClearItems builds this many empty slots, AddItem refuses items
    /// beyond it, and slot indexes run from 0 to MaxItems - 1.
    /// </summary>
    public int MaxItems;
    /// <summary>
    /// Items currently held, in the order they were added; entries are taken from and given back to
    /// ItemManager.
    /// </summary>
    private List<Item> mPlayerItems = null;
    /// <summary>
    /// Item type strings saved by SetItemSnapShot and rebuilt into items by LoadItemSnapShot, or
    /// carried across a full level reload through GlobalData.RestartBlockStrings.
    /// </summary>
    private List<string> mPlayerItemSnapShots = null;

    /// <summary>
    /// The vignette graphics, scaled to the screen aspect
    /// </summary>
    public GameObject Vignette = null;

    public UIButton PauseButton = null;
    public string WinMusicCue;
    public string VictoryCue;
    public string LoseMusicCue;
    public string DefeatCue;

    public AudioClip NewItemClip = null;
    public AudioClip NewMegaItemClip = null;
    public AudioClip ItemLoadedClip = null;

    public UIScrollList ItemMenu = null;
    public UIButton CancelButton = null;
    public UIListButton EmptyItemButton = null;
    public Camera ItemCamera = null;
    /// <summary>
    /// One entry per held item that has a menu button, tying the button and item to the menu slot
    /// index it occupies.
    /// </summary>
    private List<ItemButtonData> ButtonData = null;

    public string NewItemVO;

    /// <summary>
    /// Slots held for items not yet added; counted only by ItemsFull and reset to zero by
    /// ClearItems.
    /// </summary>
    int mReservedItems = 0;

    /// <summary>
    /// Left mouse button state from the previous frame, so DoItemCamera can tell press, hold and
    /// release apart.
    /// </summary>
    bool mLeftMouseButton = false;
    /// <summary>
    /// Button under the cursor when the press began; cleared if the cursor leaves it, so a click
    /// only counts when press and release land on the same button.
    /// </summary>
    UIButton mPressedButton = null;
    RaycastHit mHit = new RaycastHit();
    /// <summary>
    /// Menu slot of the loaded item, or -1 when none is loaded; DoDefaultKeys compares against it
    /// to toggle a slot.
    /// </summary>
    int mCurrentItemIndex = -1;
    Item mCurrentItem = null;
    /// <summary>
    /// Grid indexes under the active cursor, refreshed on each UseItemOnTile call.
    /// </summary>
    List<int> mItemIndexes = null;

    /// <summary>
    /// For tracking double clicks on tiles and blockObjects
    /// </summary>
    Tile mLastTileTouch = null;
    /// <summary>
    /// Time.timeSinceLevelLoad of the last recorded touch, or 0 after a touch handled without an
    /// item.
    /// </summary>
    float mLastTouchTime = 0;
    /// <summary>
    /// Double-click window in seconds, copied from GlobalData.DoubleClickSpeed in Start.
    /// </summary>
    float mClickDelayTime = 0;
    /// <summary>
    /// True while an item was loaded by dragging its button rather than clicking it; in that case
    /// the menu stays visible and ButtonReleased unloads the item.
    /// </summary>
    bool mDraggingItem = false;
    /// <summary>
    /// Time.time of the last click on an item button; ButtonReleased compares it with the current
    /// frame's time.
    /// </summary>
    float mButtonReleaseTime = -1;

    /// <summary>
    /// The tile being hovered over
    /// </summary>
    Tile mCurrentHighlightTile = null;

    /// <summary>
    /// The last block object touched
    /// </summary>
    BlockObject mLastBlockObjectTouch = null;

    public AudioClip CursorInvalidSelect = null;
    public AudioClip CursorValidSelect = null;
    public string SwapTilesCue;

    /// <summary>
    /// Grid index of the selected tile, -1 after DeselectCurrentTile; only meaningful while
    /// mTileSelected is true.
    /// </summary>
    int mSelectIndex = 0;
    /// <summary>
    /// Set by SelectTile and by targeting with an item; Update drops the selection when the tile
    /// becomes unusable.
    /// </summary>
    bool mTileSelected = false;
    bool mDebugMode = false;
    public string BlockMoveCue;
    public string NewTilesCue;
    public string HelpMeMaleCue;
    public string HelpMeFemaleCue;

    void Awake()
    {
        // The lists are built here rather than in Start so that an instance created by the
        // Singleton getter has them ready before any call.
        mPlayerItems = new List<Item>(8);
        mPlayerItemSnapShots = new List<string>(8);
        ButtonData = new List<ItemButtonData>(8);
        Debug.Log("Awake PlayerStatus");

    }

    void OnDisable()
    {
        Debug.Log("PlayerStatus - OnDisable");

    }

    /// <summary>
    /// Access this object via this property
    /// </summary>
    public static PlayerStatus Singleton
    {
        // Reuses the cached instance, otherwise searches the scene, and only as a last resort
        // creates a new object carrying the component.
        get
        {
            if (!mInstance)
            {
                mInstance = FindObjectOfType(typeof(PlayerStatus)) as PlayerStatus;
                if (!mInstance)
                {
                    // A component made this way runs Awake inside AddComponent, so its lists
                    // exist, but its inspector fields such as ItemMenu and the audio clips are
                    // unset.
                    GameObject container = new GameObject();
                    container.name = "PlayerStatusContainer";
                    mInstance = container.AddComponent<PlayerStatus>();
                }
            }
            
            return mInstance;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Menu orientation and pause wiring are set before ClearItems fills the menu with empty
        // slots, which must happen before any item is added to a slot.
        SetButtonLocations();
        SetupPauseMenuDelegates();

        // ClearItems builds MaxItems empty buttons; AddItem then replaces slots by index, so the
        // restore below depends on this running first.
        ClearItems();

        // A restart that reloaded the level gives back the items held when the block began, and
        // keeps them as the block's snapshot.
        if (GlobalData.RestartBlockStrings != null)
        {
            mPlayerItemSnapShots.AddRange(GlobalData.RestartBlockStrings);
            foreach (string itemType in GlobalData.RestartBlockStrings)
            {
                AddItem(itemType);
            }
        }
        // Read once per scene load, so changes to GlobalData.DoubleClickSpeed during play are not
        // picked up here.
        mClickDelayTime = GlobalData.DoubleClickSpeed;

        Vector3 vignetteScale = Vignette.transform.localScale;

        // Only the x scale changes with camera aspect: 4:3 gives 1.33 and x 0.5, 16:10 gives 1.6
        // and x 0.6, 16:9 gives 1.78 and x 0.625.
        if (Camera.main.aspect < 1.4f) // iPad 
        {
            Vignette.transform.localScale = new Vector3(0.5f, vignetteScale.y, vignetteScale.z);
        }
        else if (Camera.main.aspect < 1.65f) // 16 by 10
        {
            Vignette.transform.localScale = new Vector3(0.6f, vignetteScale.y, vignetteScale.z);
        }
        else // 16 by 9
        {
            Vignette.transform.localScale = new Vector3(0.625f, vignetteScale.y, vignetteScale.z);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The selected tile can change under the player, for example by being swapped or locked,
        // so each frame the selection is dropped if that slot is empty, unmovable or locked; while
        // an item is loaded the selection is left alone.
        if (mTileSelected && mCurrentItem == null)
        {
            if (GridManager.Singleton.CurrentGrid.GridTiles[mSelectIndex] == null ||
                !GridManager.Singleton.CurrentGrid.GridTiles[mSelectIndex].Blueprint.PlayerCanMove ||
                GridManager.Singleton.CurrentGrid.GridTiles[mSelectIndex].IsLocked)
            {
                DeselectCurrentTile();
            }
        }

        // Keyboard input is handled before the item camera's mouse input in the same frame.
        DoDefaultKeys();
        DoItemCamera();
    }

    #region Pause Menu Button Methods
    /// <summary>
    /// Adjusts location based on the button orientation
    /// </summary>
    void SetPauseButtonLocation()
    {
        switch (GlobalData.ButtonOrientation)
        {
            case ButtonOrientation.Left:
            case ButtonOrientation.Top:
            default:
                break;
        }
    }
    void SetupPauseMenuDelegates()
    {
        SetPauseButtonLocation();

        if (PauseButton != null)
        {
            // The pause button calls back by method name on this component, so renaming
            // PauseButtonDelegate breaks the link.
            PauseButton.scriptWithMethodToInvoke = this;
            PauseButton.methodToInvoke = "PauseButtonDelegate";
        }
    }

    public void PauseButtonDelegate()
    {
        if (CursorValidSelect != null && CameraDolly.Singleton.AudioSource != null)
        {
            CameraDolly.Singleton.AudioSource.PlayOneShot(CursorValidSelect);
        }

        // Entering the pause menu hides the whole in-game HUD; GameResumed brings it back.
        GameMenuManager.Singleton.PauseMenuEnter();
        PauseButton.gameObject.SetActiveRecursively(false);
        ItemMenu.gameObject.SetActiveRecursively(false);
        CancelButton.gameObject.SetActiveRecursively(false);
    }

    public void ResumeButtonDelegate()
    {
        // PauseMenuExit is given "GameResumed" as a method name, which leads to GameResumed below
        // being run on exit.
        GridManager.Singleton.UnpauseGame();
        GameMenuManager.Singleton.PauseMenuExit("GameResumed");
    }

    public void GameResumed()
    {
        Debug.Log("Resuming game");

        if (PauseButton != null)
        {
            PauseButton.gameObject.SetActiveRecursively(true);
        }

        // Kind of hacky here...if no item is loaded (and no tiles are selected) show the items
        // otherwise show the item cancel
        if (mCurrentItem == null)
        {
            ItemMenu.gameObject.SetActiveRecursively(true);
        }
        else
        {
            CancelButton.gameObject.SetActiveRecursively(true);
        }

        // The menu is re-placed against its camera after reactivation, as SetButtonLocations does
        // at start.
        EZScreenPlacement ezScreenPlacement = ItemMenu.GetComponent<EZScreenPlacement>();
        if (ezScreenPlacement)
        {
            ezScreenPlacement.SetCamera();
        }
    }

    /// <summary>
    /// Hides the pause button, item menu and cancel button; each reference is checked so this can
    /// run when any is unset.
    /// </summary>
    public void HidePauseButton()
    {
        if (PauseButton != null)
        {
            PauseButton.gameObject.SetActiveRecursively(false);
        }

        if (ItemMenu != null)
        {
            ItemMenu.gameObject.SetActiveRecursively(false);
        }

        if (CancelButton != null)
        {
            CancelButton.gameObject.SetActiveRecursively(false);
        }
    }

    public void RestartBlock()
    {
        // Check for restart block
        if (GridManager.Singleton.CurrentBlock == null ||
            GridManager.Singleton.CurrentBlock.RestartRequiresLevelLoad)
        {
            // Blocks needing a full reload keep their item snapshot in GlobalData, where Start
            // reads it back after the scene loads; the game is unpaused first so the new scene
            // does not start paused.
            GlobalData.RestartBlockStrings = mPlayerItemSnapShots.ToArray();
            GridManager.Singleton.UnpauseGame();
            Application.LoadLevel(Application.loadedLevelName);
        }
        else
        {
            // The in-place restart drops selection before LoadItemSnapShot rebuilds the items,
            // then reloads the block and restores the normal HUD with the cancel button hidden.
            Singleton.DeselectCurrentTile();
            Singleton.LoadItemSnapShot();
            GridManager.Singleton.ReloadBlock();
            GridManager.Singleton.UnpauseGame();

            if (ItemMenu != null)
            {
                ItemMenu.gameObject.SetActiveRecursively(true);
            }
            if (PauseButton != null)
            {
                PauseButton.gameObject.SetActiveRecursively(true);
            }
            if (CancelButton != null)
            {
                CancelButton.gameObject.SetActiveRecursively(false);
            }
        }
    }

    public void RestartLevel()
    {
        // Restart state is reset and time scale restored before the load coroutine starts;
        // WaitForSeconds in that coroutine uses scaled time and would stall at a time scale of 0.
        GlobalData.ResetRestartVariables();
        ResetTime();

        string levelName = Application.loadedLevelName;
        // Falls back to GlobalData.CurrentLevel when Unity reports no loaded level name.
        if (levelName == string.Empty)
        {
            levelName = GlobalData.CurrentLevel;
        }

        Debug.Log(levelName);

        StartCoroutine(WaitForLevelLock(levelName));
    }

    public void MainMenu()
    {
        GlobalData.ResetRestartVariables();
        ResetTime();
        // Same path as RestartLevel but always targets the main menu scene.
        StartCoroutine(WaitForLevelLock(GlobalData.MainMenuLevel));
    }

    /// <summary>
    /// Loads a level after the level lock is gone
    /// </summary>
    /// <param name="levelName"></param>
    /// <returns></returns>
    IEnumerator WaitForLevelLock(string levelName)
    {
        // Polls once per frame until every level lock has been released; nothing is loaded while
        // GlobalData.LevelLoadBlocked is above zero.
        while (GlobalData.LevelLoadBlocked > 0)
        {
            yield return 0;
        }

        // If another level load is already running, this request is dropped.
        if (Application.isLoadingLevel)
        {
            yield break;
        }

        if (GameMenuManager.Singleton != null)
        {
            GameMenuManager.Singleton.UpdateLoadingText();
        }

        // Start the load process
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        MainMenuIPad mainMenu = FindObjectOfType(typeof(MainMenuIPad)) as MainMenuIPad;
        while (!async.isDone)
        {
            // While the async load runs, loading text on the main menu (if present) and on the
            // game menu is refreshed every half second.
            yield return new WaitForSeconds(.5f);

            if (mainMenu)
            {
                mainMenu.LoadingTextUpdate();
            }

            if (GameMenuManager.Singleton != null)
            {
                GameMenuManager.Singleton.UpdateLoadingText();
            }
        }

        // Runs only once the load reports done.
        GridManager.Singleton.UnpauseGame();
    }

    void ResetTime()
    {
        // Restores normal game speed, undoing any pause that set the time scale elsewhere.
        Time.timeScale = 1f;
    }

    public void TileSelectTypeDelegate()
    {
        OnTouchDown onTouchDown = FindObjectOfType(typeof(OnTouchDown)) as OnTouchDown;
        if (onTouchDown)
        {
            // Flips drag selection on the first OnTouchDown found in the scene.
            onTouchDown.useDrag = !onTouchDown.useDrag;

            // The stored preference is flipped only when its key already exists; with no saved key
            // the change lasts for this session only.
            if (PlayerPrefs.HasKey(GlobalData.UseDragKey) == true)
            {
                if (PlayerPrefs.GetInt(GlobalData.UseDragKey) == 1)
                {
                    PlayerPrefs.SetInt(GlobalData.UseDragKey, 0);
                }
                else
                {
                    PlayerPrefs.SetInt(GlobalData.UseDragKey, 1);
                }
            }
        }
    }

    void SkipButtonPress()
    {
        Debug.Log("Skip Pressed");

        // Completes the current city block through GridManager.
        GridManager.Singleton.CompleteCityBlock();
    }

    public void DoVictoryAudio()
    {
        // Music cues attach to the level's audio listener; the victory or defeat cue plays at the
        // block's position and is skipped when no block is current.
        AudioSourceCueManager.Singleton.GetCue(WinMusicCue, LevelAudioListener.Singleton.gameObject);
        if (GridManager.Singleton.CurrentBlock != null)
        {
            AudioSourceCueManager.Singleton.GetCue(VictoryCue, GridManager.Singleton.CurrentBlock.transform.position);
        }
    }

    public void DoDefeatAudio()
    {
        AudioSourceCueManager.Singleton.GetCue(LoseMusicCue, LevelAudioListener.Singleton.gameObject);
        if (GridManager.Singleton.CurrentBlock != null)
        {
            AudioSourceCueManager.Singleton.GetCue(DefeatCue, GridManager.Singleton.CurrentBlock.transform.position);
        }
    }
    #endregion

    #region Item Methods

    #region Snapshot Methods
    /// <summary>
    /// Saves a snap shot of the available items
    /// </summary>
    public void SetItemSnapShot()
    {
        // Records item types only, not Item instances, so LoadItemSnapShot can fetch fresh items
        // from ItemManager.
        mPlayerItemSnapShots.Clear();
        foreach (Item item in mPlayerItems)
        {
            mPlayerItemSnapShots.Add(item.Blueprint.ItemType);
        }
    }

    /// <summary>
    /// Replaces the items with a saved snap shot
    /// </summary>
    public void LoadItemSnapShot()
    {
        ClearItems();
        foreach (string itemBp in mPlayerItemSnapShots)
        {
            AddItem(itemBp);
        }
        // The snapshot is emptied after use, so a second restart restores no items unless
        // SetItemSnapShot has run again in between.
        mPlayerItemSnapShots.Clear();
    }
    #endregion

    #region Item Adding/Clearing
    public bool ItemsFull
    {
        get
        {
            // Counts reservations as occupied: with MaxItems 3, two items held and one reserved, 2
            // + 1 >= 3 so this reports full.
            if (mPlayerItems.Count + mReservedItems >= MaxItems)
                return true;
            return false;
        }
    }

    void SetButtonLocations()
    {
        EZScreenPlacement ezScreenPlacement = null;

        // Left places the menu vertically at the left centre, Right only makes it vertical, and
        // Top or any other value places it horizontally at the bottom right.
        switch (GlobalData.ButtonOrientation)
        {
            case ButtonOrientation.Left:
                ItemMenu.orientation = UIScrollList.ORIENTATION.VERTICAL;
                ezScreenPlacement = ItemMenu.GetComponent<EZScreenPlacement>();
                if (ezScreenPlacement != null)
                {
                    ezScreenPlacement.screenPos = new Vector3(45.0f, 120.0f, 1.0f);
                    ezScreenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.LEFT;
                    ezScreenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.CENTER;
                    ezScreenPlacement.SetCamera();
                }
                break;
            case ButtonOrientation.Right:
                ItemMenu.orientation = UIScrollList.ORIENTATION.VERTICAL;
                break;
            case ButtonOrientation.Top:
            default:
                ItemMenu.orientation = UIScrollList.ORIENTATION.HORIZONTAL;
                ezScreenPlacement = ItemMenu.GetComponent<EZScreenPlacement>();
                if (ezScreenPlacement != null)
                {
                    ezScreenPlacement.screenPos = new Vector3(-90, -60, 1);
                    ezScreenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.RIGHT;
                    ezScreenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.BOTTOM;
                    ezScreenPlacement.SetCamera();
                }
                break;
        }
    }

    /// <summary>
    /// Do the 'messages' for maxing out on items
    /// </summary>
    public void DoItemsFull()
    {
    }

    IEnumerator ItemFlashCoroutine(UIButton btn, GameObject particleObject)
    {
        if (particleObject == null)
        {
            Debug.LogWarning("errrrrr");
            yield break;
        }

        yield return new WaitForSeconds(0.1f);
        while (CameraDolly.Singleton.Moving)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.1f);

        if (btn == null)
            yield break;

        particleObject.gameObject.SetActiveRecursively(true);
        particleObject.transform.parent = btn.transform;
        particleObject.transform.localPosition = Vector3.zero;
        particleObject.particleEmitter.emit = true;
        if (NewItemClip != null)
        {
            CameraDolly.Singleton.AudioSource.PlayOneShot(NewItemClip);
        }


        yield return new WaitForSeconds(1);
        particleObject.transform.parent = null;
        particleObject.particleEmitter.emit = false;
        particleObject.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Useful for cutscenes - reserved items temporary take up item slots that are 
    /// not available until the item is added for real, or release function is called
    /// </summary>
    public void ReserveItem()
    {
        mReservedItems++;
    }

    public void ReleaseItemReservation()
    {
        // AddItem leaves the reservation count unchanged, so each reservation is dropped only here
        // or by ClearItems.
        mReservedItems--;
    }

    /// <summary>
    /// Adds an item to the item list
    /// </summary>
    /// <param name="itemBp"></param>
    public void AddItem(string itemBp)
    {
        // Looks up the blueprint by type name; an unknown name reaches the overload below as null
        // and is logged there.
        AddItem(BlueprintManager.Singleton.GetItemBlueprint(itemBp));
    }

    public void AddItem(ItemBlueprint bp)
    {
        if (bp == null)
        {
            Debug.LogError("Item blueprint is null");
            return;
        }
        // This cap counts held items only; reservations are weighed by ItemsFull, not here.
        if (mPlayerItems.Count >= MaxItems)
        {
            return;
        }

        // The item is held even if its blueprint has no menu button; such an item gets no button
        // data and no slot.
        Item item = ItemManager.Singleton.GetItem(bp);
        mPlayerItems.Add(item);

        if (bp.ItemMenuButton != null)
        {
            GameObject newItemGO = (GameObject)GameObject.Instantiate(bp.ItemMenuButton);

            UIListButton itemButton = newItemGO.GetComponent<UIListButton>();

            // Add button data
            ItemButtonData buttonData = new ItemButtonData();
            buttonData.Blueprint = bp;
            buttonData.ItemName = bp.ItemName;
            buttonData.ItemType = bp.ItemType;
            buttonData.CurrentCount = 0;
            buttonData.Button = itemButton;
            buttonData.Item = item;

            // Get the button index that is not in use
            buttonData.ItemMenuIndex = 0;
            // Picks the lowest slot not used by any button: with slots 0 and 2 taken this yields
            // 1. Because held items stay below MaxItems and each button belongs to one held item,
            // a free slot exists whenever this loop runs.
            for (int i = 0; i < MaxItems; i++)
            {
                bool found = false;
                foreach (ItemButtonData existingButtonData in ButtonData)
                {
                    if (existingButtonData.ItemMenuIndex == i)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    buttonData.ItemMenuIndex = i;
                    break;
                }
            }

            ButtonData.Add(buttonData);

            if (itemButton != null)
            {
                itemButton.SetValueChangedDelegate(ItemButtonPressedDrag);
            }

            // The empty placeholder in the chosen slot is removed and the item's button inserted
            // at the same index, keeping the menu at MaxItems entries.
            ItemMenu.RemoveItem(buttonData.ItemMenuIndex, true);
            ItemMenu.InsertItem(itemButton, buttonData.ItemMenuIndex);

            if (String.IsNullOrEmpty(NewItemVO) == false)
            {
                AudioSourceCueManager.Singleton.GetCue(NewItemVO, LevelAudioListener.Singleton.gameObject);
            }
        }
        else
        {
            Debug.LogError("Did not add item to menu - Item does not have a button in blueprint");
        }
    }

    public void ItemUsed(Item item)
    {
        // Finds the button tied to this item, puts an empty placeholder back in its slot and drops
        // its data.
        foreach (ItemButtonData buttonData in ButtonData)
        {
            if (buttonData.Item != item)
                continue;

            ItemMenu.RemoveItem(buttonData.ItemMenuIndex, true);

            // Add empty button
            UIListButton emptybtn = (UIListButton)GameObject.Instantiate(EmptyItemButton);
            ItemMenu.InsertItem(emptybtn, buttonData.ItemMenuIndex);

            // Removing from ButtonData inside the foreach is followed at once by break, so the
            // enumerator is never advanced over a changed list.
            ButtonData.Remove(buttonData);
            break;

        }
        // The item leaves the held list even when it had no menu button.
        mPlayerItems.Remove(item);
    }

    public int GetUseableItemCount(string itemName)
    {
        int count = 0;
        foreach (Item item in mPlayerItems)
        {
            // Matches on the blueprint's ItemType; the parameter is compared against that value.
            if (item.Blueprint.ItemType == itemName)
                count++;
        }
        return count;
    }

    public int GetTotalUseableItemCount()
    {
        return mPlayerItems.Count;
    }

    /// <summary>
    /// Removes any held items
    /// </summary>
    public void ClearItems()
    {
        // Restores the menu view, returns each held item to ItemManager, then rebuilds the menu as
        // MaxItems empty slots so every slot index used by AddItem exists.
        ItemMenu.gameObject.SetActiveRecursively(true);
        CancelButton.gameObject.SetActiveRecursively(false);

        mReservedItems = 0;
        foreach (Item item in mPlayerItems)
        {
            ItemManager.Singleton.SetItemUnused(item);
        }
        mPlayerItems.Clear();
        ButtonData.Clear();

        ItemMenu.ClearList(true);

        for (int i = 0; i < MaxItems; i++)
        {
            UIListButton emptybtn = (UIListButton)GameObject.Instantiate(EmptyItemButton);
            ItemMenu.AddItem(emptybtn);
        }
    }
    #endregion

    #region Item Button Delegates

    /// <summary>
    /// Note: Uses Drag Type buttons
    /// </summary>
    /// <param name="obj"></param>
    public void ItemButtonPressedDrag(IUIObject obj)
    {
        Debug.Log("ItemButtonPressedDrag");
        // Marks the item as dragged before loading it, so the menu is not swapped for the cancel
        // button and ButtonReleased will unload it.
        mDraggingItem = true;

        UIButton button = obj as UIButton;

        ItemButtonData btnData = null;
        foreach (ItemButtonData buttonData in ButtonData)
        {
            if (button == buttonData.Button)
            {
                btnData = buttonData;
                break;
            }
        }

        if (btnData == null)
        {
            return;
        }

        // Unlike ButtonClicked, this path leaves mCurrentItemIndex as it was.
        ReadyItem(btnData.Item);
    }

    void DoItemCamera()
    {

        // Raycasts from the item camera each frame and counts a click only when the button hit on
        // press is still hit on release.
        bool tapped = Input.GetMouseButton(0);

        Ray camRay = ItemCamera.ScreenPointToRay(Input.mousePosition);

        // Press edge: remember the button under the cursor, if any.
        if (!mLeftMouseButton && tapped)        // button pressed down
        {
            if (Physics.Raycast(camRay, out mHit))
            {        // item object was hit by cursor
                UIButton btn = mHit.transform.gameObject.GetComponent<UIButton>();
                if (btn)
                {
                    mPressedButton = btn;
                }
            }
        }
        else if (mLeftMouseButton && tapped)      // button down
        {
            if (Physics.Raycast(camRay, out mHit))
            {
                UIButton btn = mHit.transform.gameObject.GetComponent<UIButton>();
                // While held, moving onto another button or a non-button object cancels the
                // pending click; a ray that hits nothing leaves it pending.
                if (!btn || btn != mPressedButton)
                {
                    mPressedButton = null;
                }
            }
        }
        else if (!tapped && mLeftMouseButton)  // button released
        {
            if (Physics.Raycast(camRay, out mHit))
            {
                UIButton btn = mHit.transform.gameObject.GetComponent<UIButton>();

                // Release edge over the same button counts as a click, and its time is kept for
                // ButtonReleased.
                if (btn && btn == mPressedButton)
                {
                    mDraggingItem = false;
                    ButtonClicked(mPressedButton);
                    mButtonReleaseTime = Time.time;
                }

                mPressedButton = null;
            }
        }
        // Stored last so the next frame compares against this frame's state.
        mLeftMouseButton = tapped;
    }

    void ButtonClicked(UIButton button)
    {
        Debug.Log("Button pressed - " + button.name);

        ItemButtonData btnData = null;
        foreach (ItemButtonData buttonData in ButtonData)
        {
            if (button == buttonData.Button)
            {
                btnData = buttonData;
                break;
            }
        }

        if (btnData == null)
        {
            return;
        }

        // Clicked instead of dragged - set the bool to false
        mDraggingItem = false;

        // Records the slot so the matching number key unloads this item.
        mCurrentItemIndex = btnData.ItemMenuIndex;

        // If another item is already loaded, ReadyItem keeps it, but the slot index and the menu
        // swap below still happen.
        ReadyItem(btnData.Item);

        if (!mDraggingItem)
        {
            Debug.Log("Set cancel button up");
            ItemMenu.gameObject.SetActiveRecursively(false);
            CancelButton.gameObject.SetActiveRecursively(true);
        }
    }

    public Item CurrentItem
    {
        get { return mCurrentItem; }
    }

    public void ReadyItem(Item item)
    {
        // Only one item can be loaded; callers that switch items call ClearItem first, as
        // ReadyItem(int) does.
        if (mCurrentItem != null)
        {
            return;
        }

        mCurrentItem = item;

        if (ItemLoadedClip != null && CameraDolly.Singleton.AudioSource != null)
        {
            CameraDolly.Singleton.AudioSource.PlayOneShot(ItemLoadedClip);
        }
    }

    /// <summary>
    /// Ready the item at the given item menu index
    /// </summary>
    public void ReadyItem(int index)
    {
        // An index with no button data, such as an empty slot, leaves the current item loaded and
        // changes nothing.
        foreach (ItemButtonData buttonData in ButtonData)
        {
            if (buttonData.ItemMenuIndex == index)
            {
                if (mCurrentItem != null)
                {
                    ClearItem();
                }
                mCurrentItemIndex = index;
                ReadyItem(buttonData.Item);
                if (!mDraggingItem)
                {
                    ItemMenu.gameObject.SetActiveRecursively(false);
                    CancelButton.gameObject.SetActiveRecursively(true);
                }
            }
        }
    }

    /// <summary>
    /// Tries the last touched tile, then the last touched block object; each path reads
    /// mCurrentItem, so an item must be loaded when this is called.
    /// </summary>
    public bool UseCurrentItem()
    {
        if (UseItemOnTile())
        {
            return true;
        }

        if (UseItemOnBlockObject())
        {
            return true;
        }

        return false;
    }

    bool UseItemOnTile()
    {
        if (mLastTileTouch == null)
        {
            return false;
        }

        // Get current cursor indexes
        mItemIndexes = CursorManager.Singleton.GetActiveCursorIndexes();
        // No active cursor cells means there is nothing to target.
        if (mItemIndexes.Count == 0)
        {
            return false;
        }

        // The item decides success from the tile and cursor cells.
        return mCurrentItem.UseItem(mLastTileTouch, mItemIndexes);
    }
    bool UseItemOnBlockObject()
    {
        if (mLastBlockObjectTouch == null)
        {
            return false;
        }

        // A block object target uses the item's single-argument overload.
        return mCurrentItem.UseItem(mLastBlockObjectTouch);
    }

    /// <summary>
    /// Use an item without having the item loaded in the player
    /// Mostly for score crates, or gridicons that involve affecting the currenttiles
    /// 
    /// </summary>
    /// <param name="gridIndex"></param>
    /// <param name="itemName"></param>
    public void UseInstantItem(int gridIndex, string itemName, bool useCost)
    {
        ItemBlueprint bp = BlueprintManager.Singleton.GetItemBlueprint(itemName);

        if (bp == null)
        {
            Debug.LogWarning("Could not find instant item - " + itemName);
            return;
        }

        // The item is fetched by name from ItemManager rather than taken from the player's held
        // items, so no slot or button is touched.
        Item item = ItemManager.Singleton.GetItem(itemName);
        bool used;

        // Determine the gridIndex etc
        if (gridIndex >= 0)
        {
            // A grid index of zero or more targets that tile with the cells the blueprint's cursor
            // would cover there; a negative index uses the item with no target.
            used = item.UseItem(GridManager.Singleton.CurrentGrid.GridTiles[gridIndex],
                CursorManager.Singleton.GetCursorIndexes(bp.CursorBlueprint, GridManager.Singleton.CurrentGrid.GridTiles[gridIndex]),
                useCost);
        }
        else
        {
            used = item.UseItem(useCost);
        }

        // A used item that is not updating has released itself; one not used is released here.
        if (item.Updating == false && used == false)
        {
            // Returns the item to ItemManager only when it was neither used nor still updating.
            ItemManager.Singleton.SetItemUnused(item);
        }
    }


    public void ClearItem()
    {
        if (mCurrentItem == null)
        {
            return;
        }

        // Shows the item menu again, hides the cancel button, turns off the item cursor and drops
        // tile selection before clearing the loaded item, its slot and the drag flag.
        ItemMenu.gameObject.SetActiveRecursively(true);
        CancelButton.gameObject.SetActiveRecursively(false);

        CursorManager.Singleton.DisableActiveCursor();
        DeselectCurrentTile();
        mCurrentItem = null;
        mCurrentItemIndex = -1;
        mDraggingItem = false;
    }

    public void ButtonReleased()
    {
        // A click on an item button in this same frame keeps the item loaded; a release in any
        // later frame, or after a drag, unloads it.
        if (mDraggingItem || mButtonReleaseTime != Time.time)
        {        //Clear if Dragging item or button clicked > 1 frame ago
            ClearItem();
        }
    }
    #endregion
    #endregion

    #region selection methods
    /// <summary>
    /// Whether the cursor highlight is shown - not while an item is loaded
    /// </summary>
    /// <param name="t"></param>
    public bool ShowHighlight(Tile t)
    {
        // The parameter is not read; only whether an item is loaded matters.
        if (mCurrentItem != null)
        {
            return false;
        }

        return true;
    }

    public void SetHighlight(Tile t)
    {
        // Only releases the previous tile's highlight; nothing here applies a highlight to the new
        // tile.
        if (mCurrentHighlightTile == t)
            return;

        // Release the highlight on the old tile
        if (mCurrentHighlightTile != null)
        {
            TouchControl touchControl = mCurrentHighlightTile.GetComponent<TouchControl>();
            if (touchControl != null)
            {
                touchControl.ReleaseHighlight();
            }
        }

        // Passing null forgets the tile without releasing any highlight, as the old one was
        // released above.
        mCurrentHighlightTile = t;
    }

    public void ClearHighlight()
    {
        if (mCurrentHighlightTile == null)
            return;

        TouchControl touchControl = mCurrentHighlightTile.GetComponent<TouchControl>();
        if (touchControl != null)
        {
            touchControl.ReleaseHighlight();
        }

        mCurrentHighlightTile = null;
    }

    /// <summary>
    /// Fired off when player touches the tile
    /// </summary>
    /// <param name="t"></param>
    public void TileTouch(Tile t)
    {
        // A tile touch clears any block object target.
        mLastBlockObjectTouch = null;
        if (mCurrentItem == null)
        {
            // Touching the selected tile again deselects it
            if (mTileSelected && t.GridIndex == mSelectIndex)
            {
                DeselectCurrentTile();
            }
            else                            // Otherwise select, or swap with the selected tile
            {
                SelectTile(t);
            }

            // Reset so a touch handled without an item never counts toward a double tap.
            mLastTouchTime = 0;
        }
        else if (mCurrentItem != null)
        {
            // Check for valid target before use
            if (mCurrentItem.TargetTileTypes.Length > 0)
            {
                // An item listing target tile types accepts only tiles whose TileType matches one
                // entry; null entries are skipped. An empty list accepts any tile.
                bool validTarget = false;
                foreach (string target in mCurrentItem.TargetTileTypes)
                {
                    if (target == null)
                        continue;
                    if (target == t.TileType)
                    {
                        validTarget = true;
                        break;
                    }
                }

                if (!validTarget)
                {
                    ClearItem();
                    DeselectCurrentTile();
                    return;
                }
            }

            // A negative grid index marks a tile off the map, accepted only when the item allows
            // off-map selection.
            if (!mCurrentItem.SelectOffmap && t.GridIndex < 0)
            {
                ClearItem();
                DeselectCurrentTile();
                return;
            }

            // If UseItem returns false the item stays loaded, so the player can touch another
            // tile.
            if (mCurrentItem.UseItem(t, CursorManager.Singleton.GetActiveCursorIndexes()))
            {
                // The item was in fact used - let the board know
                if (GridManager.Singleton.CurrentGrid.BlockScripts != null)
                {
                    // Every block script on the current grid hears about the use before the item
                    // is cleared.
                    foreach (BlockScript script in GridManager.Singleton.CurrentGrid.BlockScripts)
                    {
                        script.ItemUsed(mCurrentItem);
                    }
                }

                // ClearItem already deselects the tile; the second call repeats that step.
                ClearItem();
                DeselectCurrentTile();
            }
        }
        else if (mLastTileTouch == t)
        {
            // check for double tap
            if (Time.timeSinceLevelLoad - mLastTouchTime < mClickDelayTime)
            {
                if (!mCurrentItem.UseItem(t, CursorManager.Singleton.GetActiveCursorIndexes()))
                {
                    mLastTouchTime = Time.timeSinceLevelLoad; // setup for potential triple tap
                    return;
                }

                // The item was in fact used - let the board know
                if (GridManager.Singleton.CurrentGrid.BlockScripts != null)
                {
                    foreach (BlockScript script in GridManager.Singleton.CurrentGrid.BlockScripts)
                    {
                        script.ItemUsed(mCurrentItem);
                    }
                }

                ClearItem();
                DeselectCurrentTile();
                mLastTouchTime = 0;
            }
            else
            {
                mLastTouchTime = Time.timeSinceLevelLoad;
            }
        }
        else
        {
            // Check for offmap items
            if (!mCurrentItem.SelectOffmap && t.GridIndex < 0)
            {
                return;
            }

            // Check for valid target before use
            if (mCurrentItem.TargetTileTypes.Length > 0)
            {
                bool validTarget = false;
                foreach (string target in mCurrentItem.TargetTileTypes)
                {
                    if (target == null)
                        continue;
                    if (target == t.TileType)
                    {
                        validTarget = true;
                        break;
                    }
                }

                if (!validTarget)
                {
                    return;
                }
            }

            mLastTouchTime = Time.timeSinceLevelLoad;
            mLastTileTouch = t;

            mSelectIndex = t.GridIndex;
            mTileSelected = true;
            CursorManager.Singleton.SelectTile(t, mCurrentItem.Blueprint.CursorBlueprint);
        }
    }

    public void BlockObjectTouch(BlockObject b)
    {
        // A block object touch clears any tile target.
        mLastTileTouch = null;
        // Objects needing an item ignore touches while none is loaded.
        if (mCurrentItem == null && b.RequiresItem == true)
        {
            return;
        }

        if (mCurrentItem != null)
        {
            // Touching a block object while an item is loaded unloads the item.
            ClearItem();
        }
        else
        {
            mLastTouchTime = Time.timeSinceLevelLoad;
            mLastBlockObjectTouch = b;
            if (mCurrentItem != null)
            {
                CursorManager.Singleton.SelectBlockObject(b, mCurrentItem.Blueprint.CursorBlueprint);
            }
            else
            {
                // With no item loaded, the object is told it was touched through
                // ObjectDoubleTouch.
                b.ObjectDoubleTouch();
            }
        }
    }

    /// <summary>
    /// Returns the selected tile's grid index
    /// </summary>
    public int SelectedIndex
    {
        get { return mSelectIndex; }
    }

    public bool TileSelected
    {
        get { return mTileSelected; }
    }

    public void SelectTile(Tile t)
    {
        // Selection is ignored while paused or while an item is loaded.
        if (GridManager.Singleton.GamePaused)
        {
            return;
        }

        if (CurrentItem != null)
        {
            return;
        }

        // Rejected tiles, and grids whose cursor type is item-only, play the invalid sound and
        // change no state.
        if (!t.Blueprint.PlayerCanMove || t.IsLocked ||
            GridManager.Singleton.CurrentGrid.Blueprint.CursorType == BlockCursorType.ItemOnly)
        {
            if (CursorInvalidSelect != null && CameraDolly.Singleton.AudioSource != null)
            {
                CameraDolly.Singleton.AudioSource.PlayOneShot(CursorInvalidSelect);
            }
            return;
        }

        if (t.Blueprint.PlayerCanMove && !t.IsLocked)
        {
            //If selected, then swap
            if (mTileSelected && t.GridIndex != mSelectIndex)
            {
                // A second movable tile swaps with the selected one as a player move, then counts
                // one tile move and one player action before the selection is dropped.
                GridManager.Singleton.CurrentGrid.SwapTiles(mSelectIndex, t.GridIndex, TileMoveType.PlayerMove);
                AudioSourceCueManager.Singleton.GetCue(SwapTilesCue, CameraDolly.Singleton.AudioSource.gameObject);

                LevelStats.Singleton.AddTileMove(1);
                GridManager.Singleton.AddPlayerAction();

                DeselectCurrentTile();
            }
            else                            // Not selected, then select
            {
                if (CursorValidSelect != null && CameraDolly.Singleton.AudioSource != null)
                {
                    CameraDolly.Singleton.AudioSource.PlayOneShot(CursorValidSelect);
                }

                // The first valid touch selects the tile and shows its own select cursor.
                mLastTileTouch = t;

                mSelectIndex = t.GridIndex;
                mTileSelected = true;
                CursorManager.Singleton.SelectTile(t, t.TileSelectCursor);
            }
        }
    }

    /// <summary>
    /// Nothing looks selected when this is called
    /// </summary>
    public void DeselectCurrentTile()
    {
        mTileSelected = false;
        // -1 marks no selection, so TileTouch's check against a real grid index fails.
        mSelectIndex = -1;
        CursorManager.Singleton.DeselectTile();
    }

    public bool DebugMode
    {
        get { return mDebugMode; }
    }
    #endregion

    #region non-gui controls (for debugging)
    /// <summary>
    /// Debug items OR keys that will help the player to complete the level 
    /// </summary>
    void DoDebugKeys()
    {
        if (GlobalData.GameFeatureLevel != 1)
        {
            //Complete Level
            if (Input.GetKeyDown(KeyCode.F4) && GridManager.Singleton.CanGridUpdate())
            {
                CinematicManager.Singleton.StopActiveTimelines();
                GridManager.Singleton.CompleteCityBlock(true);
            }

            //Sniper Item
            if (Input.GetKeyDown(KeyCode.F5) && GridManager.Singleton.CanGridUpdate())
            {
                PlayerStatus.Singleton.AddItem("Sniper00");
                PlayerStatus.Singleton.AddItem("Sniper00");
                PlayerStatus.Singleton.AddItem("Sniper00");
            }

            // Force a Loss
            if (Input.GetKeyDown(KeyCode.F6))
            {
                GridManager.Singleton.Defeat();
            }

            // Dump Level Stats
            if (Input.GetKeyDown(KeyCode.F10))
            {
                LevelStats.Singleton.LogStats();
            }

            // Log the kill count
            if (Input.GetKeyDown(KeyCode.F11))
            {
                SaveLoad slInst = SaveLoad.Singleton;
                Debug.Log("NumKills = " + slInst.ZombiesKilled.ToString());
            }

            // Toggle debug mode
            if (Input.GetKeyDown(KeyCode.F12))
            {
                mDebugMode = !mDebugMode;
            }

            // Give reward items
            if (Input.GetKeyDown(KeyCode.F7))
            {
                GridManager.Singleton.CurrentGrid.AddRewardBlockObject("AirStrikeCrate");
                GridManager.Singleton.CurrentGrid.AddRewardBlockObject("GrenadeCrate");
                GridManager.Singleton.CurrentGrid.AddRewardBlockObject("MolotovCrate");
                GridManager.Singleton.CurrentGrid.AddRewardBlockObject("HazmatCrate");
                GridManager.Singleton.CurrentGrid.AddRewardBlockObject("LightningCrate");
                GridManager.Singleton.CurrentGrid.AddRewardBlockObject("RandomCrushCrate");
                GridManager.Singleton.CurrentGrid.AddRewardBlockObject("SniperCrate");
            }
        }
    }

    void DoDefaultKeys()
    {
        // Escape first unloads a loaded item, otherwise pauses, and if already paused resumes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!GridManager.Singleton.GamePaused && CurrentItem != null)
            {
                ClearItem();
            }
            else if (!GridManager.Singleton.GamePaused)
            {
                PauseButtonDelegate();
            }
            else
            {
                ResumeButtonDelegate();
            }
        }

        // Number keys only work while unpaused, the camera is still and no item is being dragged.
        if (!GridManager.Singleton.GamePaused && !CameraDolly.Singleton.Moving && !mDraggingItem)
        {
            // Keys 1 to 3 map to slots 0 to 2: pressing 2 with nothing loaded readies slot 1, and
            // pressing 2 again while slot 1 is loaded clears it.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                if (mCurrentItemIndex != 0)
                {
                    ReadyItem(0);
                }
                else
                {
                    ClearItem();
                }
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                if (mCurrentItemIndex != 1)
                {
                    ReadyItem(1);
                }
                else
                {
                    ClearItem();
                }
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                if (mCurrentItemIndex != 2)
                {
                    ReadyItem(2);
                }
                else
                {
                    ClearItem();
                }
            }          
        }
    }
    #endregion

    public void PlayTileDropClip()
    {
        if (String.IsNullOrEmpty(NewTilesCue) == false)
        {
            // Tile drop and block move cues play on the level listener and are skipped when the
            // cue name is null or empty.
            AudioSourceCueManager.Singleton.GetCue(NewTilesCue, LevelAudioListener.Singleton.gameObject, true);
        }
    }

    public void PlayBlockMoveClip()
    {
        if (String.IsNullOrEmpty(BlockMoveCue) == false)
        {
            AudioSourceCueManager.Singleton.GetCue(BlockMoveCue, LevelAudioListener.Singleton.gameObject, true);
        }
    }

    public void PlayHelpMeMale(GameObject attachObj)
    {
        if (String.IsNullOrEmpty(HelpMeMaleCue) == false)
        {
            // The help cues attach to the given object so they play from it.
            AudioSourceCueManager.Singleton.GetCue(HelpMeMaleCue, attachObj);
        }
    }

    public void PlayHelpMeFemale(GameObject attachObj)
    {
        if (String.IsNullOrEmpty(HelpMeFemaleCue) == false)
        {
            AudioSourceCueManager.Singleton.GetCue(HelpMeFemaleCue, attachObj);
        }
    }
}
