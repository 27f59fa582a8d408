// The start: does the Unity player's part. Builds the scene in code, as the Unity scene and its
// prefabs would hold it, and wires the fields as the Inspector would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Types;

namespace Player
{
    public partial class Game
    {
        public const string GameScene = "game";
        public const string GateTestScene = "gatetest";

        private readonly Dictionary<string, GameObject> named = new();

        /// <summary>Loads the scene and runs its first frame.</summary>
        public Game(string scene)
        {
            if (scene != GameScene && scene != GateTestScene)
                throw new ArgumentException($"no scene {scene}: {GameScene} or {GateTestScene}");
            SceneManager.LoadScene(scene);
            // Unity takes Application.version from the project's Player Settings; here it is the
            // assembly's informational version.
            Application.version = typeof(Game).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
            // Save files land in the process's working directory instead of Unity's per-user,
            // per-platform data folder.
            Application.persistentDataPath = Directory.GetCurrentDirectory();
            if (scene == GameScene) BuildGame();
            else BuildGateTest();
            PlayerLoop.RunFrame();
        }

        /// <summary>The object of that name that the scene was built with, shown or not.</summary>
        public GameObject Find(string name) => named.GetValueOrDefault(name);

        private GameObject Make(string name, GameObject parent = null)
        {
            GameObject go = new(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            // TryAdd keeps the first object made under a name, so Find never returns a later
            // object with the same name. Unlike Unity's GameObject.Find, Find here also returns
            // inactive objects and takes no path.
            named.TryAdd(name, go);
            return go;
        }

        // As Unity's loader sets a private [SerializeField] field.
        private static void Wire(object component, string field, object value)
            => component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

        private void BuildGame()
        {
            GameObject cameraObject = Make("Main Camera");
            cameraObject.transform.position = new Vector3(0, 0, -10);
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5;
            CameraManager cameraManager = cameraObject.AddComponent<CameraManager>();
            cameraManager.zoomSpeed = 1;
            cameraManager.movementSpeed = 1;
            cameraManager.orthographicSizeMin = 2;
            cameraManager.orthographicSizeMax = 15;
            cameraManager.fovMin = 30;
            cameraManager.fovMax = 90;

            EventSystem.current = Make("EventSystem").AddComponent<EventSystem>();
            GameObject deployerObject = Make("Deployer");
            GameObject gameManagerObject = Make("GameManager");
            InputManager inputManager = Make("InputManager").AddComponent<InputManager>();
            Wire(inputManager, "gameCamera", camera);
            foreach (string holder in new[] { "Buckets", "Mixers", "Transporters", "Storages", "Pigments", "TempObjects" })
                Make(holder);
            GameObject pointer = Make("Pointer");
            GameObject canvas = Make("Canvas");

            // Prefabs are kept under an inactive parent, so they neither run nor are found.
            GameObject prefabs = Make("Prefabs");
            // In Unity prefabs are assets, not scene objects. Here they live in the scene, hidden
            // only by their inactive parent, and Find still returns them by name.
            prefabs.SetActive(false);
            GameObject pigment = Make("Pigment", prefabs);
            pigment.AddComponent<SpriteRenderer>();
            BoxCollider2D pigmentBox = pigment.AddComponent<BoxCollider2D>();
            pigmentBox.size = new Vector2(0.1f, 0.1f);
            pigmentBox.isTrigger = true;
            pigment.AddComponent<PigmentAgent>();
            Make("Dummy", prefabs).AddComponent<SpriteRenderer>();

            GameObject Tile(string name, bool draggable)
            {
                GameObject tile = Make(name, prefabs);
                tile.AddComponent<SpriteRenderer>();
                tile.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
                if (draggable) tile.AddComponent<DragDrop>();
                return tile;
            }
            T Agent<T>(string name, CellType kind, bool draggable = true) where T : CellAgent
            {
                T agent = Tile(name, draggable).AddComponent<T>();
                agent.cellType = kind;
                agent.pigment = pigment;
                return agent;
            }
            GameObject Bucket(string name, BucketSubType type)
            {
                BucketAgent agent = Agent<BucketAgent>(name, CellType.Bucket);
                agent.bType = type;
                return agent.gameObject;
            }
            GameObject Mixer(string name, MixerSubType type)
            {
                MixerAgent agent = Agent<MixerAgent>(name, CellType.Mixer, false);
                agent.mType = type;
                agent.transform.localScale = new Vector3(2, 2, 1);
                return agent.gameObject;
            }
            GameObject Transporter(string name, TransporterSubType type)
            {
                TransporterAgent agent = Agent<TransporterAgent>(name, CellType.Transporter);
                agent.tType = type;
                return agent.gameObject;
            }

            Deployer deployer = deployerObject.AddComponent<Deployer>();
            BucketDeployer buckets = deployerObject.AddComponent<BucketDeployer>();
            buckets.deployer = deployer;
            buckets.red_Prefab = Bucket("RedBucket", BucketSubType.Red);
            buckets.green_Prefab = Bucket("GreenBucket", BucketSubType.Green);
            buckets.blue_Prefab = Bucket("BlueBucket", BucketSubType.Blue);
            buckets.black_Prefab = Bucket("BlackBucket", BucketSubType.Black);
            buckets.white_Prefab = Bucket("WhiteBucket", BucketSubType.White);
            MixerDeployer mixers = deployerObject.AddComponent<MixerDeployer>();
            mixers.deployer = deployer;
            mixers.plus_Prefab = Mixer("PlusMixer", MixerSubType.Plus);
            mixers.minus_Prefab = Mixer("MinusMixer", MixerSubType.Minus);
            mixers.multiply_Prefab = Mixer("MultiplyMixer", MixerSubType.Multiply);
            mixers.divide_Prefab = Mixer("DivideMixer", MixerSubType.Divide);
            TransporterDeployer transporters = deployerObject.AddComponent<TransporterDeployer>();
            transporters.deployer = deployer;
            transporters.L_R_Prefab = Transporter("L_R", TransporterSubType.L_R);
            transporters.L_T_Prefab = Transporter("L_T", TransporterSubType.L_T);
            transporters.L_B_Prefab = Transporter("L_B", TransporterSubType.L_B);
            transporters.L_TR_Prefab = Transporter("L_TR", TransporterSubType.L_TR);
            transporters.L_RB_Prefab = Transporter("L_RB", TransporterSubType.L_RB);
            transporters.L_TRB_Prefab = Transporter("L_TRB", TransporterSubType.L_TRB);
            transporters.dummy = Find("Dummy");
            StorageDeployer storages = deployerObject.AddComponent<StorageDeployer>();
            storages.deployer = deployer;
            Tile("Storage", true).AddComponent<StorageAgent>();
            storages.storagePrefab = Find("Storage");

            pointer.AddComponent<SpriteRenderer>();
            PointerManager pointerManager = pointer.AddComponent<PointerManager>();
            pointerManager.iManager = inputManager;

            // The UI, before the GameManager: UI_Manager starts before GameManager hides its panel.
            Canvas canvasComponent = canvas.AddComponent<Canvas>();
            GameObject loaderPanel = Make("GameLoaderPanel", canvas);
            GameLoader gameLoader = loaderPanel.AddComponent<GameLoader>();
            gameLoader.gameLoaderCanvas = canvasComponent;
            GameObject gamePanel = Make("GamePanel", canvas);
            UI_Manager uiManager = gamePanel.AddComponent<UI_Manager>();
            // Each public Button field of UI_Manager gets a new button named after the field,
            // standing in for a button the Inspector would assign. Fields of other types are left
            // unset.
            foreach (FieldInfo field in typeof(UI_Manager).GetFields())
            {
                if (field.FieldType != typeof(Button)) continue;
                GameObject buttonObject = Make(field.Name, gamePanel);
                field.SetValue(uiManager, buttonObject.AddComponent<Button>());
                buttonObject.AddComponent<Outline>().enabled = false;
            }
            GameObject pointerText = Make("PointerText", canvas);
            pointerText.AddComponent<Text>();
            pointerManager.UIText = pointerText;
            GameObject progressPanel = Make("ProgressPanel", canvas);
            ProgressManager progress = progressPanel.AddComponent<ProgressManager>();
            progress.progressPanel = progressPanel;
            progress.pallete = new Sprite();
            UI_PanelHandler infoHandler = Make("InfoButton", canvas).AddComponent<UI_PanelHandler>();
            GameObject infoPanel = Make("InfoPanel", canvas);
            infoHandler.uiPanel = infoPanel;
            GameObject versionText = Make("VersionText", infoPanel);
            versionText.AddComponent<Text>();
            versionText.AddComponent<ShowBuildVersion>();
            GameObject mailButton = Make("MailButton", infoPanel);
            mailButton.AddComponent<Button>().onClick.AddListener(mailButton.AddComponent<MailToTaldatra>().SendMail);
            GameObject sample = Make("DropdownSample", canvas);
            DropdownSample dropdownSample = sample.AddComponent<DropdownSample>();
            Wire(dropdownSample, "dropdownWithoutPlaceholder", Make("Dropdown", sample).AddComponent<TMP_Dropdown>());
            TMP_Dropdown withPlaceholder = Make("DropdownWithPlaceholder", sample).AddComponent<TMP_Dropdown>();
            withPlaceholder.value = -1;
            Wire(dropdownSample, "dropdownWithPlaceholder", withPlaceholder);
            Wire(dropdownSample, "text", Make("SelectionText", sample).AddComponent<TextMeshProUGUI>());
            Make("ShowSelectionButton", sample).AddComponent<Button>().onClick.AddListener(dropdownSample.OnButtonClick);

            GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
            gameManager.deployer = deployer;
            gameManager.mDeployer = mixers;
            gameManager.bDeployer = buckets;
            gameManager.tDeployer = transporters;
            gameManager.sDeployer = storages;
            gameManager.iManager = inputManager;
            gameManager.uManager = uiManager;
            gameManager.mPointer = pointer;
            gameManager.gameLoaderPanel = loaderPanel;
            gameManager.gamePanel = gamePanel;
            gameManager.gameLoader = gameLoader;
            Make("NewGameButton", loaderPanel).AddComponent<Button>().onClick.AddListener(gameManager.NewGame);
            Make("SaveGameButton", loaderPanel).AddComponent<Button>().onClick.AddListener(gameManager.SaveGame);
            Make("LoadGameButton", loaderPanel).AddComponent<Button>().onClick.AddListener(gameManager.LoadGame);
        }

        private void BuildGateTest()
        {
            foreach (var (name, x, subType) in new[] { ("GateA", 0f, Gates.GateSubType.G0), ("GateB", 0.5f, Gates.GateSubType.G1), ("GateC", 1f, Gates.GateSubType.G2) })
            {
                GameObject gate = Make(name);
                gate.transform.position = new Vector3(x, 0, 0);
                gate.AddComponent<Rigidbody2D>().isKinematic = true;
                gate.AddComponent<BoxCollider2D>().size = new Vector2(0.05f, 0.3f);
                GateTest test = gate.AddComponent<GateTest>();
                test.gateType = Gates.GateType.RGate_t;
                test.gateSubType = subType;
                test.parentDirection = Directions.DirectionType.R;
            }
            GameObject pigment = Make("TestPigment");
            pigment.transform.position = new Vector3(-0.5f, 0, 0);
            BoxCollider2D box = pigment.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.1f, 0.1f);
            box.isTrigger = true;
            pigment.AddComponent<PigmentTest>();
        }
    }
}
