using UnityEngine;

/// <summary>
/// Routes UI buttons and keys to deployers by swapping which handlers sit on the InputManager mouse
/// events, so only one placement tool is active at a time.
/// </summary>
public class GameManager : MonoBehaviour {
    public Deployer deployer;
    public MixerDeployer mDeployer;
    public BucketDeployer bDeployer;
    public TransporterDeployer tDeployer;
    public StorageDeployer sDeployer;
    public InputManager iManager;
    public UI_Manager uManager;
    public GameObject mPointer;
    public GameObject gameLoaderPanel;
    public GameObject gamePanel;
    public GameLoader gameLoader;

    /// <summary>
    /// Set false while a rotate or the drag-and-draw tool is armed and back to true by
    /// ClearInputActions; nothing in this class reads it.
    /// </summary>
    public bool okToMove = true;

    /// <summary>
    /// The game panel starts hidden; the first Escape with no tool armed runs UpdateGamePanels and
    /// shows it.
    /// </summary>
    void Start() {
        gamePanel.SetActive(false);
        // Buckets;
        uManager.Red_Bucket_A += RedBucketButtonClicked;
        uManager.Blue_Bucket_A += BlueBucketButtonClicked;
        uManager.Green_Bucket_A += GreenBucketButtonClicked;
        uManager.Black_Bucket_A += BlackBucketButtonClicked;
        uManager.White_Bucket_A += WhiteBucketButtonClicked;
        // Mixers
        uManager.Plus_Mixer_A += PlusMixerButtonClicked;
        // Transporters
        uManager.L_R_Transporter_A += L_R_TransporterButtonClicked;
        uManager.L_T_Transporter_A += L_T_TransporterButtonClicked;
        uManager.L_B_Transporter_A += L_B_TransporterButtonClicked;
        uManager.L_TR_Transporter_A += L_TR_TransporterButtonClicked;
        uManager.L_RB_Transporter_A += L_RB_TransporterButtonClicked;
        uManager.L_TRB_Transporter_A += L_TRB_TransporterButtonClicked;
        uManager.DragAndDraw_Transporter_A += L_DragAndDraw_TransporterButtonClicked;
        // Rotate
        uManager.RotateR_A += RotateObjectToRight;
        uManager.RotateL_A += RotateObjectToLeft;
        // Storage
        uManager.Storage_A += StorageButtonClicked;


        // Escape either drops the armed tool or, when none is armed, toggles between the loader
        // and game panels.
        iManager.escKeyDn += ClearAllActions;
        // Right click deletes regardless of the selected tool, because RMouseDn is never cleared
        // by ClearInputActions.
        iManager.RMouseDn += deployer.DeleteObject;
        // R rotates whatever object is under the cursor, independent of the rotate buttons.
        iManager.rKeyDn += RotateObject;
    }

    private void RotateObject(GameObject obj) {
        deployer.RotateObjectToRight(Vector3Int.RoundToInt(obj.transform.position));
    }

    /// <summary>
    /// Arms rotation on the next left click instead of rotating at once; the tool stays armed until
    /// cleared.
    /// </summary>
    private void RotateObjectToRight() {
        ClearInputActions();
        okToMove = false;
        iManager.LMouseDn += deployer.RotateObjectToRight;
    }

    private void RotateObjectToLeft() {
        ClearInputActions();
        okToMove = false;
        iManager.LMouseDn += deployer.RotateObjectToLeft;
    }


