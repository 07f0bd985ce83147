/*
 * Exposes add-on commands that build and drive a single persistent dungeon manager object. The
 * constructor normalizes its arguments into static settings. If no object with the manager's name
 * is found, CreateTDDungeonManager then builds one with a DungeonCamera child carrying a camera
 * and point light, empty DungeonField and DungeonEvent children, a default footstep clip and
 * mini-map, and registers it through TDDManagerCommon.Set. The other public methods read the
 * component back from TDDManagerCommon.Script and forward values, most returning early while
 * nothing is registered. The constructor's settings only reach the manager on the construction
 * that creates it.
 */
using UnityEngine;
using RPGMaker.Codebase.CoreSystem.Helper.UnityEditorWrapper;
using RPGMaker.Codebase.Addon.IxtaTorTDDungeon;

namespace RPGMaker.Codebase.Addon
{
    /// <summary>
    /// ツクール側のAPIからPonAppTDDungeonへ接続するクラス。：2023/8/1
    /// </summary>
    public class ixtaTorTDDungeon : MonoBehaviour
    {
        // メインのオブジェクト名称
        private const string TDDungeonManagerName = "TDDungeonManager";
        // TD操作の暫定設定
        private static bool isDecisionButton = false;
        /// <summary>
        /// These settings are static so that the static CreateTDDungeonManager can read what the
        /// constructor stored; SetInitValue receives them once, at creation.
        /// </summary>
        private static bool isMappingFunction = false;
        private static int variableIndexToStart = 0;
        private static int variableRangeToUse = 0;
        private static bool isTDFromStartup = false;
        private static int variableInfoIndex;

        /// <summary>
        /// コンストラクタ：2023/8/2
        /// </summary>
        public ixtaTorTDDungeon(
            bool isDecision,
            bool isMapping,
            double indexStart,
            double rangeToUse,
            bool tdFromStartup,
            double infoIndex)
        {
            // TD操作の暫定設定：2023/8/1
            isDecisionButton = isDecision;
            isMappingFunction = isMapping;
            // Converts a 1-based number into a 0-based index, clamping anything below 1 to 0 and
            // truncating fractions: 5 gives 4, 5.9 gives 4, and both 0.5 and -3 give 0.
            variableIndexToStart = indexStart < 1 ? 0 : (int)indexStart - 1;
            // Negative ranges become 0 and fractions truncate, so 3.7 gives 3 and 0.5 gives 0.
            variableRangeToUse = rangeToUse < 0 ? 0 : (int)rangeToUse;
            isTDFromStartup = tdFromStartup;
            // Uses the same 1-based to 0-based conversion as the start index: 10 gives 9, and
            // anything below 1 gives 0.
            variableInfoIndex = infoIndex < 1 ? 0 : (int)infoIndex - 1;
            // With no variables to use, the mapping flag is forced off, so a range of 0.5 disables
            // mapping even when isMapping was true.
            if (variableRangeToUse <= 0)
            {
                isMappingFunction = false;
            }
            // ManagerObject作成：2023/8/1
            SetTDDungenMnager();
        }

        /// <summary>
        /// ダンジョンギミックの動作ON/OFF切り替え：2023/8/1
        /// </summary>
        public void ProcessSwitch(bool switchProcess)
        {
            // Does nothing until TDDManagerCommon.Set has registered a manager.
            if (TDDManagerCommon.Script == null) { return; }
            // ON/OFF切り替え：2023/8/1
            TDDManagerCommon.Script.SetProcessSwitch(switchProcess);
        }

        /// <summary>
        /// ダンジョンフィールドのタイルグループ切り替え：2023/8/2
        /// </summary>
        public void SetTileGroup(int TileGroup)
        {
            if (TDDManagerCommon.Script == null) { return; }
            // D2 pads to at least two digits: 3 becomes "03", 12 stays "12", and 123 stays "123".
            TDDManagerCommon.Script.DungeonTileGroup = TileGroup.ToString("D2");
        }

        /// <summary>
        /// ダンジョンフィールドの照明を調整：2023/8/9
        /// </summary>
        public void SetDungeonLightSetting(double Range)
        {
            // The caller's double is narrowed to float before it is handed to the manager.
            TDDManagerCommon.Script.SetLightSettingValue((float)Range);
        }

