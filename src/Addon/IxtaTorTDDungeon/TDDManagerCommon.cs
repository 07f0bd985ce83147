/*
 * Holds the static state that links the add-on's command class to one TDDungeonManager component,
 * plus the shared default values both sides read. Set is the registration point: it stores the
 * GameObject and its component and raises isEnable, or clears all three when the component is
 * missing. Most command methods check Script before forwarding a call. The constants give the
 * dungeon camera, light, mini-map layout, mini-map chip keys and footstep sound their starting
 * values. The menu fields name hierarchy locations as plain strings.
 */
using UnityEngine;

namespace RPGMaker.Codebase.Addon.IxtaTorTDDungeon
{
    /// <summary>
    /// AddOnTDDManagerの管理用静的クラス：2023/7/30
    /// </summary>
    public static class TDDManagerCommon
    {
        // ResourcesのPath：2023/8/2
        public const string ResourcesDirectory = "Assets/RPGMaker/Codebase/Add-ons/ixtaTorTDDungeon/Resource/";
        // TDManagerObject：2023/7/30
        static GameObject Object;
        // TDManager：2023/7/30
        public static TDDungeonManager Script;
        // DungeonCameraデフォルト値：2023/8/5
        public const float DefultCameraFieldOfView = 75f;
        /// <summary>
        /// Orthographic size only takes effect on an orthographic camera, and
        /// CreateDungeonCameraObject builds a perspective one, so this zero does not shape the
        /// dungeon view.
        /// </summary>
        public const float DefultCameraOrthographicSize = 0f;
        /// <summary>
        /// Clip planes are world-unit distances from the camera: with 0.01 and 10, anything nearer
        /// than 0.01 or farther than 10 is not drawn.
        /// </summary>
        public const float DefultCameraNearClipPlane = 0.01f;
        public const float DefultCameraFarClipPlane = 10f;
        /// <summary>
        /// The viewport rect is normalized, so X 0, Y 0, width 1 and height 1 cover the whole
        /// screen.
        /// </summary>
        public const float DefultCameraRectX = 0f;
        public const float DefultCameraRectY = 0f;
        public const float DefultCameraRectW = 1f;
        public const float DefultCameraRectH = 1f;
        /// <summary>
        /// Cameras with higher depth draw after, and over, those with lower depth;
        /// CreateDungeonCameraObject starts the dungeon camera at the back value of -2.
        /// </summary>
        public const float DefultCameraDepthFront = 2f;
        public const float DefultCameraDepthBack = -2f;
        public const float DefultCameraPostionX = 0f;
        public const float DefultCameraPostionY = 0f;
        public const float DefultCameraPostionZ = 0.2f;
        /// <summary>
        /// Rotation defaults are Euler angles in degrees, applied together as (90, -90, 90) when
        /// the camera object is created.
        /// </summary>
        public const float DefultCameraRotationX = 90f;
        public const float DefultCameraRotationY = -90f;
        public const float DefultCameraRotationZ = 90f;
        /// <summary>
        /// Range of the point light that sits on the camera object, in world units: nothing beyond
        /// 5 units from it receives its light.
        /// </summary>
        public const float DefultLightRange = 5f;
        // ミニマップデフォルト値：2023/8/20
        public const string DefultMiniMapFileName = "00";
        public const int MiniMapChipWidth = 32;
        public const int MiniMapChipHeight = 32;
        public const int MiniMapMaxSize = 15;
        /// <summary>
        /// The defaults of 9 are odd numbers because SetMiniMapSetting stores Width * 2 + 1; an
        /// input of 4 produces exactly these values.
        /// </summary>
        public const int DefultMiniMapWidth = 9;
        public const int DefultMiniMapHeight = 9;
        public const float DefultMiniMapPostionX = -32f;
        public const float DefultMiniMapPostionY = 32f;
        public const float DefultMiniMapScaleWidth = 1.0f;
        public const float DefultMiniMapScaleHeight = 1.0f;
        /// <summary>
        /// Anchor min equals anchor max on both axes, at (1, 0), so the anchors form a single point
        /// rather than a stretched region.
        /// </summary>
        public const float DefultMiniMapAnchorMinX = 1f;
        public const float DefultMiniMapAnchorMinY = 0f;
        public const float DefultMiniMapAnchorMaxX = 1f;
        public const float DefultMiniMapAnchorMaxY = 0f;
        public const float DefultMiniMapPivotX = 1f;
        public const float DefultMiniMapPivotY = 0f;
        /// <summary>
        /// There is one type per key constant below: keys run from 0 to 47, which is 48 values, and
        /// each fits in a byte.
        /// </summary>
        public const int MiniMapChipTypes = 48;
        public const byte MiniMapChipKeyArrow = 0;
        public const byte MiniMapChipKeyWall = 1;
        /// <summary>
        /// The sixteen floor keys, 2 to 17, cover every T/F combination of the four letters exactly
        /// once.
        /// </summary>
        public const byte MiniMapChipKeyFloorFFFF = 2;
        public const byte MiniMapChipKeyFloorTFFF = 3;
        public const byte MiniMapChipKeyFloorFTFF = 4;
        public const byte MiniMapChipKeyFloorFFTF = 5;
        public const byte MiniMapChipKeyFloorFFFT = 6;
        public const byte MiniMapChipKeyFloorTTFF = 7;
        public const byte MiniMapChipKeyFloorTFTF = 8;
        public const byte MiniMapChipKeyFloorTFFT = 9;
        public const byte MiniMapChipKeyFloorFTTF = 10;
        public const byte MiniMapChipKeyFloorFTFT = 11;
        public const byte MiniMapChipKeyFloorFFTT = 12;
        public const byte MiniMapChipKeyFloorTTTF = 13;
        public const byte MiniMapChipKeyFloorTTFT = 14;
        public const byte MiniMapChipKeyFloorFTTT = 15;
        public const byte MiniMapChipKeyFloorTFTT = 16;
        public const byte MiniMapChipKeyFloorTTTT = 17;
        public const byte MiniMapChipKeyDoor = 18;
        public const byte MiniMapChipKeyDownStairs = 19;
        public const byte MiniMapChipKeyUpStairs = 20;
        /// <summary>
        /// Event keys run A to Z in order from 21, so a letter's key is 21 plus its distance from
        /// A: EventC is 21 + 2 = 23, and EventZ is 46.
        /// </summary>
        public const byte MiniMapChipKeyEventA = 21;
        public const byte MiniMapChipKeyEventB = 22;
        public const byte MiniMapChipKeyEventC = 23;
        public const byte MiniMapChipKeyEventD = 24;
        public const byte MiniMapChipKeyEventE = 25;
        public const byte MiniMapChipKeyEventF = 26;
        public const byte MiniMapChipKeyEventG = 27;
        public const byte MiniMapChipKeyEventH = 28;
        public const byte MiniMapChipKeyEventI = 29;
        public const byte MiniMapChipKeyEventJ = 30;
        public const byte MiniMapChipKeyEventK = 31;
        public const byte MiniMapChipKeyEventL = 32;
        public const byte MiniMapChipKeyEventM = 33;
        public const byte MiniMapChipKeyEventN = 34;
        public const byte MiniMapChipKeyEventO = 35;
        public const byte MiniMapChipKeyEventP = 36;
        public const byte MiniMapChipKeyEventQ = 37;
        public const byte MiniMapChipKeyEventR = 38;
        public const byte MiniMapChipKeyEventS = 39;
        public const byte MiniMapChipKeyEventT = 40;
        public const byte MiniMapChipKeyEventU = 41;
        public const byte MiniMapChipKeyEventV = 42;
        public const byte MiniMapChipKeyEventW = 43;
        public const byte MiniMapChipKeyEventX = 44;
        public const byte MiniMapChipKeyEventY = 45;
        public const byte MiniMapChipKeyEventZ = 46;
        /// <summary>
        /// Dark takes the last key, 47, the highest value below MiniMapChipTypes.
        /// </summary>
        public const byte MiniMapChipKeyDark = 47;
        // 足音デフォルト値：2023/8/5
        public const bool DefultIsFootStepSound = true;
        /// <summary>
        /// The command class turns this name into the clip path ResourcesDirectory + "FootStep/" +
        /// name + ".ogg" when it creates the manager.
        /// </summary>
        public const string DefultFootStepSoundFileName = "00";
        /// <summary>
        /// TDDManagerの有効化状態：2023/7/30
        /// </summary>
        public static bool isEnable { get; private set; } = false;
        /// <summary>
        /// TDDManagerの登録/初期化：2023/7/30
        /// </summary>
        public static void Set(GameObject obj)
        {
            // GetComponent gives null when obj has no TDDungeonManager, and that sends Set into
            // the clearing branch.
            TDDungeonManager script = obj.GetComponent<TDDungeonManager>();
            if (script != null)
            {
                // Set assigns Object, Script and isEnable together. Because isEnable has a private
                // setter and only Set writes it, a true isEnable means the last registered object
                // carried the component.
                Object = obj;
                Script = script;
                isEnable = true;
            }
            else
            {
                // Registering an object without the component also drops any earlier registration,
                // so later guarded commands return early.
                Object = null;
                Script = null;
                isEnable = false;
            }
        }
        // MenuWindowのGameObject
        // for2023.2.25
        public static string[] RPGMakerMenuWindows = {
            "Menu/MenuWindow05(Clone)",
            "Menu/MenuWindow06(Clone)",
            "Menu/MenuWindow04(Clone)",
            "Menu/MenuWindow03(Clone)",
            "Menu/MenuWindow02(Clone)",
            "Menu/MenuWindow01(Clone)"
        };
        // for2023.2.26
        // HierarchyにあるRPGMakerのMenu用Canvas下のUICanvas下のMenuIconのPath
        public static string RPGMakerMenuCanvas = "/Canvas";
        public static string RPGMakerMenuIcons = "/UICanvas/MenuIcon";
    }
}