    /// <summary>
    /// Every tool handler clears first so that handlers never stack on LMouseDn across tool
    /// switches.
    /// </summary>
    private void RedBucketButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Add deployer method to the left click.
        iManager.LMouseDn += bDeployer.DeployRedBucket;
    }
    private void GreenBucketButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Add deployer method to the left click.
        iManager.LMouseDn += bDeployer.DeployGreenBucket;
    }
    private void BlueBucketButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Add deployer method to the left click.
        iManager.LMouseDn += bDeployer.DeployBlueBucket;
    }
    private void BlackBucketButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Add deployer method to the left click.
        iManager.LMouseDn += bDeployer.DeployBlackBucket;
    }
    private void WhiteBucketButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Add deployer method to the left click.
        iManager.LMouseDn += bDeployer.DeployWhiteBucket;
    }

    /// <summary>
    /// Mixers cover 2x2 cells, so the pointer is doubled and shifted by half a cell to cover the
    /// footprint; ClearInputActions resets both.
    /// </summary>
    private void PlusMixerButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Manualy Scale it Up :(
        mPointer.transform.localScale = new Vector3(2, 2, 0);
        mPointer.transform.GetComponent<PointerManager>().offset = new Vector3(-0.5f, -0.5f, 0);

        // Add deployer method to the left click.
        iManager.LMouseDn += mDeployer.DeployPlusMixer;
    }
    /// <summary>
    /// No UI event is wired to this handler in Start, so it runs only if called elsewhere.
    /// </summary>
    private void MinusMixerButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Manualy Scale it Up :(
        mPointer.transform.localScale = new Vector3(2, 2, 0);
        mPointer.transform.GetComponent<PointerManager>().offset = new Vector3(-0.5f, -0.5f, 0);
        // Add deployer method to the left click.
        iManager.LMouseDn += mDeployer.DeployMinusMixer;
    }

    private void MultiplyMixerButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Manualy Scale it Up :(
        mPointer.transform.localScale = new Vector3(2, 2, 0);
        mPointer.transform.GetComponent<PointerManager>().offset = new Vector3(-0.5f, -0.5f, 0);
        // Add deployer method to the left click.
        iManager.LMouseDn += mDeployer.DeployMultiplyMixer;
    }
    private void DivideMixerButtonClicked() {
        ClearInputActions();
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
        // Manualy Scale it Up :(
        mPointer.transform.localScale = new Vector3(2, 2, 0);
        mPointer.transform.GetComponent<PointerManager>().offset = new Vector3(-0.5f, -0.5f, 0);
        // Add deployer method to the left click.
        iManager.LMouseDn += mDeployer.DeployDivideMixer;
    }

    private void L_R_TransporterButtonClicked() {
        ClearInputActions();
        iManager.LMouseDn += tDeployer.Deploy_L_R_Transporter;

        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
    }
    private void L_T_TransporterButtonClicked() {
        ClearInputActions();
        iManager.LMouseDn += tDeployer.Deploy_L_T_Transporter;

        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
    }

    private void L_B_TransporterButtonClicked() {
        ClearInputActions();
        iManager.LMouseDn += tDeployer.Deploy_L_B_Transporter;
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
    }
    private void L_TR_TransporterButtonClicked() {
        ClearInputActions();
        iManager.LMouseDn += tDeployer.Deploy_L_TR_Transporter;

        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
    }
    private void L_RB_TransporterButtonClicked() {
        ClearInputActions();
        iManager.LMouseDn += tDeployer.Deploy_L_RB_Transporter;

        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
    }
    private void L_TRB_TransporterButtonClicked() {
        ClearInputActions();
        iManager.LMouseDn += tDeployer.Deploy_L_TRB_Transporter;

        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
    }

    /// <summary>
    /// Drag drawing uses all three mouse events: down and hold keep placing pieces, release
    /// finishes the run.
    /// </summary>
    private void L_DragAndDraw_TransporterButtonClicked() {
        ClearInputActions();
        okToMove = false;
        iManager.LMouseDn += tDeployer.Deploy_DragAndDraw_Transporter;
        iManager.LMouseHd += tDeployer.Deploy_DragAndDraw_Transporter;
        iManager.LMouseUp += tDeployer.Finish_DragAndDraw_Transporter;
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
    }

    private void StorageButtonClicked() {
        ClearInputActions();
        iManager.LMouseDn += sDeployer.DeployStorage;
        // Activate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = true;
    }

    /// <summary>
    /// Checks for an armed tool before clearing, so one Escape press either cancels a tool or
    /// toggles panels, never both.
    /// </summary>
    public void ClearAllActions() {
        if(iManager.LMouseDn == null &&
            iManager.LMouseHd == null &&
            iManager.LMouseUp == null) {
            UpdateGamePanels();
        } else {
            ClearInputActions();
        }
        uManager.DisableAllButtonOutlines();
    }

    public void NewGame() {
        ClearAllActions();
    }

    /// <summary>
    /// The board is kept in one file in the persistent data folder.
    /// </summary>
    private string SavePath => Application.persistentDataPath + "/board.save";

    public void SaveGame() {
        GameData.SaveGameData(deployer, SavePath);
    }

    /// <summary>
    /// With no save file, LoadGameData logs so and returns null, and the board stays as it is.
    /// </summary>
    public void LoadGame() {
        var savedGame = GameData.LoadGameData(SavePath);
        if (savedGame != null) {
            deployer.LoadFromSavedData(savedGame);
        }
    }

    /// <summary>
    /// Flips between the two panels; exactly one of them is active after each call.
    /// </summary>
    public void UpdateGamePanels() {
        if (gameLoaderPanel.activeSelf) {
            gameLoaderPanel.SetActive(false);
            gamePanel.SetActive(true);
        } else {
            gameLoaderPanel.SetActive(true);
            gamePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Assigning null drops every subscriber at once, unlike -=, which would need the exact
    /// delegate.
    /// </summary>
    public void ClearInputActions() {
        iManager.LMouseDn = null;
        iManager.LMouseHd = null;
        iManager.LMouseUp = null;
        okToMove = true;
        mPointer.transform.localScale = Vector3.one;
        mPointer.transform.GetComponent<PointerManager>().offset = Vector3.zero;
        // Deactivate Pointer
        mPointer.transform.GetComponent<PointerManager>().spriteRend = false;
    }
}