        /// <summary>
        /// ダンジョンカメラを調整：2023/8/9
        /// </summary>
        public void SetDungeonCameraSetting(double PostionX, double PostionY, double PostionZ, double Rotation, double FieldOfView, double NearClipPlane, double FarClipPlane)
        {
            // The manager and its camera object must both exist; otherwise the method returns
            // before writing anything, so no partial update is left behind.
            if (TDDManagerCommon.Script == null) { return; }
            if (TDDManagerCommon.Script.DungeonCamaraObject == null) { return; }
            // Position values go into the manager's base fields rather than onto the camera
            // transform, while field of view and clip planes are written straight onto the Camera
            // component.
            TDDManagerCommon.Script.dungeonCameraBasePostionX = (float)PostionX;
            TDDManagerCommon.Script.dungeonCameraBasePostionY = (float)PostionY;
            TDDManagerCommon.Script.dungeonCameraBasePostionZ = (float)PostionZ;
            // The rotation is negated before it is stored: an input of 30 is kept as -30. Only the
            // Y base rotation is set here.
            TDDManagerCommon.Script.dungeonCameraBaseRotationY = (float)Rotation * (-1f);
            TDDManagerCommon.Script.DungeonCamera.fieldOfView = (float)FieldOfView;
            TDDManagerCommon.Script.DungeonCamera.nearClipPlane = (float)NearClipPlane;
            TDDManagerCommon.Script.DungeonCamera.farClipPlane = (float)FarClipPlane;
        }
        
        /// <summary>
        /// ダンジョンフィールドで足音を出すかを切り替え：2023/8/2
        /// </summary>
        public void SwitchFootStepSound(bool switchSound)
        {
            if (TDDManagerCommon.Script == null) { return; }
            TDDManagerCommon.Script.IsFootStepSound = switchSound;
        }
        
        /// <summary>
        /// ダンジョンフィールドの足音を調整：2023/8/5
        /// </summary>
        public void SetFootStepSoundSetting(int FootStepName)
        {
            if (TDDManagerCommon.Script == null) { return; }
            // Builds the file name from the number and loads from the FootStep folder: 7 gives
            // "07" and the path ResourcesDirectory + "FootStep/07.ogg".
            string fileName = FootStepName.ToString("D2");
            // パス取得
            TDDManagerCommon.Script.AudioClipFootStep = AssetDatabaseWrapper.LoadAssetAtPath<AudioClip>(TDDManagerCommon.ResourcesDirectory + "FootStep/" + fileName + ".ogg");
        }
        
        /// <summary>
        /// ダンジョンフィールドにミニマップを表示/非表示：2023/8/20
        /// </summary>
        public void SwitchDisplayMiniMap(bool switchDisplay)
        {
            if (TDDManagerCommon.Script == null) { return; }
            TDDManagerCommon.Script.ChangeDisplayMiniMap(switchDisplay);
        }


        /// <summary>
        /// ダンジョンフィールドのミニマップ画像を変更：2023/8/20
        /// </summary>
        public void SetMiniMapFile(int MiniMapFile)
        {
            if (TDDManagerCommon.Script == null) { return; }
            // The formatted name is stored on the manager first, and LoadMiniMapFile is then given
            // that stored value: 5 becomes "05".
            TDDManagerCommon.Script.MiniMapFileName = MiniMapFile.ToString("D2");
            TDDManagerCommon.Script.LoadMiniMapFile(TDDManagerCommon.Script.MiniMapFileName);
        }


        /// <summary>
        /// ダンジョンフィールドのミニマップ画面を調整：2023/8/20
        /// </summary>
        public void SetMiniMapSetting(int Width, int Height, double Scale, double PostionX, double PostionY, double AnchorMinX, double AnchorMinY, double AnchorMaxX, double AnchorMaxY, double PivotX, double PivotY)
        {
            if (TDDManagerCommon.Script == null) { return; }
            // Returns without changing any setting when the manager has no mini-map.
            if (TDDManagerCommon.Script.MiniMap == null) { return; }
            // Width and height count cells on each side of a centre cell: the stored size is Width
            // * 2 + 1, so 4 gives the default 9 and 0 gives 1.
            TDDManagerCommon.Script.miniMapWidth = Width * 2 + 1;
            TDDManagerCommon.Script.miniMapHeight = Height * 2 + 1;
            // A single Scale value drives both axes, so width and height always scale by the same
            // factor.
            TDDManagerCommon.Script.miniMapScaleWidth = (float)Scale;
            TDDManagerCommon.Script.miniMapScaleHeight = (float)Scale;
            TDDManagerCommon.Script.miniMapPostionX = (float)PostionX;
            TDDManagerCommon.Script.miniMapPostionY = (float)PostionY;
            TDDManagerCommon.Script.miniMapAnchorMinX = (float)AnchorMinX;
            TDDManagerCommon.Script.miniMapAnchorMinY = (float)AnchorMinY;
            TDDManagerCommon.Script.miniMapAnchorMaxX = (float)AnchorMaxX;
            TDDManagerCommon.Script.miniMapAnchorMaxY = (float)AnchorMaxY;
            TDDManagerCommon.Script.miniMapPivotX = (float)PivotX;
            TDDManagerCommon.Script.miniMapPivotY = (float)PivotY;
            // Runs last, after all twelve fields above have been written.
            TDDManagerCommon.Script.SetMiniMapSettingValue();
        }
        
        /// <summary>
        /// ダンジョン情報変数を強制refresh ：2023/9/7
        /// </summary>
        public void RefreshDungeonAll()
        {
            if (TDDManagerCommon.Script == null) { return; }
            // Passes true to GetDungeonInfo, and does nothing before a manager is registered.
            TDDManagerCommon.Script.GetDungeonInfo(true);
        }
        
        /// <summary>
        /// ミニマップの使用の左右/上下反転
        /// </summary>
        public void SwitchMiniMapFunction(bool switchFunction)
        {
            if (TDDManagerCommon.Script == null) { return; }
            TDDManagerCommon.Script.ChangeMiniMapFunction(switchFunction);
        }

        /// <summary>
        /// TDManagerObjectの作成：2023/8/1
        /// </summary>
        private static void SetTDDungenMnager()
        {
            // GameObject.Find matches active objects by name. Because the created manager survives
            // scene loads, later constructions find it and skip building a second one.
            if (GameObject.Find(TDDungeonManagerName) != null) { return; }
            // Manager作成：2023/8/1
            CreateTDDungeonManager();
        }

        /// <summary>
        /// TDManagerObjectの初期構成：2023/8/1
        /// </summary>
        private static GameObject CreateTDDungeonManager()
        {
            // The name given here is the one SetTDDungenMnager searches for, so the two must stay
            // the same.
            GameObject Obj = new(TDDungeonManagerName);
            TDDungeonManager Script = Obj.AddComponent<TDDungeonManager>();
            // The component is kept disabled while its camera, light, field and event objects,
            // footstep clip and initial settings are assigned. It is re-enabled only after
            // registration.
            Script.enabled = false;
            // DungeonCamara情報生成：2023/8/7
            Script.DungeonCamaraObject = CreateDungeonCameraObject();
            // The Camera and Light are read back from the object built by
            // CreateDungeonCameraObject, which adds both components to it.
            Script.DungeonCamera = Script.DungeonCamaraObject.GetComponent<Camera>();
            Script.DungeonLight = Script.DungeonCamaraObject.GetComponent<Light>();
            // DungeonField初期値生成：2023/8/1
            Script.DungeonField = new GameObject("DungeonField");
            // DungeonEvent初期値生成：2023/8/14
            Script.DungeonEvent = new GameObject("DungeonEvent");
            // Object関係をまとめる：2023/8/7
            Script.DungeonCamaraObject.transform.parent = Obj.transform;
            // Parenting the three children under the manager object means the DontDestroyOnLoad
            // call below keeps them alive along with it.
            Script.DungeonField.transform.parent = Obj.transform;
            Script.DungeonEvent.transform.parent = Obj.transform;
            // デフォルト データ割り当て：2023/8/7
            Script.AudioClipFootStep = AssetDatabaseWrapper.LoadAssetAtPath<AudioClip>(TDDManagerCommon.ResourcesDirectory + "FootStep/" + TDDManagerCommon.DefultFootStepSoundFileName + ".ogg");
            // TD操作の暫定設定：2023/8/1
            Script.SetInitValue(isDecisionButton, isMappingFunction, variableIndexToStart, variableRangeToUse, variableInfoIndex, isTDFromStartup);

            // DontDestroyOnLoad keeps this root object and its hierarchy across scene loads, and
            // the Find check in SetTDDungenMnager relies on that to avoid building it twice.
            DontDestroyOnLoad(Obj);
            //Managaer情報登録：2023/8/1
            TDDManagerCommon.Set(Obj);
            // Enabled only once TDDManagerCommon.Script points to this component, so Unity's
            // enable callback runs with the registration already in place.
            Script.enabled = true;
            // ミニマップ割り当て：2023/8/20
            Script.LoadMiniMapFile(TDDManagerCommon.DefultMiniMapFileName);
            return Obj;
        }

        /// <summary>
        /// DungeonCameraの初期構成：2023/8/5
        /// </summary>
        private static GameObject CreateDungeonCameraObject()
        {
            // Cameraオブジェクトを作成：2023/8/5
            GameObject Obj = new GameObject("DungeonCamera")
            {
                transform = { eulerAngles = new Vector3(TDDManagerCommon.DefultCameraRotationX, TDDManagerCommon.DefultCameraRotationY, TDDManagerCommon.DefultCameraRotationZ) }
            };
            // カメラコンポーネント割り当て：2023/8/5
            Camera Cam = Obj.AddComponent<Camera>();
            // Clears to solid black before drawing, so areas with no geometry show black.
            Cam.clearFlags = CameraClearFlags.SolidColor;
            Cam.backgroundColor = Color.black;
            Cam.orthographic = false;
            Cam.fieldOfView = TDDManagerCommon.DefultCameraFieldOfView;
            Cam.orthographicSize = TDDManagerCommon.DefultCameraOrthographicSize;
            Cam.nearClipPlane = TDDManagerCommon.DefultCameraNearClipPlane;
            Cam.farClipPlane = TDDManagerCommon.DefultCameraFarClipPlane;
            Cam.rect = new Rect(TDDManagerCommon.DefultCameraRectX, TDDManagerCommon.DefultCameraRectY, TDDManagerCommon.DefultCameraRectW, TDDManagerCommon.DefultCameraRectH);
            // The camera starts at the back depth of -2 and disabled, so it renders nothing until
            // something enables it.
            Cam.depth = TDDManagerCommon.DefultCameraDepthBack;
            Cam.usePhysicalProperties = false;
            Cam.enabled = false;
            // ライトコンポーネント割り当て：2023/8/5
            Light Lig = Obj.AddComponent<Light>();
            // The point light shares the camera's object, so it moves with the view and lights up
            // to 5 units around it.
            Lig.type = LightType.Point;
            Lig.range = TDDManagerCommon.DefultLightRange;
            // Intensity and bounce intensity are fixed here rather than taken from
            // TDDManagerCommon. Shadows are turned off.
            Lig.intensity = 5f;
            Lig.bounceIntensity = 1f;
            Lig.shadows = LightShadows.None;
            return Obj;
        }

        /// <summary>
        /// イベント情報を読み込み ：2023/8/19
        /// </summary>
        public void ChangeObjectDisplay(int objectName)
        {
            string memo;
            // Maps a number to a memo string. Values 1 to 5 are fixed names, and 6 to 31 are
            // EventA to EventZ in order, so 8 is 6 + 2 and gives EventC. Every other value,
            // including 0 and negatives, gives "None".
            switch (objectName)
            {
                case 1:
                    memo = "Wall";
                    break;
                case 2:
                    memo = "Door";
                    break;
                case 3:
                    memo = "DownStairs";
                    break;
                case 4:
                    memo = "UpStairs";
                    break;
                case 5:
                    memo = "Dark";
                    break;
                case 6:
                    memo = "EventA";
                    break;
                case 7:
                    memo = "EventB";
                    break;
                case 8:
                    memo = "EventC";
                    break;
                case 9:
                    memo = "EventD";
                    break;
                case 10:
                    memo = "EventE";
                    break;
                case 11:
                    memo = "EventF";
                    break;
                case 12:
                    memo = "EventG";
                    break;
                case 13:
                    memo = "EventH";
                    break;
                case 14:
                    memo = "EventI";
                    break;
                case 15:
                    memo = "EventJ";
                    break;
                case 16:
                    memo = "EventK";
                    break;
                case 17:
                    memo = "EventL";
                    break;
                case 18:
                    memo = "EventM";
                    break;
                case 19:
                    memo = "EventN";
                    break;
                case 20:
                    memo = "EventO";
                    break;
                case 21:
                    memo = "EventP";
                    break;
                case 22:
                    memo = "EventQ";
                    break;
                case 23:
                    memo = "EventR";
                    break;
                case 24:
                    memo = "EventS";
                    break;
                case 25:
                    memo = "EventT";
                    break;
                case 26:
                    memo = "EventU";
                    break;
                case 27:
                    memo = "EventV";
                    break;
                case 28:
                    memo = "EventW";
                    break;
                case 29:
                    memo = "EventX";
                    break;
                case 30:
                    memo = "EventY";
                    break;
                case 31:
                    memo = "EventZ";
                    break;
                default:
                    memo = "None";
                    break;
            }
            // The memo is stored against the id returned by
            // AddonManager.Instance.GetCurrentEventId, so it lands on whichever event issues this
            // command.
            TDDManagerCommon.Script.SetMapEventMemo(RPGMaker.Codebase.Runtime.Addon.AddonManager.Instance.GetCurrentEventId(), memo);
        }

        /// <summary>
        /// マップチップ調査済み ：2023/9/3
        /// </summary>
        public void ChangeCurrentToExplored()
        {
            TDDManagerCommon.Script.ChangeCurrentToExplored();
        }
        /// <summary>
        /// マップチップ未調査　：2023/9/3
        /// </summary>
        public void ChangeCurrentToUnexplored()
        {
            TDDManagerCommon.Script.ChangeCurrentToUnexplored();
        }
    }
}
