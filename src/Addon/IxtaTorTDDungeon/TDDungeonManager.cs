/*
 * Renders the current map as a first-person 3D dungeon and, while that view is on, replaces grid
 * movement with turn-and-step controls. On each map change or event change it reloads tile
 * passability and event notes into row-major grids, where row j is tile y = -j. From those grids
 * it builds wall, floor, ceiling and event objects under DungeonField and DungeonEvent, and
 * redraws the minimap textures cut from a chip sheet. Every frame, Update follows the game state,
 * counts down the timed 90-degree turn and moves DungeonCamaraObject and the minimap layers to the
 * player's tile. Static entry points send input to the 3D handlers or to MapManager, sharing the
 * static direction pair, turn timer and isEnable with the instance, while explored cells and the
 * on/off choice are stored as strings in the game's variable list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RPGMaker.Codebase.Runtime.Common;
using RPGMaker.Codebase.CoreSystem.Helper.UnityEditorWrapper;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Encounter;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Event;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.EventMap;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Map;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.Runtime;
using RPGMaker.Codebase.CoreSystem.Knowledge.DataModel.State;
using RPGMaker.Codebase.CoreSystem.Knowledge.Enum;
using RPGMaker.Codebase.Runtime.Battle.Objects;
using RPGMaker.Codebase.Runtime.Common.Enum;
using RPGMaker.Codebase.Runtime.Map;
using RPGMaker.Codebase.Runtime.Map.Component.Character;
using RPGMaker.Codebase.Runtime.Scene.Map;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace RPGMaker.Codebase.Addon.IxtaTorTDDungeon
{
    /// <summary>
    /// The instance owns the grids, the built objects and the minimap objects. Input arrives
    /// through static methods that run without an instance and can only touch the static fields.
    /// The instance acts on their requests in Update: a turn they start through _actorNextDirection
    /// and UpToDirection, and a footstep they flag through IsTriggerFootStepSound. Public setters
    /// such as SetInitValue, ChangeMiniMapFunction and SetLightSettingValue change the
    /// configuration at run time.
    /// </summary>
    public class TDDungeonManager : MonoBehaviour
    {
        /// <summary>
        /// ダンジョン用IDと定数名の連携のもの
        /// </summary>
        private Dictionary<string, DungeonTileEnum> dicDungeonTileName;

        /// <summary> フィールドを作成するオブジェクト </summary>
        public GameObject DungeonField;

        /// <summary> フィールドを作成するオブジェクト(イベント) </summary>
        public GameObject DungeonEvent;

        /// <summary> プレイヤー </summary>
        public GameObject DungeonCamaraObject;

        /// <summary> カメラ </summary>
        public Camera DungeonCamera;

        /// <summary> ライト </summary>
        public Light DungeonLight;


        /// <summary>
        /// 【ミニマップ】主となるオブジェクト名
        /// </summary>
        private const string MiniMapName = "MiniMap";

        /// <summary>
        /// 【ミニマップ】主人公アイコンのオブジェクト名
        /// </summary>
        private const string MiniMapArrowName = "Arrow";

        /// <summary>
        /// 【ミニマップ】ダンジョン壁のオブジェクト名
        /// </summary>
        private const string MiniMapWallName = "Wall";

        /// <summary>
        /// 【ミニマップ】イベントのオブジェクト名
        /// </summary>
        private const string MiniMapEventName = "Event";

        /// <summary>
        /// 【ミニマップ】未探索マスクアイコンのオブジェクト名
        /// </summary>
        private const string MiniMapUnexploredMaskName = "UnexploredMask";

        /// <summary>
        /// ボタン左のオブジェクト名
        /// </summary>
        private const string TurnLeftButtonName = "TurnLeft";

        /// <summary>
        /// ボタン右のオブジェクト名
        /// </summary>
        private const string TurnRightButtonName = "TurnRight";

        /// <summary>
        /// ボタン背のオブジェクト名
        /// </summary>
        private const string TurnBackButtonName = "TurnBack";

        /// <summary>
        /// ボタン前のオブジェクト名
        /// </summary>
        private const string StepForwardButtonName = "StepForward";

        /// <summary>
        /// 3Dダンジョン有効フラグ
        /// </summary>
        public static bool isEnable { get; private set; } = false;

        /// <summary>
        /// 開始時の設定値(初期値)
        /// </summary>
        private static bool initEnable = true;

        /// <summary>
        /// 開始時の設定値(決定ボタン)
        /// </summary>
        private static bool isDecisionButton = true;

        /// <summary>
        /// マッピング機能を有効にするか
        /// </summary>
        private bool isMappingFunction;

        /// <summary>
        /// マッピング情報を保存する変数先頭
        /// </summary>
        private int variableIndexToStart;

        /// <summary>
        /// マッピング情報を保存する変数範囲
        /// </summary>
        private int variableRangeToUse;

        /// <summary>
        /// マッピング情報を保存する変数の使用開始箇所
        /// </summary>
        private int currentVariableIndex;

        /// <summary>
        /// 3DダンジョンのON/OFFの保存情報の変数開始位置
        /// </summary>
        private static int variableInfoIndex = 60;

        /// <summary>
        /// ユニットバリアブルのリスト棒
        /// </summary>
        private List<string> uniteVariables;

        /// <summary>
        /// 3Dダンジョン有効フラグ
        /// </summary>
        private bool isEnable3DD;

        /// <summary>
        /// プレイヤー方向
        /// </summary>
        private static CharacterMoveDirectionEnum _actorNowDirection = CharacterMoveDirectionEnum.Down;

        /// <summary>
        /// カメラ方向
        /// </summary>
        private static CharacterMoveDirectionEnum _actorNextDirection = CharacterMoveDirectionEnum.Down;

        /// <summary>
        /// カメラ到達までの時間
        /// </summary>
        protected static float UpToDirection = 0.0f;

        /// <summary> ダンジョンが前に進む時の1sの進行速度 </summary> 
        protected const float BaseMoveSpeed = 3.75f;

        /// <summary> カメラが90度回転する時の倍率 </summary> 
        protected const float RotationSpeedMagni = 1.5f;

        /// <summary> ダンジョンが90度回転する時の必要時間 </summary> 
        protected const float RotationTimeRequired = 0.17777778f;

        /// <summary> ダンジョンオブジェクトのポジションX </summary> 
        private const int dungeonBasePostionX = 0;

        /// <summary> ダンジョンオブジェクトのポジションY </summary> 
        private const int dungeonBasePostionY = 0;

        /// <summary> ダンジョンオブジェクトのポジションZ </summary > 
        private const int dungeonBasePostionZ = 1000;

        /// <summary> ダンジョンオブジェクトの基本オブジェクトの大きさ x y z を設定 </summary> 
        private float dungeonBaseObjectSize;

        /// <summary> カメラの初期位置Ｘ </summary> 
        public float dungeonCameraBasePostionX;

        /// <summary> カメラの初期位置Ｙ </summary> 
        public float dungeonCameraBasePostionY;

        /// <summary> カメラの初期位置Ｚ </summary> 
        public float dungeonCameraBasePostionZ;

        /// <summary> カメラの向き </summary> 
        private float dungeonCameraRotationX;

        /// <summary> カメラの向き情報Ｙ </summary> 
        public float dungeonCameraBaseRotationY;

        /// <summary> カメラの深さ（手前） </summary> 
        public float dungeonCameraDepthFront;

        /// <summary> カメラの深さ（裏） </summary> 
        public float dungeonCameraDepthBack;

        /// <summary> ライトの影響範囲 </summary> 
        public float dungeonLightRange;

        /// <summary> 各座標での壁情報を保存する配列 </summary> 
        private List<List<DungeonTileEnum>> wallArray;

        /// <summary> 各座標でのイベント情報を保存する配列 </summary> 
        private List<List<DungeonTileEnum>> eventArray;

        /// <summary> 各座標での自動マッピング情報を保存する配列 </summary> 
        private List<List<byte>> automapingArray;

        /// <summary> ダンジョンのタイルグループ </summary> 
        public string DungeonTileGroup;

        /// <summary> 読みこんでいるマップID </summary> 
        private string dungeonMapID;

        /// <summary> The cube that stands in for every missing tile prefab, made once </summary>
        private GameObject dungeonTemplateCube;

        /// <summary> ゲーム開始時のマップ情報を保存する配列 </summary> 
        private Dictionary<string, string> MapEventMemos;

        /// <summary> ゲーム開始時のマップ情報を保存する配列(予約) </summary> 
        private Dictionary<string, string> ReserveMapEventMemos;

        /// <summary> ダンジョンの幅 </summary> 
        private static int dungeonWidth = 0;

        /// <summary> ダンジョンの高さ </summary> 
        private static int dungeonHeight = 0;


        #region DungeonCamaraObject 制御

        /// <summary> ダンジョンカメラオブジェクトの表示状態を保存 </summary> 
        private bool isEnableDungeonCamara;

        /// <summary> 現在のゲーム状態 </summary> 
        private GameStateHandler.GameState befireGameState;

        #endregion


        #region ミニマップ機能　

        /// <summary>
        /// ミニマップ機能を有効にするか
        /// </summary>
        public bool isFunctinMiniMap;

        /// <summary>
        /// ミニマップを表示するか
        /// </summary>
        public bool isDisplayMiniMap;

        /// <summary>
        /// 読み込むミニマップファイル名
        /// </summary>
        public string MiniMapFileName;

        /// <summary>
        /// 読み込んだミニマップファイル
        /// </summary>
        private Texture2D MiniMapTexture;

        /// <summary>
        /// ミニマップファイルの幅（チップ数）
        /// </summary>
        public int miniMapWidth;

        /// <summary>
        /// ミニマップファイルの高さ（チップ数）
        /// </summary>
        public int miniMapHeight;

        /// <summary>
        /// ミニマップの位置X
        /// </summary>
        public float miniMapPostionX;

        /// <summary>
        /// ミニマップの位置Y
        /// </summary>
        public float miniMapPostionY;

        /// <summary>
        /// ミニマップの大きさ変更値の幅
        /// </summary>
        public float miniMapScaleWidth;

        /// <summary>
        /// ミニマップの大きさ変更値の高さ
        /// </summary>
        public float miniMapScaleHeight;

        /// <summary>
        /// ミニマップのキャンパスｘ最小値
        /// </summary>
        public float miniMapAnchorMinX;

        /// <summary>
        /// ミニマップのキャンパスｙ最小値
        /// </summary>
        public float miniMapAnchorMinY;

        /// <summary>
        /// ミニマップのキャンパスｘ最大値
        /// </summary>
        public float miniMapAnchorMaxX;

        /// <summary>
        /// ミニマップのキャンパスｙ最大値
        /// </summary>
        public float miniMapAnchorMaxY;

        /// <summary>
        /// ミニマップの基準点X
        /// </summary>
        public float miniMapPivotX;

        /// <summary>
        /// ミニマップの基準点Y
        /// </summary>
        public float miniMapPivotY;

        /// <summary>
        /// ミニマップの全体
        /// </summary>
        public RectTransform MiniMap;

        /// <summary>
        /// ミニマップの主人公アイコン
        /// </summary>
        private RectTransform MiniMapArrow;

        /// <summary>
        /// ミニマップの地形
        /// </summary>
        private RectTransform MiniMapWall;

        /// <summary>
        /// ミニマップのイベントアイコン
        /// </summary>
        private RectTransform MiniMapEvent;

        /// <summary>
        /// ミニマップの未探索マスクのアイコン
        /// </summary>
        private RectTransform MiniMapUnexploredMask;

        /// <summary>
        /// ミニマップの地形
        /// </summary>
        private RawImage MiniMapWallRawImage;

        /// <summary>
        /// ミニマップのイベントアイコン
        /// </summary>
        private RawImage MiniMapEventRawImage;

        /// <summary>
        /// ミニマップの未探索マスクのアイコン
        /// </summary>
        private RawImage MiniMapUnexploredMaskRawImage;

        #endregion


        #region ダンジョン回転時の足音

        /// <summary>
        /// 足音を再生するかどうか
        /// </summary>
        public bool IsFootStepSound;

        /// <summary>
        /// ダンジョン回転時の足音音声
        /// </summary>
        public AudioClip AudioClipFootStep;

        /// <summary>
        /// 足音を再生させるフラグ
        /// </summary>
        public static bool IsTriggerFootStepSound;

        #endregion


        /// <summary>
        /// Static so it keeps its value between calls to the static CheckEncount. When the party
        /// has the half-encounter trait, each triggered encounter flips it. Starting from false,
        /// the first encounter sets it to true and is skipped, and the second sets it back to false
        /// and goes ahead, so every other encounter is dropped.
        /// </summary>
        private static bool _skipEncount;

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            // The static turn and step handlers cannot reach this component's AudioSource, so they
            // only raise the flag and the sound plays here on the next frame.
            if (IsTriggerFootStepSound)
            {
                SoundFootStep();
            }

            // befireGameState holds the state seen on the previous frame, so the block below runs
            // only on the frame where the state changes, not on every frame.
            var state = GameStateHandler.CurrentGameState();
            if (befireGameState != state)
            {
                // On any state change while SceneMap is loaded and no Title, Battle or GameOver
                // scene is, the menu canvas camera and the four 3D buttons are applied again. Both
                // helpers skip work already done: buttons are looked up by name and the canvas is
                // left alone when it already has a camera.
                if (IsActiveSceneMap())
                {
                    SetWorldCameraToMenuCanvas();
                    Set3DClickButton();
                }

                // Any state other than MAP, MENU or EVENT (a battle, for example) clears the 3D
                // flag, so the next return to a map state rebuilds the dungeon. Only GAME_OVER and
                // NONE also push the dungeon camera back to its rear depth; other states leave it
                // at the front depth.
                if (state != GameStateHandler.GameState.MAP &&
                    state != GameStateHandler.GameState.MENU &&
                    state != GameStateHandler.GameState.EVENT)
                {
                    if (((state == GameStateHandler.GameState.GAME_OVER) || (state == GameStateHandler.GameState.NONE)))
                    {
                        EnableDungeonCamera(false);
                    }
                    EnableThreeDimensionDungeon(false);
                }
            }

            // Map states run the per-frame work only once a map is loaded. MENU and EVENT count as
            // map states, so the view keeps following the player while a menu or event is open.
            if (MapManager.CurrentMapDataModel != null)
            {
                if ((state == GameStateHandler.GameState.MAP) || (state == GameStateHandler.GameState.MENU) || (state == GameStateHandler.GameState.EVENT))
                {
                    // isEnable3DD is false after leaving map states or after
                    // SetProcessSwitch(false). EnableThreeDimensionDungeon(true) calls
                    // GetDungeonInfo, which reloads the grids and redraws everything, and then the
                    // camera returns to the front depth.
                    if (!isEnable3DD)
                    {
                        EnableThreeDimensionDungeon(true);
                        EnableDungeonCamera(true);
                    }

                    // For the loaded map, FinishNextDirect must run first because it can finish a
                    // turn and change _actorNowDirection, which the camera and the arrow then read
                    // on the same frame.
                    if (dungeonMapID == MapManager.CurrentMapDataModel.id)
                    {
                        FinishNextDirect();
                        SynchronnizeCameraPosition();
                        SynchronnizeMiniMapPosition();
                    }
                    else
                    {
                        // The loaded id no longer matches the current map, so the whole dungeon is
                        // rebuilt; the true argument redraws the field as well as the events.
                        GetDungeonInfo(true);
                    }
                }
            }

            // Stored only after all the checks above, so a change is seen exactly once.
            befireGameState = state;

            // ダンジョン内のイベントが変化した時のチェック
            UpdateThreeDimensionDungeonEvent();
        }

        /// <summary>
        /// メニューキャンバスのカメラを元に戻す
        /// </summary>
        private void SetWorldCameraToMenuCanvas()
        {
            // Walks the known menu window prefixes and handles only the first menu canvas it
            // finds. If that canvas already has a world camera it stops without changes; otherwise
            // it takes the map camera and the weather sorting layer.
            foreach (var s in TDDManagerCommon.RPGMakerMenuWindows)
            {
                var menuCanvas = GameObject.Find(s + TDDManagerCommon.RPGMakerMenuCanvas);
                if (menuCanvas != null)
                {
                    var canvas = menuCanvas.GetComponent<Canvas>();
                    if (canvas.worldCamera != null)
                        break;

                    canvas.worldCamera = MapManager.GetCamera();
                    canvas.sortingLayerID = CoreSystem.Helper.UnityUtil.SortingLayerManager
                        .GetId(CoreSystem.Helper.UnityUtil.SortingLayerManager.SortingLayerIndex.Runtime_Weather);
                    break;
                }
            }
        }

        /// <summary>
        /// マップがループしない場合のキャラクターポジションの補正
        /// </summary>
        private void SetNotLoopPosition()
        {
            // Called only from SetProcessSwitch(true), so that switching the view on puts the
            // player on a tile inside the map. The width and height of the current map are the
            // wrap sizes for the live tile position.
            var width = MapManager.CurrentMapDataModel.width;
            var height = MapManager.CurrentMapDataModel.height;
            var x = MapManager.OperatingCharacter.x_now;
            var y = MapManager.OperatingCharacter.y_now;

            int setX;
            // Wraps x into 0 to width - 1. With width 20, x 23 becomes 3, x -3 becomes 20 - 3 =
            // 17 and x -20 becomes 0.
            if (x >= width)
            {
                setX = x % width;
            }
            else if (x < 0)
            {
                setX = (width - (Math.Abs(x) % width)) % width;
            }
            else
            {
                setX = x;
            }

            int setY;
            // Rows run downward as negative y, so y is flipped before wrapping and flipped back
            // after. With height 15, y -17 becomes -2, y 2 above the top becomes -(15 - 2) =
            // -13, and y 15 becomes 0.
            if (y * -1 >= height)
            {
                setY = y * -1 % height * -1;
            }
            else if (y * -1 < 0)
            {
                setY = (height - (Math.Abs(y) % height)) % height * -1;
            }
            else
            {
                setY = y;
            }

            // When both wrapped values equal the current ones, the player is already inside the
            // map and is not moved. Otherwise SetToPositionOnTile places the player on the wrapped
            // tile.
            if (x == setX && y == setY)
            {
                return;
            }
            else
            {

                MapManager.OperatingCharacter.SetToPositionOnTile(new Vector2
                {
                    x = setX,
                    y = setY
                });
            }

        }

        /// <summary>
        /// ３Dダンジョンの有効状態を切り替えます
        /// </summary>
        /// <param name="enable">
        /// TRUE : 切り替えて有効にします
        /// FALSE : 切り替えて無効にします
        /// </param>
        public void SetProcessSwitch(bool enable)
        {
            // isEnable is static and every Covered3DD entry point reads it, so input goes to the
            // other handler set from the next key press on.
            isEnable = enable;

            if (enable)
            {
                SetNotLoopPosition();
                // ChangeDisplayMiniMap ends in SetMiniMapSettingValue, which shows the minimap
                // only now that isEnable is true and the feature and display flags are also set.
                ChangeDisplayMiniMap(isDisplayMiniMap);
                DungeonCamaraObject.SetActive(true);
            }
            else
            {
                if (MiniMap)
                    MiniMap.gameObject.SetActive(false);
                DungeonCamaraObject.SetActive(false);
                // Clearing this makes the next Update in a map state call
                // EnableThreeDimensionDungeon(true) again, which reloads the grids. The camera
                // object stays inactive, so nothing is shown.
                isEnable3DD = false;
            }

            // Stores the new choice as "1" or "2" in the variable slot variableInfoIndex, which
            // GetDungeonInfo reads back through SetControlSetting on the next map change.
            SetCurrentDisplayInfo(); // 現在値を変更して保存
        }

        /// <summary>
        /// 現在設定内容を取得
        /// </summary>
        private int GetCurrentDisplayInfo()
        {
            // Returns 1 for on and 2 for off, as stored in the variable slot. An index outside the
            // list, text that is not a number, or a stored 0 all give 0, which means the view was
            // never switched; the current isEnable then decides. For example, "2" gives 2, while
            // an empty string fails to parse, gives 0, and becomes 1 when isEnable is true. Any
            // other number, such as 5, is returned unchanged and SetControlSetting then ignores
            // it.
            int stateValue = 0;
            SetUniteVariables();
            if (variableInfoIndex >= 0 && variableInfoIndex < uniteVariables.Count)
            {
                try { stateValue = int.Parse(uniteVariables[variableInfoIndex]); } catch { stateValue = 0; }
            }
            // 切り替え状態未変更
            if (stateValue == 0)
            {
                if (isEnable) stateValue = 1; else stateValue = 2;
            }
            return stateValue;
        }

        /// <summary>
        /// 現在値を変更して保存
        /// </summary>
        private void SetCurrentDisplayInfo()
        {
            // Writes into the list taken from the runtime save data, and only when the slot index
            // falls inside that list.
            SetUniteVariables();
            if (variableInfoIndex >= 0 && variableInfoIndex < uniteVariables.Count)
            {
                if (isEnable) uniteVariables[variableInfoIndex] = "1"; else uniteVariables[variableInfoIndex] = "2";
            }
        }

        /// <summary>
        /// ユニットバリアブルをチェック/読み込み
        /// </summary>
        private void SetUniteVariables()
        {
            // Loaded lazily and fetched again only while null or empty, so the list taken on the
            // first successful call is the one used from then on.
            if (uniteVariables == null || uniteVariables.Count == 0)
            {
                uniteVariables = DataManager
                        .Self()
                        .GetRuntimeSaveDataModel()
                        ?.variables
                        ?.data;
            }
        }

        /// <summary>
        /// ３Dダンジョン登録情報を設定
        /// ボタン作成にも使用
        /// </summary>
        public void SetInitValue(bool isDecision, bool isMapping, int indexStart, int rangeToUse, int infoIndex, bool enableTD)
        {
            // Set as static, so the static DesiceKeyEventFor3DD can check whether the decide key
            // talks to events.
            isDecisionButton = isDecision;
            isMappingFunction = isMapping;
            variableIndexToStart = indexStart;
            variableRangeToUse = rangeToUse;
            // Resetting to -1 makes the next LoadAutoMappingData search the slot range again,
            // since the range may have moved.
            currentVariableIndex = -1;
            variableInfoIndex = infoIndex;
            initEnable = enableTD;
            // isEnable and the camera object change at once, without the position correction and
            // minimap refresh that SetProcessSwitch does.
            isEnable = enableTD;

            DungeonCamaraObject.SetActive(enableTD);
        }

        /// <summary>
        /// MapSceneがアクティブかどうか
        /// </summary>
        private bool IsActiveSceneMap()
        {
            // Checks every loaded scene. A Title, Battle or GameOver scene anywhere returns false
            // at once, whatever the order, and true needs a scene named SceneMap. For example,
            // SceneMap plus Battle gives false, and SceneMap alone gives true.
            bool returnValue = false;
            for (var indexOfLoadedScene = 0; indexOfLoadedScene < SceneManager.sceneCount; indexOfLoadedScene++)
            {
                var sceneAtIndex = SceneManager.GetSceneAt(indexOfLoadedScene);
                if (sceneAtIndex.name == "Title")
                {
                    return false;
                }

                if (sceneAtIndex.name == "Battle")
                {
                    return false;
                }

                if (sceneAtIndex.name == "SceneMap")
                {
                    returnValue = true;
                }

                if (sceneAtIndex.name == "GameOver")
                {
                    return false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// ３次元ダンジョンを描画
        /// </summary>
        public void EnableThreeDimensionDungeon(bool isEnable)
        {
            // When enabling, GetDungeonInfo rebuilds the grids and the 3D objects before the flag
            // is raised. Disabling only clears the flag and leaves the built objects in place.
            if (isEnable)
            {
                GetDungeonInfo();
            }

            isEnable3DD = isEnable;
        }

        /// <summary>
        /// ３次元ダンジョンカメラを有効化
        /// </summary>
        private void EnableDungeonCamera(bool isEnable)
        {
            // Unity draws cameras with a higher depth after lower ones, so switching between the
            // front and back depth decides whether the dungeon view covers the map camera.
            // Disabling moves the camera behind and leaves it enabled.
            if (isEnable)
            {
                DungeonCamera.depth = dungeonCameraDepthFront;
                DungeonCamera.enabled = true;
            }
            else
            {
                DungeonCamera.depth = dungeonCameraDepthBack;
            }
        }

        /// <summary>
        /// ３次元ダンジョンカメラの位置/回転の調整
        /// </summary>
        private void SynchronnizeCameraPosition()
        {
            // Camera.main's parent gives the player's map position. Its x and y are scaled by
            // dungeonBaseObjectSize, the same scaling DrawThreeDimensionDungeonField uses to place
            // tiles, and z stays at floor level plus the set height.
            if (false == isEnable3DD)
            {
                return;
            }

            // バトルシーンならやらない
            if (SceneManager.GetSceneByName("Battle").IsValid())
            {
                return;
            }

            try

            {
                var mainCameraParent = Camera.main.gameObject.transform.parent;
                DungeonCamaraObject.transform.position = new Vector3(
                    (dungeonBasePostionX + dungeonCameraBasePostionX) + ((mainCameraParent.position.x) * dungeonBaseObjectSize),
                    (dungeonBasePostionY + dungeonCameraBasePostionY) + ((mainCameraParent.position.y) * dungeonBaseObjectSize),
                    dungeonBasePostionZ + dungeonCameraBasePostionZ);
                // The facing becomes a rotation about X: Left 0, Down 90, Right 180, Up 270. Any
                // other direction leaves the camera as it was for this frame.
                if (_actorNowDirection == CharacterMoveDirectionEnum.Left)
                {
                    dungeonCameraRotationX = 0;
                }
                else if (_actorNowDirection == CharacterMoveDirectionEnum.Down)
                {
                    dungeonCameraRotationX = 90;
                }
                else if (_actorNowDirection == CharacterMoveDirectionEnum.Right)
                {
                    dungeonCameraRotationX = 180;
                }
                else if (_actorNowDirection == CharacterMoveDirectionEnum.Up)
                {
                    dungeonCameraRotationX = 270;
                }
                else
                {
                    return;
                }

                // During a turn, magni is the part of the turn already done: (RotationTimeRequired
                // - UpToDirection) / RotationTimeRequired, rising from 0 to 1 as FinishNextDirect
                // counts UpToDirection down. Halfway through a Left to Down turn, magni is 0.5 and
                // the angle is 0 + 90 * 0.5 = 45. A quarter turn adds plus or minus 90 and a turn
                // back adds -180.
                if (_actorNowDirection != _actorNextDirection)
                {
                    var magni = (RotationTimeRequired - UpToDirection == 0) ? 0.0f : (RotationTimeRequired - UpToDirection) / RotationTimeRequired;
                    if (_actorNowDirection == CharacterMoveDirectionEnum.Left)
                    {
                        if (_actorNextDirection == CharacterMoveDirectionEnum.Down)
                        {
                            dungeonCameraRotationX += (90 * magni);
                        }
                        else if (_actorNextDirection == CharacterMoveDirectionEnum.Right)
                        {
                            dungeonCameraRotationX += (-180 * magni);
                        }
                        else if (_actorNextDirection == CharacterMoveDirectionEnum.Up)
                        {
                            dungeonCameraRotationX += (-90 * magni);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (_actorNowDirection == CharacterMoveDirectionEnum.Down)
                    {
                        if (_actorNextDirection == CharacterMoveDirectionEnum.Left)
                        {
                            dungeonCameraRotationX += (-90 * magni);
                        }
                        else if (_actorNextDirection == CharacterMoveDirectionEnum.Right)
                        {
                            dungeonCameraRotationX += (90 * magni);
                        }
                        else if (_actorNextDirection == CharacterMoveDirectionEnum.Up)
                        {
                            dungeonCameraRotationX += (-180 * magni);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (_actorNowDirection == CharacterMoveDirectionEnum.Right)
                    {
                        if (_actorNextDirection == CharacterMoveDirectionEnum.Left)
                        {
                            dungeonCameraRotationX += (-180 * magni);
                        }
                        else if (_actorNextDirection == CharacterMoveDirectionEnum.Down)
                        {
                            dungeonCameraRotationX += (-90 * magni);
                        }
                        else if (_actorNextDirection == CharacterMoveDirectionEnum.Up)
                        {
                            dungeonCameraRotationX += (90 * magni);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (_actorNowDirection == CharacterMoveDirectionEnum.Up)
                    {
                        if (_actorNextDirection == CharacterMoveDirectionEnum.Left)
                        {
                            dungeonCameraRotationX += (90 * magni);
                        }
                        else if (_actorNextDirection == CharacterMoveDirectionEnum.Down)
                        {
                            dungeonCameraRotationX += (-180 * magni);
                        }
                        else if (_actorNextDirection == CharacterMoveDirectionEnum.Right)
                        {
                            dungeonCameraRotationX += (-90 * magni);
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                DungeonCamaraObject.transform.eulerAngles = new Vector3(
                    dungeonCameraRotationX, TDDManagerCommon.DefultCameraRotationY, TDDManagerCommon.DefultCameraRotationZ);

                // The extra tilt is applied as a local rotation after the base angles are set, so
                // it stays the same for every facing.
                if (dungeonCameraBaseRotationY != 0)
                {
                    DungeonCamaraObject.transform.Rotate(dungeonCameraBaseRotationY, 0, 0);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ミニマップの位置/回転の調整
        /// </summary>
        private void SynchronnizeMiniMapPosition()
        {
            // Every guard must pass: the view and the minimap are on, the minimap layers exist, a
            // character is being controlled, and no battle scene is loaded. A failed guard leaves
            // the minimap where it was on the last frame.
            if (false == isEnable)
            {
                return;
            }

            if (false == isEnable3DD)
            {
                return;
            }

            if (false == isFunctinMiniMap)
            {
                return;
            }

            if (false == isDisplayMiniMap)
            {
                return;
            }

            if (MiniMapArrow == null)
            {
                return;
            }

            if (MiniMapWall == null)
            {
                return;
            }

            if (MiniMapEvent == null)
            {
                return;
            }

            if (MapManager.OperatingCharacter == null)
            {
                return;
            }


            // バトルシーンならやらない
            if (SceneManager.GetSceneByName("Battle").IsValid())
            {
                return;
            }

            try
            {
                // 探索によるマスクのポジションを変える
                if (isMappingFunction)
                {
                    // Marks the current and the facing tile as explored before the mask moves, so
                    // a new cell is uncovered on the same frame the player reaches it.
                    UpdateToExplore();
                    // The layers have a top-left pivot on a centred anchor. Shifting them by one
                    // scaled cell (32 px times the scale) per tile plus half a cell puts the
                    // centre of the player's tile at the minimap centre. At scale 1, x_now 3
                    // gives -3 * 32 - 16 = -112, and tile 3 spans 96 to 128. y_now -2 gives
                    // 64 + 16 = 80, and row 2 spans 64 to 96 down from the top.
                    MiniMapUnexploredMask.anchoredPosition3D = new Vector3(
                            (MapManager.OperatingCharacter.x_now * -TDDManagerCommon.MiniMapChipWidth * miniMapScaleWidth)
                            - TDDManagerCommon.MiniMapChipWidth / 2 * miniMapScaleWidth,
                            (MapManager.OperatingCharacter.y_now * -TDDManagerCommon.MiniMapChipHeight * miniMapScaleHeight)
                            + TDDManagerCommon.MiniMapChipHeight / 2 * miniMapScaleHeight,
                            0);
                }

                // マップ上の位置を合わせる
                MiniMapWall.anchoredPosition3D = new Vector3(
                            (MapManager.OperatingCharacter.x_now * -TDDManagerCommon.MiniMapChipWidth * miniMapScaleWidth)
                            - TDDManagerCommon.MiniMapChipWidth / 2 * miniMapScaleWidth,
                            (MapManager.OperatingCharacter.y_now * -TDDManagerCommon.MiniMapChipHeight * miniMapScaleHeight)
                            + TDDManagerCommon.MiniMapChipHeight / 2 * miniMapScaleHeight,
                            0);
                // The wall, event and mask layers all get the same offset, so their cells stay
                // lined up over each other.
                MiniMapEvent.anchoredPosition3D = new Vector3(
                            (MapManager.OperatingCharacter.x_now * -TDDManagerCommon.MiniMapChipWidth * miniMapScaleWidth)
                            - TDDManagerCommon.MiniMapChipWidth / 2 * miniMapScaleWidth,
                            (MapManager.OperatingCharacter.y_now * -TDDManagerCommon.MiniMapChipHeight * miniMapScaleHeight)
                            + TDDManagerCommon.MiniMapChipHeight / 2 * miniMapScaleHeight,
                            0);

                // 矢印の方向
                var rotationZ = 0.0f;
                // The arrow turns about Z by facing: Up 0, Left 90, Down 180, Right 270. It reads
                // _actorNowDirection, so during a turn the arrow keeps the old facing and jumps
                // when the turn ends, while the camera turns smoothly.
                if (_actorNowDirection == CharacterMoveDirectionEnum.Left)
                {
                    rotationZ = 90.0f;
                }
                else if (_actorNowDirection == CharacterMoveDirectionEnum.Down)
                {
                    rotationZ = 180.0f;
                }
                else if (_actorNowDirection == CharacterMoveDirectionEnum.Right)
                {
                    rotationZ = 270.0f;
                }
                else if (_actorNowDirection == CharacterMoveDirectionEnum.Up)
                {
                    rotationZ = 0.0f;
                }
                else
                {
                    return;
                }

                MiniMapArrow.rotation = Quaternion.Euler(0, 0, rotationZ);
            }
            catch
            {
            }
        }

        /// <summary>
        /// ミニマップ機能を有効化
        /// </summary>
        public void ChangeMiniMapFunction(bool isFunction)
        {
            // Enabling can be refused: without a texture that passes the same checks as
            // LoadMiniMapFile, the flag ends up false.
            if (isFunction)
            {
                // GetPixels needs a readable texture. The sheet must be at least 48 chips of 32 =
                // 1536 pixels wide and one 32-pixel chip tall. Chip 0 is the arrow and chip 1 the
                // wall and unexplored mask. Event chips run from chip 18 to 18 + 29 = 47, which
                // ends exactly at 48 * 32 = 1536.
                if (MiniMapTexture == null)
                    isFunction = false;
                else if (MiniMapTexture.isReadable == false)
                    isFunction = false;
                else if (MiniMapTexture.width < (TDDManagerCommon.MiniMapChipTypes * TDDManagerCommon.MiniMapChipWidth))
                    isFunction = false;
                else if (MiniMapTexture.height < TDDManagerCommon.MiniMapChipHeight)
                    isFunction = false;
            }

            // Changing this flag does not create minimap objects. SetMiniMapSettingValue returns
            // at once while MiniMap is null, so objects appear only through ChangeDisplayMiniMap
            // or Set3DClickButton.
            isFunctinMiniMap = isFunction;

            SetMiniMapSettingValue();
        }

        /// <summary>
        /// ミニマップ
        /// </summary>
        public void ChangeDisplayMiniMap(bool isDisplay)
        {
            // The display flag is stored even when no menu icon container is found; the minimap
            // then appears on a later call that finds one.
            isDisplayMiniMap = isDisplay;
            GameObject inputWindow = null;
            // 表示場所を捜して置く
            foreach (var s in TDDManagerCommon.RPGMakerMenuWindows)
            {
                inputWindow = GameObject.Find(s + TDDManagerCommon.RPGMakerMenuCanvas + TDDManagerCommon.RPGMakerMenuIcons);
                if (inputWindow)
                    break;
            }

            if (inputWindow)
            {
                // Transform.Find returns null when no child named MiniMap exists, and comparing
                // the result with false uses Unity's object-to-bool conversion, so this branch
                // runs exactly when the container has no minimap yet.
                if (inputWindow.transform.Find(MiniMapName) == false)
                {
                    if (MiniMap == null)
                    {
                        CreateMiniMapObject();
                    }
                    if (MiniMap != null)
                    {
                        // Moved to sibling index 0, so it is drawn first and stays behind the
                        // other icons, which Unity UI draws in sibling order.
                        MiniMap.SetParent(inputWindow.transform, false);
                        MiniMap.transform.SetSiblingIndex(0);
                    }
                }

                SetMiniMapSettingValue();
            }
        }

        /// <summary>
        /// 描画済みダンジョン情報を削除
        /// </summary>
        private void RemoveThreeDimensionDungeon(bool isRefreshAll = true)
        {
            // A partial refresh keeps the field objects and replaces only the event objects.
            if (isRefreshAll)
            {
                RemoveThreeDimensionDungeonField();
            }

            RemoveThreeDimensionDungeonEvent();
        }

        /// <summary>
        /// 描画済みダンジョン情報のフィールドを削除
        /// </summary>
        private void RemoveThreeDimensionDungeonField()
        {
            // Destroy takes effect at the end of the frame, so every child is still in place
            // during the loop and GetChild(i) stays valid for each index. Old and new objects
            // exist together until that frame ends.
            var parentTransform = DungeonField.transform;
            var childCount = parentTransform.childCount;
            for (var i = 0; i < childCount; i++)
            {
                Destroy(parentTransform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// 描画済みダンジョン情報のイベントを削除
        /// </summary>
        private void RemoveThreeDimensionDungeonEvent()
        {
            var parentTransform = DungeonEvent.transform;
            var childCount = parentTransform.childCount;
            for (var i = 0; i < childCount; i++)
            {
                Destroy(parentTransform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// ３次元ダンジョンを描画
        /// </summary>
        private void DrawThreeDimensionDungeon(bool isRefreshAll = true)
        {
            // The order matters: the old objects are removed, the field and events are built, and
            // the three minimap textures are drawn from the grids GetDungeonInfo has just filled.
            // The direction pair is reset last.
            RemoveThreeDimensionDungeon(isRefreshAll);

            if (isRefreshAll)
            {
                DrawThreeDimensionDungeonField();
            }

            DrawThreeDimensionDungeonEvent();
            CreateMiniMapWall();
            CreateMiniMapEvent();
            CreateMiniMapUnexploredMask();

            // 方向を初期化
            _actorNowDirection = MapManager.OperatingCharacter.GetCurrentDirection();
            // Both directions are set to the character's facing, so no turn in progress carries
            // over into a rebuilt dungeon.
            _actorNextDirection = _actorNowDirection;
        }

        /// <summary>
        ///  ３次元ダンジョンのフィールド部分を描画
        /// </summary>
        private void DrawThreeDimensionDungeonField()
        {
            // The three field prefabs are loaded again on every full rebuild and are keyed by tile
            // type, so a cell's wallArray value picks its prefab directly.
            var tParent = DungeonField.transform;
            var dicDungeonObject = new Dictionary<DungeonTileEnum, GameObject>();
            dicDungeonObject.Add(DungeonTileEnum.Wall, LoadDungeonObject(DungeonTileGroup, MiniMapWallName));
            dicDungeonObject.Add(DungeonTileEnum.Floor, LoadDungeonObject(DungeonTileGroup, "Floor"));
            dicDungeonObject.Add(DungeonTileEnum.Ceiling, LoadDungeonObject(DungeonTileGroup, "Ceiling"));
            // フィールド構築時に少し大きめに建てて、そのマップには無い壁を配置
            for (var j = -1; j <= dungeonHeight; j++)
            {
                // The loops run from -1 to the map size, which adds a ring of border cells. For a
                // 20 by 15 map that is 22 * 17 = 374 cells, and the 374 - 300 = 74 border cells
                // always become walls.
                for (var i = -1; i <= dungeonWidth; i++)
                {
                    // フィールド構築時に少し大きめに建てた部分の場合は、壁を生成
                    if ((j < 0 || j >= dungeonHeight || i < 0 || i >= dungeonWidth))
                    {
                        //通常時
                        Instantiate(dicDungeonObject[DungeonTileEnum.Wall],
                            new Vector3(dungeonBasePostionX + (dungeonBaseObjectSize * i),
                                dungeonBasePostionY + (dungeonBaseObjectSize * -j), dungeonBasePostionZ)
                            , dicDungeonObject[DungeonTileEnum.Wall].transform.rotation).transform.SetParent(tParent);
                    }
                    else
                    {
                        // wallArray holds only Wall or None. Wall gets the wall prefab at the
                        // floor level z. None has no dictionary entry and gets a floor one cell
                        // size beyond z and a ceiling one cell size before it.
                        if (dicDungeonObject.ContainsKey(wallArray[j][i]) && dicDungeonObject[wallArray[j][i]] != null)
                        {
                            // 壁情報があれば壁を配置
                            Instantiate(dicDungeonObject[wallArray[j][i]],
                                new Vector3(dungeonBasePostionX + (dungeonBaseObjectSize * i),
                                dungeonBasePostionY + (dungeonBaseObjectSize * -j), dungeonBasePostionZ)
                                , dicDungeonObject[wallArray[j][i]].transform.rotation).transform.SetParent(tParent);
                        }
                        else
                        {
                            // 壁情報がなければ床と天井を配置
                            Instantiate(dicDungeonObject[DungeonTileEnum.Floor],
                                new Vector3(dungeonBasePostionX + (dungeonBaseObjectSize * i),
                                dungeonBasePostionY + (dungeonBaseObjectSize * -j), dungeonBasePostionZ + dungeonBaseObjectSize)
                                , dicDungeonObject[DungeonTileEnum.Floor].transform.rotation).transform.SetParent(tParent);
                            // Tile (i, j) sits at x = i * size and y = -j * size, so with size 1
                            // the tile in column 3, row 2 is at (3, -2).
                            Instantiate(dicDungeonObject[DungeonTileEnum.Ceiling],
                                new Vector3(dungeonBasePostionX + (dungeonBaseObjectSize * i),
                                dungeonBasePostionY + (dungeonBaseObjectSize * -j), dungeonBasePostionZ - dungeonBaseObjectSize)
                                , dicDungeonObject[DungeonTileEnum.Ceiling].transform.rotation).transform.SetParent(tParent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ３次元ダンジョンのイベント部分を描画
        /// </summary>
        private void DrawThreeDimensionDungeonEvent()
        {
            // The first pass builds one prefab cache entry for each tile type that appears in
            // eventArray. Each prefab name comes from a reverse lookup in the name dictionary; a
            // value with no matching name gives a null key and is skipped, and None is always
            // skipped.
            var tParent = DungeonEvent.transform;
            var dicDungeonObject = new Dictionary<DungeonTileEnum, GameObject>();

            for (var j = 0; j < dungeonHeight; j++)
            {
                for (var i = 0; i < dungeonWidth; i++)
                {
                    // FirstOrDefault over the dictionary returns a default pair when nothing
                    // matches, and that pair's Key is null. This is the case the null check below
                    // excludes.
                    var key = dicDungeonTileName.FirstOrDefault(n => n.Value == eventArray[j][i]).Key;
                    if (key != null && eventArray[j][i] != DungeonTileEnum.None && !dicDungeonObject.ContainsKey(eventArray[j][i]))
                    {
                        dicDungeonObject.Add(eventArray[j][i], LoadDungeonObject(DungeonTileGroup, key));
                    }
                }
            }

            // イベントのオブジェクトを配置
            for (var j = 0; j < dungeonHeight; j++)
            {
                // Event objects go at the floor level z, like walls. Cells with no cached prefab,
                // including None, get nothing.
                for (var i = 0; i < dungeonWidth; i++)
                {
                    if (dicDungeonObject.ContainsKey(eventArray[j][i]) && dicDungeonObject[eventArray[j][i]] != null)
                    {
                        Instantiate(dicDungeonObject[eventArray[j][i]],
                            new Vector3(dungeonBasePostionX + (dungeonBaseObjectSize * i),
                            dungeonBasePostionY + (dungeonBaseObjectSize * -j), dungeonBasePostionZ)
                            , dicDungeonObject[eventArray[j][i]].transform.rotation).transform.SetParent(tParent);
                    }
                }
            }
        }

        /// <summary>
        /// ダンジョンイベントが更新されている場合実行
        /// </summary>
        private void UpdateThreeDimensionDungeonEvent()
        {
            // イベントチェック項目が無ければ無視
            if (eventArray == null || eventArray.Count == 0)
            {
                // Runs every frame from Update, whatever the state, so these guards skip the work
                // until a dungeon has been loaded for the map in use.
                return;
            }

            // 現在のマップデータがない場合終了
            if (MapManager.CurrentMapDataModel == null)
            {
                return;
            }

            // マップが別マップに切り替わっている場合はやらない
            if (dungeonMapID != MapManager.CurrentMapDataModel.id)
            {
                return;
            }

            var result = false;
            var events = MapEventExecutionController.Instance.GetEvents();
            // Each live event is compared with its own cell. An event that is not valid, or whose
            // note names no tile type, counts as None. The first difference ends the scan, and one
            // partial rebuild follows.
            foreach (var mapEvent in events)
            {
                var dungeonTile = DungeonTileEnum.None;
                // 配列に入る範囲のデータの場合のみ処理対象
                if (mapEvent.x_now >= 0 && mapEvent.x_now < dungeonWidth && -mapEvent.y_now >= 0 && -mapEvent.y_now < dungeonHeight)
                {
                    //データをチェック【イベント】
                    if (mapEvent.isValid)
                    {
                        // データがダンジョン用のデータだったら、名前によって変換
                        var memo = GetMapEventMemo(mapEvent);
                        if (dicDungeonTileName.ContainsKey(memo))
                        {
                            dungeonTile = dicDungeonTileName[memo];
                        }
                    }

                    // データが更新されている場合は処理
                    if (dungeonTile != eventArray[-mapEvent.y_now][mapEvent.x_now])
                    {
                        result = true;
                        break;
                    }
                }
            }

            if (result)
            {
                // The false argument keeps the field objects. The grids, the event objects and the
                // minimap textures are still rebuilt, and the passability grid is read again.
                GetDungeonInfo(false);
            }
        }

        /// <summary>
        /// ダンジョンで使用するオブジェクトをロード
        /// </summary>
        private GameObject LoadDungeonObject(string groupName, string prefabName)
        {
            // The prefab is looked up by tile group under the add-on's Resource folder. When it is
            // missing, a cube scaled to one dungeon cell is the template. It is created in the
            // scene once and shared, so rebuilds add no objects.
            var returnValue = AssetDatabaseWrapper.LoadAssetAtPath<GameObject>(
                TDDManagerCommon.ResourcesDirectory + groupName + "/" + prefabName + ".prefab");
            if (returnValue == null)
            {
                if (dungeonTemplateCube == null)
                {
                    dungeonTemplateCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                }

                // The template cube itself stays in the scene at the origin, away from the dungeon
                // at z 1000. Its scale is set to the cell size on every call, so each clone made
                // from it is one cell in size.
                returnValue = dungeonTemplateCube;
                returnValue.transform.position = new Vector3(0, 0, 0);
                returnValue.transform.localScale = new Vector3(dungeonBaseObjectSize, dungeonBaseObjectSize, dungeonBaseObjectSize);
            }

            return returnValue;
        }

        /// <summary>
        /// ３次元ダンジョン操作ボタンを挿入
        /// </summary>
        public void Set3DClickButton()
        {
            // Only the first menu icon container found gets the buttons. Each button is created
            // when no child of that name exists, and each goes to sibling index 0, so the last one
            // inserted is drawn first.
            foreach (var s in TDDManagerCommon.RPGMakerMenuWindows)
            {
                var inputWindow = GameObject.Find(s + TDDManagerCommon.RPGMakerMenuCanvas + TDDManagerCommon.RPGMakerMenuIcons);
                if (inputWindow != null)
                {
                    var tParent = inputWindow.transform;
                    // 前進ボタン
                    if (inputWindow.transform.Find(StepForwardButtonName) == null)
                    {
                        var stepFowardButtonObject = CreateStepForwardObject();
                        stepFowardButtonObject.SetParent(tParent, false);
                        stepFowardButtonObject.transform.SetSiblingIndex(0);
                    }

                    // 後退ボタン
                    if (inputWindow.transform.Find(TurnBackButtonName) == null)
                    {
                        var trunBackButtonObject = CreateTurnBackObject();
                        trunBackButtonObject.SetParent(tParent, false);
                        trunBackButtonObject.transform.SetSiblingIndex(0);
                    }

                    // 右旋回ボタン
                    if (inputWindow.transform.Find(TurnRightButtonName) == null)
                    {
                        var trunRightButtonObject = CreateTurnRightObject();
                        trunRightButtonObject.SetParent(tParent, false);
                        trunRightButtonObject.transform.SetSiblingIndex(0);
                    }

                    // 左旋回ボタン
                    if (inputWindow.transform.Find(TurnLeftButtonName) == null)
                    {
                        var trunLeftButtonObject = CreateTurnLeftObject();
                        trunLeftButtonObject.SetParent(tParent, false);
                        trunLeftButtonObject.transform.SetSiblingIndex(0);
                    }

                    // ミニマップ
                    if (inputWindow.transform.Find(MiniMapName) != null)
                    {
                        // A minimap already under this container means the work is done, and the
                        // loop ends.
                        break;
                    }

                    // ミニマップの主体となるオブジェクト
                    CreateMiniMapObject();
                    // CreateMiniMapObject builds nothing when the minimap feature is off, so
                    // MiniMap can still be null here.
                    if (MiniMap != null)
                    {
                        MiniMap.SetParent(tParent, false);
                        MiniMap.transform.SetSiblingIndex(0);
                        // 一回表示のチェックを行って位置を設定
                        ChangeDisplayMiniMap(isDisplayMiniMap);
                    }
                    else
                    {
                        break;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// ミニマップを読み込み
        /// </summary>
        public void LoadMiniMapFile(string fileName = TDDManagerCommon.DefultMiniMapFileName)
        {
            // Loads the sheet from the add-on's MiniMap folder. The checks below can only turn the
            // feature off and never on, so a valid file does not enable a feature that is already
            // off.
            MiniMapTexture = AssetDatabaseWrapper.LoadAssetAtPath<Texture2D>(
                TDDManagerCommon.ResourcesDirectory + "MiniMap/" + fileName + ".png");
            // 実装できるように他に必要なファイルに関して
            if (MiniMapTexture == null)
                isFunctinMiniMap = false;
            else if (MiniMapTexture.isReadable == false)
                isFunctinMiniMap = false;
            else if (MiniMapTexture.width < (TDDManagerCommon.MiniMapChipTypes * TDDManagerCommon.MiniMapChipWidth))
                isFunctinMiniMap = false;
            else if (MiniMapTexture.height < TDDManagerCommon.MiniMapChipHeight)
                isFunctinMiniMap = false;
        }

        /// <summary>
        /// ミニマップ描画
        /// ・ミニマップが初期化される
        /// ・地形が描画される
        /// ・主人公アイコンが描画される
        /// ・イベントアイコンが描画される
        /// </summary>
        private void CreateMiniMapObject()
        {
            // ミニマップ機能が無ければここで終了
            if (isFunctinMiniMap == false)
            {
                // Builds a fresh object tree on each call, and the MiniMap field then points at
                // the new root.
                return;
            }

            // ミニマップの主体
            var focusObject = new GameObject(MiniMapName);
            MiniMap = focusObject.AddComponent<RectTransform>();
            // RectMask2D clips the children to the root's rect, so the wall, event and mask
            // layers, which can be larger than the map window, show only the part around the
            // player.
            focusObject.AddComponent<RectMask2D>();
            focusObject.layer = LayerMask.NameToLayer("UI");

            // 地形
            var wallObject = new GameObject(MiniMapWallName);
            MiniMapWall = wallObject.AddComponent<RectTransform>();
            MiniMapWallRawImage = wallObject.AddComponent<RawImage>();
            MiniMapWall.anchorMin = new Vector2(0.5f, 0.5f);
            MiniMapWall.anchorMax = new Vector2(0.5f, 0.5f);
            MiniMapWall.pivot = new Vector2(0.0f, 1.0f);
            // The children are added in the order wall, event, mask, arrow, and Unity UI draws
            // later siblings on top. The mask therefore covers both the walls and the events, and
            // the arrow is drawn above everything.
            MiniMapWall.SetParent(MiniMap, false);

            // 地形の上にイベントを表示
            var eventObject = new GameObject(MiniMapEventName);
            MiniMapEvent = eventObject.AddComponent<RectTransform>();
            MiniMapEventRawImage = eventObject.AddComponent<RawImage>();
            MiniMapEvent.anchorMin = new Vector2(0.5f, 0.5f);
            MiniMapEvent.anchorMax = new Vector2(0.5f, 0.5f);
            MiniMapEvent.pivot = new Vector2(0.0f, 1.0f);
            MiniMapEvent.SetParent(MiniMap, false);

            // うらにある未探索マスク
            var maskObject = new GameObject(MiniMapUnexploredMaskName);
            MiniMapUnexploredMask = maskObject.AddComponent<RectTransform>();
            MiniMapUnexploredMaskRawImage = maskObject.AddComponent<RawImage>();
            MiniMapUnexploredMask.anchorMin = new Vector2(0.5f, 0.5f);
            MiniMapUnexploredMask.anchorMax = new Vector2(0.5f, 0.5f);
            MiniMapUnexploredMask.pivot = new Vector2(0.0f, 1.0f);
            MiniMapUnexploredMask.SetParent(MiniMap, false);
            if (!isMappingFunction)
            {
                // With mapping off, the mask object exists but stays hidden.
                // CreateMiniMapUnexploredMask and the mask positioning skip it as well.
                maskObject.SetActive(false);
            }

            // 主人公アイコン、主人公が方向を変えておく
            var playerObject = new GameObject(MiniMapArrowName);
            MiniMapArrow = playerObject.AddComponent<RectTransform>();
            var playerRawImage = playerObject.AddComponent<RawImage>();
            MiniMapArrow.anchorMin = new Vector2(0.5f, 0.5f);
            MiniMapArrow.anchorMax = new Vector2(0.5f, 0.5f);
            // A centre pivot on a centre anchor keeps the arrow at the middle of the window, while
            // the map layers move under it.
            MiniMapArrow.pivot = new Vector2(0.5f, 0.5f);
            MiniMapArrow.SetParent(MiniMap, false);

            // ミニマップの設定
            SetMiniMapSettingValue();

            // ファイルから主人公をロード
            try
            {
                var arrow = new Texture2D(TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight);
                // Texture2D.GetPixels counts from the bottom-left corner, so (0, 0) reads the
                // first chip on the sheet's bottom row. It throws on an unreadable texture, and
                // the empty catch then leaves the arrow blank.
                var pixelColors = MiniMapTexture.GetPixels(0, 0, TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight);
                arrow.SetPixels(0, 0, TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight, pixelColors);
                arrow.Apply();
                playerRawImage.texture = arrow;
            }
            catch
            {
            }
        }

        /// <summary>
        /// ミニマップの設定更新
        /// </summary>
        public void SetMiniMapSettingValue()
        {
            if (MiniMap == null)
            {
                return;
            }

            // The window size is the visible cell count times the chip size times the scale. With
            // 5 by 5 cells, a 32-pixel chip and a width scale of 1.5, it is 5 * 32 * 1.5 = 240
            // pixels wide.
            MiniMap.sizeDelta = new Vector2(miniMapWidth * TDDManagerCommon.MiniMapChipWidth * miniMapScaleWidth,
                miniMapHeight * TDDManagerCommon.MiniMapChipHeight * miniMapScaleHeight);
            MiniMap.localScale = new Vector3(1, 1, 1);
            MiniMap.anchorMin = new Vector2(miniMapAnchorMinX, miniMapAnchorMinY);
            MiniMap.anchorMax = new Vector2(miniMapAnchorMaxX, miniMapAnchorMaxY);
            MiniMap.pivot = new Vector2(miniMapPivotX, miniMapPivotY);
            MiniMap.anchoredPosition3D = new Vector3(miniMapPostionX, miniMapPostionY, 0);

            bool isActive = true;
            // The minimap is shown only when the feature, the display option and the 3D view are
            // all on; any one of them off hides it.
            if ((isFunctinMiniMap == false) || (isDisplayMiniMap == false) || (isEnable == false))
            {
                isActive = false;
            }

            MiniMap.gameObject.SetActive(isActive);

            if (MiniMapArrow == null)
            {
                return;
            }

            // The arrow is one scaled chip in size, so it covers exactly one cell of the map
            // layers.
            MiniMapArrow.sizeDelta = new Vector2(TDDManagerCommon.MiniMapChipWidth * miniMapScaleWidth,
                TDDManagerCommon.MiniMapChipHeight * miniMapScaleHeight);
        }

        /// <summary>
        /// ライトの設定を変更
        /// </summary>
        public void SetLightSettingValue(float range)
        {
            if (DungeonLight == null)
            {
                return;
            }

            // Range and intensity both get the same value.
            dungeonLightRange = range;
            DungeonLight.range = range;
            DungeonLight.intensity = range;
        }

        /// <summary>
        /// 左回転ボタン登録
        /// </summary>
        private RectTransform CreateTurnLeftObject()
        {
            // 専用ボタンの作成
            var trunLeftButtonObject = new GameObject(TurnLeftButtonName);
            // Each button is an invisible image that still receives raycasts, because the alpha is
            // 0 and raycastTarget is true. The left and right panels are 480 by 1080 at the middle
            // of their edges, the back panel 960 by 360 at the bottom and the forward panel 960 by
            // 720 at the top. In a 1920 by 1080 container they fill the area with no overlap.
            var rect = trunLeftButtonObject.AddComponent<RectTransform>();
            var image = trunLeftButtonObject.AddComponent<Image>();
            var button = trunLeftButtonObject.AddComponent<Button>();
            trunLeftButtonObject.layer = LayerMask.NameToLayer("UI");
            rect.anchorMin = new Vector2(0, 0.5f);
            rect.anchorMax = new Vector2(0, 0.5f);
            rect.pivot = new Vector2(0, 0.5f);
            rect.sizeDelta = new Vector2(480, 1080);
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            image.raycastTarget = true;
            // タップ時のメソッド、登録
            button.onClick.AddListener(TryToTurnLeftCharacterFor3DD);

            // The listener calls a static handler that checks isEnable itself, so a click while
            // the view is off does nothing.
            return rect;

        }

        /// <summary>
        /// 右回転ボタン登録
        /// </summary>
        private RectTransform CreateTurnRightObject()
        {
            // 専用ボタンの作成
            var trunRightButtonObject = new GameObject(TurnRightButtonName);
            var rect = trunRightButtonObject.AddComponent<RectTransform>();
            var image = trunRightButtonObject.AddComponent<Image>();
            var button = trunRightButtonObject.AddComponent<Button>();
            trunRightButtonObject.layer = LayerMask.NameToLayer("UI");
            rect.anchorMin = new Vector2(1, 0.5f);
            rect.anchorMax = new Vector2(1, 0.5f);
            rect.pivot = new Vector2(1, 0.5f);
            rect.sizeDelta = new Vector2(480, 1080);
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            image.raycastTarget = true;
            // タップ時のメソッド、登録
            button.onClick.AddListener(TryToTurnRightCharacterFor3DD);

            return rect;

        }

        /// <summary>
        /// 後退ボタン登録
        /// </summary>
        private RectTransform CreateTurnBackObject()
        {
            // 専用ボタンの作成
            var trunBackButtonObject = new GameObject(TurnBackButtonName);
            var rect = trunBackButtonObject.AddComponent<RectTransform>();
            var image = trunBackButtonObject.AddComponent<Image>();
            var button = trunBackButtonObject.AddComponent<Button>();
            trunBackButtonObject.layer = LayerMask.NameToLayer("UI");
            rect.anchorMin = new Vector2(0.5f, 0);
            rect.anchorMax = new Vector2(0.5f, 0);
            rect.pivot = new Vector2(0.5f, 0);
            rect.sizeDelta = new Vector2(960, 360);
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            image.raycastTarget = true;
            // タップ時のメソッド、登録
            button.onClick.AddListener(TryToTurnBackCharacterFor3DD);

            return rect;

        }

        /// <summary>
        /// 前進ボタン登録
        /// </summary>
        private RectTransform CreateStepForwardObject()
        {
            // 専用ボタンの作成
            var stepFowardButtonObject = new GameObject(StepForwardButtonName);
            var rect = stepFowardButtonObject.AddComponent<RectTransform>();
            var image = stepFowardButtonObject.AddComponent<Image>();
            var button = stepFowardButtonObject.AddComponent<Button>();
            stepFowardButtonObject.layer = LayerMask.NameToLayer("UI");
            rect.anchorMin = new Vector2(0.5f, 1);
            rect.anchorMax = new Vector2(0.5f, 1);
            rect.pivot = new Vector2(0.5f, 1);
            rect.sizeDelta = new Vector2(960, 720);
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            image.raycastTarget = true;
            // タップ時のメソッド、登録
            button.onClick.AddListener(TryToMoveFrontCharacterFor3DD);

            return rect;

        }

        /// <summary>
        /// 本来のメモ情報を取得、ダンジョン用のメモ情報を優先させる
        /// </summary>
        private string GetMapEventMemo(EventOnMap mapEvent)
        {
            // A memo set for this map in MapEventMemos takes precedence over the event's own note.
            // Only events with an entry there are overridden.
            if (MapEventMemos.ContainsKey(mapEvent.MapDataModelEvent.eventId))
            {
                return MapEventMemos[mapEvent.MapDataModelEvent.eventId];
            }
            else
            {
                return mapEvent.MapDataModelEvent.note;
            }
        }

        /// <summary>
        /// ダンジョン用のメモ情報を設定
        /// 現在のマップに無いイベントは予約として保存
        /// </summary>
        public void SetMapEventMemo(string eventId, string memo)
        {
            // A memo for an event already on the current map replaces its entry at once, and the
            // per-frame event check then rebuilds the dungeon. Any other id is held in the reserve
            // and applied when GetDungeonInfo next enters a map. The reserve is emptied on every
            // map change, so an id that is not on that next map is dropped.
            if (MapEventMemos.ContainsKey(eventId))
            {
                MapEventMemos[eventId] = memo;
            }
            else if (ReserveMapEventMemos.ContainsKey(eventId))
            {
                ReserveMapEventMemos[eventId] = memo;
            }
            else
            {
                ReserveMapEventMemos.Add(eventId, memo);
            }
        }


        /// <summary>
        /// 自動マッピング情報を読み込み
        /// </summary>
        private void LoadAutoMappingData()
        {
            if (isMappingFunction == false)
            {
                return;
            }

            // Each slot from variableIndexToStart up to, but not including, variableIndexToStart +
            // variableRangeToUse may hold "mapId,bits". With the constructor defaults that is
            // slots 61 to 80.
            currentVariableIndex = -1;
            var variableValue = "";
            // マップ名が一致するものを検索、一致するものがない場合は初期値にする
            if (string.IsNullOrEmpty(dungeonMapID) == false)
            {
                for (var i = variableIndexToStart; i < (variableIndexToStart + variableRangeToUse); i++)
                {
                    // A lifted comparison with a null Count is false, so a missing variable list
                    // simply finds nothing.
                    if (i < uniteVariables?.Count)
                    {
                        var keyValues = uniteVariables[i].Split(",");
                        if (keyValues.Length >= 2 && keyValues[0] == dungeonMapID)
                        {
                            currentVariableIndex = i;
                            variableValue = keyValues[1];
                            break;
                        }
                    }
                }
            }

            // 見つからなかったので何もないところに保存
            if (currentVariableIndex == -1)
            {
                // ただしマップをクリアする
                for (var j = 0; j < automapingArray.Count; j++)
                {
                    for (int i = 0; i < automapingArray[j].Count; i++)
                    {
                        automapingArray[j][i] = 0;
                    }
                }

                // With no slot for this map, the grid starts blank and the first slot whose value
                // has no comma is claimed; "" and "5" both count as free. When every slot is
                // taken, currentVariableIndex stays -1 and SaveAutoMappingData does nothing for
                // this map.
                for (var i = variableIndexToStart; i < (variableIndexToStart + variableRangeToUse); i++)
                {
                    if (i < uniteVariables?.Count)
                    {
                        var keyValues = uniteVariables[i].Split(",");
                        if (keyValues.Length < 2)
                        {
                            currentVariableIndex = i;
                            return;
                        }
                    }
                }

                return;
            }

            // 探索済みチェック
            var count = 0;
            // The bits are read row by row, one character per cell. For a 2 by 2 map, "1001" gives
            // rows [1, 0] and [0, 1]. Characters past the end of the string and any character
            // other than '1' give 0.
            for (var j = 0; j < automapingArray.Count; j++)
            {
                for (var i = 0; i < automapingArray[j].Count; i++)
                {
                    if (count >= variableValue.Length)
                    {
                        automapingArray[j][i] = 0;
                    }
                    else
                    {
                        if (variableValue[count] == '1')
                        {
                            automapingArray[j][i] = 1;
                        }
                        else
                        {
                            automapingArray[j][i] = 0;
                        }
                    }

                    count++;
                }
            }
        }

        /// <summary>
        /// 内部の自動マッピング情報を変更（全て空白）
        /// </summary>
        public void ChangeCurrentToExplored()
        {
            // Every cell is marked explored, and forceUpdate redraws the mask and saves even when
            // UpdateToExplore itself finds nothing new.
            for (var j = 0; j < dungeonHeight; j++)
            {
                for (var i = 0; i < dungeonWidth; i++)
                {
                    automapingArray[j][i] = 1;
                }
            }

            UpdateToExplore(true); // 最終更新
        }

        /// <summary>
        /// 内部の自動マッピング情報を変更（全て未探索）
        /// </summary>
        public void ChangeCurrentToUnexplored()
        {
            // After the grid is cleared, UpdateToExplore explores the player's cell and the cell
            // ahead again, so those two remain uncovered.
            for (var j = 0; j < dungeonHeight; j++)
            {
                for (var i = 0; i < dungeonWidth; i++)
                {
                    automapingArray[j][i] = 0;
                }
            }

            UpdateToExplore(true); // 最終更新
        }

        /// <summary>
        /// メニュー操作から有効/無効の状態を合わせる
        /// 情報保存地点を読み込んで変更
        /// </summary>
        private void SetControlSetting()
        {
            // メニュー操作から有効/無効の状態を合わせる 情報保存地点を読み込んで変更
            var displayInfo = GetCurrentDisplayInfo();
            // Only 1 and 2 do anything, and only when the camera object's state differs from them.
            // Unlike SetProcessSwitch, this does not move the player or save the choice again.
            if (displayInfo == 1)
            {
                if (DungeonCamaraObject.activeSelf == false)
                {
                    isEnable = true;
                    DungeonCamaraObject.SetActive(true);
                }
            }
            else if (displayInfo == 2)
            {
                if (DungeonCamaraObject.activeSelf == true)
                {
                    isEnable = false;
                    DungeonCamaraObject.SetActive(false);
                }
            }

            ChangeDisplayMiniMap(isDisplayMiniMap);
        }

        /// <summary>
        /// マップ情報を読み込み
        /// </summary>
        public void GetDungeonInfo(bool isRefreshAll = true)
        {
            var events = new List<EventOnMap>();
            // マップが変更された場合は
            if (string.IsNullOrEmpty(dungeonMapID) || (dungeonMapID != MapManager.CurrentMapDataModel.id))
            {
                SetControlSetting();

                MapEventMemos = new Dictionary<string, string>();
                events = MapEventExecutionController.Instance.GetEvents();
                foreach (var mapEvent in events)
                {
                    if (string.IsNullOrEmpty(mapEvent.MapDataModelEvent.eventId) == false)
                    {
                        if (ReserveMapEventMemos.ContainsKey(mapEvent.MapDataModelEvent.eventId))
                        {
                            MapEventMemos.Add(mapEvent.MapDataModelEvent.eventId, ReserveMapEventMemos[mapEvent.MapDataModelEvent.eventId]);
                        }
                        else
                        {
                            MapEventMemos.Add(mapEvent.MapDataModelEvent.eventId, mapEvent.MapDataModelEvent.note);
                        }
                    }
                }

                ReserveMapEventMemos = new Dictionary<string, string>();
            }

            // The static size fields are also read by the static movement code to keep the player
            // inside the dungeon.
            dungeonMapID = MapManager.CurrentMapDataModel.id;
            dungeonHeight = MapManager.CurrentMapDataModel.height;
            dungeonWidth = MapManager.CurrentMapDataModel.width;


            wallArray = new List<List<DungeonTileEnum>>();
            eventArray = new List<List<DungeonTileEnum>>();
            automapingArray = new List<List<byte>>();
            // The grids are fully replaced, including the exploration grid, which
            // LoadAutoMappingData fills again at once.
            for (var j = 0; j < dungeonHeight; j++)
            {
                // 配列にリスト追加
                wallArray.Add(new List<DungeonTileEnum>());
                eventArray.Add(new List<DungeonTileEnum>());
                automapingArray.Add(new List<byte>());
                for (var i = 0; i < dungeonWidth; i++)
                {
                    // 判定用リストにデータを入れる
                    wallArray[j].Add(DungeonTileEnum.None);
                    eventArray[j].Add(DungeonTileEnum.None);
                    automapingArray[j].Add(0);
                }
            }

            // 自動マッピング情報を読み込み
            LoadAutoMappingData();


            // 壁判定二次元配列にデータを入れる
            for (var j = 0; j < MapManager.CurrentMapDataModel.height; j++)
            {
                for (var i = 0; i < MapManager.CurrentMapDataModel.width; i++)
                {
                    // タイルデータの判定を取る
                    var tileData = MapManager.CurrentTileData(new Vector2
                    {
                        x = i,
                        y = -j
                    });

                    // A tile counts as a wall when it cannot be entered moving up. That single
                    // direction decides the wall layout.
                    var result = tileData.CanEnterThisTiles(CharacterMoveDirectionEnum.Up, null);
                    if (!result)
                    {
                        // 壁があるのでDungeonTileEnum.Wallを代入
                        wallArray[j][i] = DungeonTileEnum.Wall;
                    }
                    else
                    {
                        // 通路なのでDungeonTileEnum.Noneを代入
                        wallArray[j][i] = DungeonTileEnum.None;
                    }

                    // わざと二度書き
                    eventArray[j][i] = DungeonTileEnum.None;
                }
            }

            // When the map did not change, the list above was never filled, so the live events are
            // fetched here.
            if (events == null || events.Count == 0)
            {
                events = MapEventExecutionController.Instance.GetEvents();
            }

            foreach (var mapEvent in events)
            {
                //データをチェック【イベント】
                if (mapEvent.isValid)
                {
                    // 以下は、マップイベント１つ１つの動き

                    // 配列に入る範囲のデータの場合のみ処理対象
                    if (mapEvent.x_now >= 0 && mapEvent.x_now < dungeonWidth && -mapEvent.y_now >= 0 && -mapEvent.y_now < dungeonHeight)
                    {
                        // データがダンジョン用のデータだったら、名前によって変換
                        var memo = GetMapEventMemo(mapEvent);
                        if (dicDungeonTileName.ContainsKey(memo))
                        {
                            eventArray[-mapEvent.y_now][mapEvent.x_now] = dicDungeonTileName[memo];

                            // 移動できないオブジェクトの場合は壁判定から外す（イベント側で描画）
                            if (dicDungeonTileName[memo] == DungeonTileEnum.Wall
                                || dicDungeonTileName[memo] == DungeonTileEnum.Door
                                || dicDungeonTileName[memo] == DungeonTileEnum.DownStairs
                                || dicDungeonTileName[memo] == DungeonTileEnum.UpStairs
                            )
                            {
                                // Wall, door and stair events clear the tile's wall flag, so the
                                // field draws a floor and ceiling there and the event prefab
                                // supplies the object in that cell.
                                wallArray[-mapEvent.y_now][mapEvent.x_now] = DungeonTileEnum.None;
                            }
                        }
                    }
                }
            }

            DrawThreeDimensionDungeon(isRefreshAll);
        }

        /// <summary>
        /// Starts a turn by setting the target facing and the full turn time. The handlers refuse
        /// new turns while the two directions differ, so only one turn runs at a time.
        /// </summary>
        private static void SetNextDirect(CharacterMoveDirectionEnum direct)
        {
            _actorNextDirection = direct;
            UpToDirection = RotationTimeRequired;
            IsTriggerFootStepSound = true;
        }

        /// <summary>
        /// キャラクターの最終移動フレームをチェック
        /// </summary>
        private void FinishNextDirect()
        {
            if (false == isEnable3DD)
            {
                return;
            }

            // With no turn under way, the camera and the next key follow the player's own facing.
            if (_actorNowDirection == _actorNextDirection)
            {
                _actorNowDirection = _actorNextDirection = MapManager.OperatingCharacter.GetCurrentDirection();
                return;
            }

            // Counts down by frame time. RotationTimeRequired is about 0.178 seconds, so at 60
            // frames per second (0.0167 s each) the timer reaches zero on the 11th frame.
            UpToDirection -= Time.deltaTime;
            if (UpToDirection > 0.0f)
            {
                return;
            }

            // Only when the time is up does the actor take the new facing, so during the turn only
            // the camera moves.
            MapManager.OperatingActor.ChangeCharacterDirection(_actorNextDirection);
            _actorNowDirection = _actorNextDirection;
            UpToDirection = 0.0f;
        }

        /// <summary>
        /// 足音を再生する
        /// </summary>
        private void SoundFootStep()
        {
            // The flag is cleared first, so a disabled or missing footstep sound does not ask
            // again on every frame.
            IsTriggerFootStepSound = false;

            if (!IsFootStepSound)
            {
                return;
            }

            if (AudioClipFootStep == null)
            {
                return;
            }

            // A new AudioSource is added for each step and destroyed after the clip's length, so
            // steps that overlap do not cut each other off. The volume is the SE setting over 100:
            // 80 gives 0.8.
            var audioFootStep = gameObject.AddComponent<AudioSource>();
            audioFootStep.clip = AudioClipFootStep;
            audioFootStep.volume = SoundManager.Self().GetRuntimeConfigDataModel().seVolume / 100.0f;
            audioFootStep.PlayOneShot(audioFootStep.clip);
            Destroy(audioFootStep, audioFootStep.clip.length);
        }

        /// <summary>
        /// While the view is on, left and right keys turn, up steps forward and down turns back.
        /// Otherwise the matching MapManager call runs.
        /// </summary>
        public static void TryToMoveLeftCharacterCovered3DD()
        {
            if (isEnable)
            {
                TryToTurnLeftCharacterFor3DD();
            }
            else
            {
                MapManager.TryToMoveLeftCharacter();
            }
        }

        public static void TryToMoveRightCharacterCovered3DD()
        {
            if (isEnable)
            {
                TryToTurnRightCharacterFor3DD();
            }
            else
            {
                MapManager.TryToMoveRightCharacter();
            }
        }

        public static void TryToMoveUpCharacterCovered3DD()
        {
            if (isEnable)
            {
                TryToMoveFrontCharacterFor3DD();
            }
            else
            {
                MapManager.TryToMoveUpCharacter();
            }
        }

        public static void TryToMoveDownCharacterCovered3DD()
        {
            if (isEnable)
            {
                TryToTurnBackCharacterFor3DD();
            }
            else
            {
                MapManager.TryToMoveDownCharacter();
            }
        }

        public static void DesiceKeyEventCovered3DD()
        {
            if (isEnable)
            {
                DesiceKeyEventFor3DD();
            }
            else
            {
                MapManager.DesiceKeyEvent();
            }
        }

        /// <summary>
        /// With the view on, click-to-move does nothing, because grid clicks have no meaning in
        /// first person.
        /// </summary>
        public static void TryToMoveCharacterClickCovered3DD()
        {
            if (!isEnable)
            {
                MapManager.TryToMoveCharacterClick();
            }
        }

        /// <summary>
        /// The vehicle entry points use the same character turn and step handlers as walking when
        /// the view is on, and MapManager's vehicle moves when it is off.
        /// </summary>
        public static void TryToMoveLeftVehicleCovered3DD()
        {
            if (isEnable)
            {
                TryToTurnLeftCharacterFor3DD();
            }
            else
            {
                MapManager.TryToMoveLeftVehicle();
            }
        }

        public static void TryToMoveRightVehicleCovered3DD()
        {
            if (isEnable)
            {
                TryToTurnRightCharacterFor3DD();
            }
            else
            {
                MapManager.TryToMoveRightVehicle();
            }
        }

        public static void TryToMoveUpVehicleCovered3DD()
        {
            if (isEnable)
            {
                TryToMoveFrontCharacterFor3DD();
            }
            else
            {
                MapManager.TryToMoveUpVehicle();
            }
        }

        public static void TryToMoveDownVehicleCovered3DD()
        {
            if (isEnable)
            {
                TryToTurnBackCharacterFor3DD();
            }
            else
            {
                MapManager.TryToMoveDownVehicle();
            }
        }

        public static void TryToMoveVehicleClickCovered3DD()
        {
            if (!isEnable)
            {
                MapManager.TryToMoveVehicleClick();
            }
        }

        public static void TryToTurnLeftCharacterFor3DD()
        {
            if (false == isEnable)
            {
                return;
            }

            // A turn is refused on a frame where the decide key was just pressed, so the same
            // input cannot both talk and turn.
            if (InputHandler.OnDown(HandleType.Decide))
            {
                return;
            }

            if (!IsAcceptAction())
            {
                return;
            }

            // The turn is refused while another turn is still running or the character is
            // mid-step.
            if (_actorNowDirection != _actorNextDirection)
            {
                return;
            }

            if (MapManager.OperatingCharacter.IsMoving())
            {
                return;
            }

            // The facing is read again from the character, so a facing changed by an event since
            // the last frame is the starting point.
            _actorNowDirection = MapManager.OperatingCharacter.GetCurrentDirection();

            // A left turn on the map grid: facing Up becomes Left, Left becomes Down, Down becomes
            // Right and Right becomes Up. Any other direction throws.
            switch (_actorNowDirection)
            {
                case CharacterMoveDirectionEnum.Left:
                    SetNextDirect(CharacterMoveDirectionEnum.Down);
                    break;

                case CharacterMoveDirectionEnum.Right:
                    SetNextDirect(CharacterMoveDirectionEnum.Up);
                    break;


                case CharacterMoveDirectionEnum.Down:
                    SetNextDirect(CharacterMoveDirectionEnum.Right);
                    break;

                case CharacterMoveDirectionEnum.Up:
                    SetNextDirect(CharacterMoveDirectionEnum.Left);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(_actorNowDirection), _actorNowDirection, null);
            }
        }

        public static void TryToTurnRightCharacterFor3DD()
        {
            if (false == isEnable)
            {
                return;
            }

            if (InputHandler.OnDown(HandleType.Decide))
            {
                return;
            }

            if (!IsAcceptAction())
            {
                return;
            }

            if (_actorNowDirection != _actorNextDirection)
            {
                return;
            }

            if (MapManager.OperatingCharacter.IsMoving())
            {
                return;
            }

            _actorNowDirection = MapManager.OperatingCharacter.GetCurrentDirection();
            // A right turn, the opposite cycle: Up becomes Right, Right becomes Down, Down becomes
            // Left and Left becomes Up.
            switch (_actorNowDirection)
            {
                case CharacterMoveDirectionEnum.Left:
                    SetNextDirect(CharacterMoveDirectionEnum.Up);
                    break;

                case CharacterMoveDirectionEnum.Right:
                    SetNextDirect(CharacterMoveDirectionEnum.Down);
                    break;

                case CharacterMoveDirectionEnum.Down:
                    SetNextDirect(CharacterMoveDirectionEnum.Left);
                    break;

                case CharacterMoveDirectionEnum.Up:
                    SetNextDirect(CharacterMoveDirectionEnum.Right);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(_actorNowDirection), _actorNowDirection, null);
            }
        }

        public static void TryToTurnBackCharacterFor3DD()
        {
            if (false == isEnable)
            {
                return;
            }

            if (InputHandler.OnDown(HandleType.Decide))
            {
                return;
            }

            if (!IsAcceptAction())
            {
                return;
            }

            if (_actorNowDirection != _actorNextDirection)
            {
                return;
            }

            if (MapManager.OperatingCharacter.IsMoving())
            {
                return;
            }

            _actorNowDirection = MapManager.OperatingCharacter.GetCurrentDirection();
            // A turn back swaps each facing with its opposite and takes the same time as a quarter
            // turn, while the camera turns by 180 degrees.
            switch (_actorNowDirection)
            {
                case CharacterMoveDirectionEnum.Left:
                    SetNextDirect(CharacterMoveDirectionEnum.Right);
                    break;

                case CharacterMoveDirectionEnum.Right:
                    SetNextDirect(CharacterMoveDirectionEnum.Left);
                    break;

                case CharacterMoveDirectionEnum.Down:
                    SetNextDirect(CharacterMoveDirectionEnum.Up);
                    break;

                case CharacterMoveDirectionEnum.Up:
                    SetNextDirect(CharacterMoveDirectionEnum.Down);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(_actorNowDirection), _actorNowDirection, null);
            }
        }

        /// <summary>
        /// Does not check IsAcceptAction or movement itself; TryToMoveCharacter does both. It only
        /// waits for a running turn to end.
        /// </summary>
        public static void TryToMoveFrontCharacterFor3DD()
        {
            if (false == isEnable)
            {
                return;
            }

            if (InputHandler.OnDown(HandleType.Decide))
            {
                return;
            }

            if (_actorNowDirection != _actorNextDirection)
            {
                return;
            }

            // Both directions are synced to the character's facing before the step, so the step
            // goes the way the player now faces.
            _actorNowDirection = _actorNextDirection = MapManager.OperatingCharacter.GetCurrentDirection();

            TryToMoveCharacter(_actorNowDirection);
        }

        /// <summary>
        /// 操作を受け付けられる状態か
        /// </summary>
        private static bool IsAcceptAction()
        {
            // Input is accepted only in the MAP state with an active map, a character under
            // control and no event running. A menu, for example, blocks turning.
            if (GameStateHandler.CurrentGameState() != GameStateHandler.GameState.MAP)
            {
                return false;
            }

            if (!MapManager.IsActiveMap())
            {
                return false;
            }

            if (MapManager.OperatingCharacter == null)
            {
                return false;
            }

            if (MapEventExecutionController.Instance.CheckRunningEvent())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ミニマップの地形を描画
        /// </summary>
        private void CreateMiniMapWall()
        {
            if (!isFunctinMiniMap)
            {
                return;
            }

            if (MiniMapTexture == null)
            {
                return;
            }

            if (MiniMapWallRawImage == null)
            {
                return;
            }

            try
            {
                // 以前のテクスチャを破棄
                var oldTexture = MiniMapWallRawImage.texture;
                // Each call makes a new Texture2D. Textures are Unity objects that need Destroy,
                // so the old one is destroyed before it is replaced.
                if (oldTexture != null)
                {
                    MiniMapWallRawImage.texture = null;
                    Destroy(oldTexture);
                }

                var wallTexture = new Texture2D(dungeonWidth * TDDManagerCommon.MiniMapChipWidth, dungeonHeight * TDDManagerCommon.MiniMapChipHeight);
                for (var j = 0; j < dungeonHeight; j++)
                {
                    for (var i = 0; i < dungeonWidth; i++)
                    {
                        // イベントの壁も壁として扱う
                        var isWall = wallArray[j][i] == DungeonTileEnum.Wall || eventArray[j][i] == DungeonTileEnum.Wall;
                        var chipIndex = isWall ? TDDManagerCommon.MiniMapChipKeyWall : GetFloorChipByArray(i, j, true);
                        var pixelColors = MiniMapTexture.GetPixels(chipIndex * TDDManagerCommon.MiniMapChipWidth, 0,
                            TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight);
                        // Texture rows count upward from the bottom, so grid row j is written at
                        // (H - 1 - j) chips. With H = 15, row 0 lands at 14 chips, the top row.
                        wallTexture.SetPixels(i * TDDManagerCommon.MiniMapChipWidth,
                            (dungeonHeight - 1) * TDDManagerCommon.MiniMapChipHeight - j * TDDManagerCommon.MiniMapChipHeight,
                            TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight, pixelColors);
                    }
                }

                wallTexture.Apply();
                MiniMapWall.sizeDelta = new Vector2(dungeonWidth * TDDManagerCommon.MiniMapChipWidth * miniMapScaleWidth,
                    dungeonHeight * TDDManagerCommon.MiniMapChipHeight * miniMapScaleHeight);
                MiniMapWallRawImage.texture = wallTexture;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 周囲の壁の状態から床のチップ番号を取得
        /// </summary>
        private byte GetFloorChipByArray(int x, int y, bool isReferenceEventArray = false)
        {
            bool IsWall(int tileX, int tileY) =>
                wallArray[tileY][tileX] == DungeonTileEnum.Wall ||
                (isReferenceEventArray && eventArray[tileY][tileX] == DungeonTileEnum.Wall);

            // Cells on the map's edge count the missing side as a wall, so an edge tile at x = 0
            // always has its left bit set.
            var isLeftWall = x == 0 || IsWall(x - 1, y);
            var isUpWall = y == 0 || IsWall(x, y - 1);
            var isRightWall = x == dungeonWidth - 1 || IsWall(x + 1, y);
            var isDownWall = y == dungeonHeight - 1 || IsWall(x, y + 1);

            // 左=1 上=2 右=4 下=8 の組み合わせに対応するチップ番号
            byte[] floorChips =
            {
                TDDManagerCommon.MiniMapChipKeyFloorFFFF, TDDManagerCommon.MiniMapChipKeyFloorTFFF,
                TDDManagerCommon.MiniMapChipKeyFloorFTFF, TDDManagerCommon.MiniMapChipKeyFloorTTFF,
                TDDManagerCommon.MiniMapChipKeyFloorFFTF, TDDManagerCommon.MiniMapChipKeyFloorTFTF,
                TDDManagerCommon.MiniMapChipKeyFloorFTTF, TDDManagerCommon.MiniMapChipKeyFloorTTTF,
                TDDManagerCommon.MiniMapChipKeyFloorFFFT, TDDManagerCommon.MiniMapChipKeyFloorTFFT,
                TDDManagerCommon.MiniMapChipKeyFloorFTFT, TDDManagerCommon.MiniMapChipKeyFloorTTFT,
                TDDManagerCommon.MiniMapChipKeyFloorFFTT, TDDManagerCommon.MiniMapChipKeyFloorTFTT,
                TDDManagerCommon.MiniMapChipKeyFloorFTTT, TDDManagerCommon.MiniMapChipKeyFloorTTTT
            };
            // The sides form a 4-bit index: left 1, up 2, right 4, down 8. A cell with walls to
            // the left and above gives 1 + 2 = 3, which selects FloorTTFF; the letters are the
            // sides in that order.
            var index = (isLeftWall ? 1 : 0) | (isUpWall ? 2 : 0) | (isRightWall ? 4 : 0) | (isDownWall ? 8 : 0);
            return floorChips[index];
        }

        /// <summary>
        /// ミニマップのイベントを描画
        /// </summary>
        private void CreateMiniMapEvent()
        {
            if (!isFunctinMiniMap)
            {
                return;
            }

            if (MiniMapTexture == null)
            {
                return;
            }

            if (MiniMapEventRawImage == null)
            {
                return;
            }

            try
            {
                // 以前のテクスチャを破棄
                var oldTexture = MiniMapEventRawImage.texture;
                if (oldTexture != null)
                {
                    MiniMapEventRawImage.texture = null;
                    Destroy(oldTexture);
                }

                // 透明なチップ
                var transparentColors = new Color[TDDManagerCommon.MiniMapChipWidth * TDDManagerCommon.MiniMapChipHeight];
                for (var k = 0; k < transparentColors.Length; k++)
                {
                    transparentColors[k] = new Color(0, 0, 0, 0);
                }

                // ミニマップ画像の19番目のチップから並ぶイベントの順番
                var eventChipOrder = new List<DungeonTileEnum>
                {
                    DungeonTileEnum.Door, DungeonTileEnum.DownStairs, DungeonTileEnum.UpStairs,
                    DungeonTileEnum.EventA, DungeonTileEnum.EventB, DungeonTileEnum.EventC, DungeonTileEnum.EventD,
                    DungeonTileEnum.EventE, DungeonTileEnum.EventF, DungeonTileEnum.EventG, DungeonTileEnum.EventH,
                    DungeonTileEnum.EventI, DungeonTileEnum.EventJ, DungeonTileEnum.EventK, DungeonTileEnum.EventL,
                    DungeonTileEnum.EventM, DungeonTileEnum.EventN, DungeonTileEnum.EventO, DungeonTileEnum.EventP,
                    DungeonTileEnum.EventQ, DungeonTileEnum.EventR, DungeonTileEnum.EventS, DungeonTileEnum.EventT,
                    DungeonTileEnum.EventU, DungeonTileEnum.EventV, DungeonTileEnum.EventW, DungeonTileEnum.EventX,
                    DungeonTileEnum.EventY, DungeonTileEnum.EventZ,
                    DungeonTileEnum.Dark
                };

                var eventTexture = new Texture2D(dungeonWidth * TDDManagerCommon.MiniMapChipWidth, dungeonHeight * TDDManagerCommon.MiniMapChipHeight);
                for (var j = 0; j < dungeonHeight; j++)
                {
                    for (var i = 0; i < dungeonWidth; i++)
                    {
                        // The position in this list picks the chip offset from the door chip.
                        // EventA is at position 3 and uses chip MiniMapChipKeyDoor + 3. Types not
                        // in the list, such as None, Floor, Ceiling and Wall, return -1 and stay
                        // transparent.
                        var order = eventChipOrder.IndexOf(eventArray[j][i]);
                        var pixelColors = order < 0
                            ? transparentColors
                            : MiniMapTexture.GetPixels((TDDManagerCommon.MiniMapChipKeyDoor + order) * TDDManagerCommon.MiniMapChipWidth, 0,
                                TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight);
                        eventTexture.SetPixels(i * TDDManagerCommon.MiniMapChipWidth,
                            (dungeonHeight - 1) * TDDManagerCommon.MiniMapChipHeight - j * TDDManagerCommon.MiniMapChipHeight,
                            TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight, pixelColors);
                    }
                }

                eventTexture.Apply();
                MiniMapEvent.sizeDelta = new Vector2(dungeonWidth * TDDManagerCommon.MiniMapChipWidth * miniMapScaleWidth,
                    dungeonHeight * TDDManagerCommon.MiniMapChipHeight * miniMapScaleHeight);
                MiniMapEventRawImage.texture = eventTexture;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 現在位置と正面を探索済みにする
        /// </summary>
        private void UpdateToExplore(bool forceUpdate = false)
        {
            // Tile y is negated to give the row index. A position above or left of the map
            // explores nothing and skips any forced redraw.
            var x = MapManager.OperatingCharacter.x_now;
            var y = -MapManager.OperatingCharacter.y_now;
            if (x < 0 || y < 0)
            {
                return;
            }

            // 探索済みにして、未探索だったかを返す
            bool Explore(int tileX, int tileY)
            {
                var isUnexplored = automapingArray[tileY][tileX] == 0;
                automapingArray[tileY][tileX] = 1;
                return isUnexplored;
            }

            // Marks the current cell and the single cell ahead of _actorNowDirection, when that
            // cell is inside the map. Facing Right at x = 3 in a map 4 wide, x + 1 = 4 is outside,
            // so only the current cell is marked.
            var isChanged = Explore(x, y);
            switch (_actorNowDirection)
            {
                case CharacterMoveDirectionEnum.Left:
                    if (x - 1 >= 0 && Explore(x - 1, y))
                    {
                        isChanged = true;
                    }
                    break;

                case CharacterMoveDirectionEnum.Up:
                    if (y - 1 >= 0 && Explore(x, y - 1))
                    {
                        isChanged = true;
                    }
                    break;

                case CharacterMoveDirectionEnum.Right:
                    if (x + 1 < dungeonWidth && Explore(x + 1, y))
                    {
                        isChanged = true;
                    }
                    break;

                case CharacterMoveDirectionEnum.Down:
                    if (y + 1 < dungeonHeight && Explore(x, y + 1))
                    {
                        isChanged = true;
                    }
                    break;
            }

            // The mask is redrawn and saved only when a cell was newly explored or the update is
            // forced. Standing still on explored cells, which happens every frame, costs no
            // texture rebuild.
            if (isChanged || forceUpdate)
            {
                CreateMiniMapUnexploredMask();
                SaveAutoMappingData();
            }
        }

        /// <summary>
        /// 自動マッピング情報を保存
        /// </summary>
        private void SaveAutoMappingData()
        {
            if (isMappingFunction == false)
            {
                return;
            }

            if (string.IsNullOrEmpty(dungeonMapID))
            {
                return;
            }

            if (uniteVariables == null || currentVariableIndex < 0 || currentVariableIndex >= uniteVariables.Count)
            {
                return;
            }

            // Builds one '0' or '1' per cell, row by row, the format LoadAutoMappingData reads
            // back. A 20 by 15 map gives 300 characters, saved as "mapId,bits".
            var explored = "";
            for (var j = 0; j < automapingArray.Count; j++)
            {
                for (var i = 0; i < automapingArray[j].Count; i++)
                {
                    explored += automapingArray[j][i].ToString();
                }
            }

            uniteVariables[currentVariableIndex] = dungeonMapID + "," + explored;
        }

        /// <summary>
        /// ミニマップの未探索マスクを描画
        /// </summary>
        private void CreateMiniMapUnexploredMask()
        {
            if (!isFunctinMiniMap)
            {
                return;
            }

            if (!isMappingFunction)
            {
                return;
            }

            if (MiniMapTexture == null)
            {
                return;
            }

            if (MiniMapUnexploredMaskRawImage == null)
            {
                return;
            }

            try
            {
                // 以前のテクスチャを破棄
                var oldTexture = MiniMapUnexploredMaskRawImage.texture;
                if (oldTexture != null)
                {
                    MiniMapUnexploredMaskRawImage.texture = null;
                    Destroy(oldTexture);
                }

                // 探索済みは透明
                var transparentColors = new Color[TDDManagerCommon.MiniMapChipWidth * TDDManagerCommon.MiniMapChipHeight];
                for (var k = 0; k < transparentColors.Length; k++)
                {
                    transparentColors[k] = new Color(0, 0, 0, 0);
                }

                // 未探索は壁のチップで隠す
                var unexploredColors = MiniMapTexture.GetPixels(TDDManagerCommon.MiniMapChipKeyWall * TDDManagerCommon.MiniMapChipWidth, 0,
                    TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight);
                var maskTexture = new Texture2D(dungeonWidth * TDDManagerCommon.MiniMapChipWidth, dungeonHeight * TDDManagerCommon.MiniMapChipHeight);
                for (var j = 0; j < dungeonHeight; j++)
                {
                    for (var i = 0; i < dungeonWidth; i++)
                    {
                        var pixelColors = automapingArray[j][i] == 0 ? unexploredColors : transparentColors;
                        maskTexture.SetPixels(i * TDDManagerCommon.MiniMapChipWidth,
                            (dungeonHeight - 1) * TDDManagerCommon.MiniMapChipHeight - j * TDDManagerCommon.MiniMapChipHeight,
                            TDDManagerCommon.MiniMapChipWidth, TDDManagerCommon.MiniMapChipHeight, pixelColors);
                    }
                }

                maskTexture.Apply();
                MiniMapUnexploredMask.sizeDelta = new Vector2(dungeonWidth * TDDManagerCommon.MiniMapChipWidth * miniMapScaleWidth,
                    dungeonHeight * TDDManagerCommon.MiniMapChipHeight * miniMapScaleHeight);
                MiniMapUnexploredMaskRawImage.texture = maskTexture;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// キャラクターを指定方向に1マス移動
        /// </summary>
        private static void TryToMoveCharacter(CharacterMoveDirectionEnum directionEnum)
        {
            if (!IsAcceptAction())
            {
                return;
            }

            // ダンジョンの外には出ない
            switch (_actorNowDirection)
            {
                case CharacterMoveDirectionEnum.Left:
                    if (MapManager.OperatingCharacter.x_now <= 0)
                    {
                        return;
                    }
                    break;

                case CharacterMoveDirectionEnum.Right:
                    if (MapManager.OperatingCharacter.x_now >= dungeonWidth - 1)
                    {
                        return;
                    }
                    break;

                case CharacterMoveDirectionEnum.Up:
                    if (MapManager.OperatingCharacter.y_now >= 0)
                    {
                        return;
                    }
                    break;

                case CharacterMoveDirectionEnum.Down:
                    if (MapManager.OperatingCharacter.y_now <= -(dungeonHeight - 1))
                    {
                        return;
                    }
                    break;

                default:
                    return;
            }

            // Clears any set move route and per-step settings on the character and each party
            // member, so this manual step is not mixed with a route in progress.
            MapManager.OperatingCharacter.ResetMoveRoute();
            MapManager.OperatingCharacter.ResetSetting();
            for (var i = 0; i < MapManager.OperatingParty?.Count; i++)
            {
                MapManager.OperatingParty[i].ResetSetting();
            }

            var isMoving = MapManager.OperatingCharacter.IsMoving();
            var destination = MapManager.OperatingCharacter.GetCurrentPositionOnTile() + DirectionToVector2(directionEnum);
            MapManager.CurrentTileData(destination);

            // 移動できない場合は向きだけ変えて接触判定
            if (!MapManager.OperatingCharacter.GetCharacterThrough() || IsOutOfMap(destination))
            {
                if (!MapManager.CheckCanMove(directionEnum))
                {
                    if (!isMoving)
                    {
                        MapManager.OperatingCharacter.ChangeCharacterDirection(directionEnum, false);
                    }

                    TryToContactFromThePlayerToEvent(true);
                    MapManager.OperatingCharacter.ResetMoveRoute();
                    return;
                }
            }

            var nextPosition = new Vector2Int(MapManager.OperatingCharacter.x_now, MapManager.OperatingCharacter.y_now) +
                               DirectionToVector2Int(directionEnum);
            // When passing through, normal-priority events at the target cell are still touched.
            // The step is cancelled if that touch left MAP or started an event.
            if (MapManager.OperatingCharacter.GetCharacterThrough())
            {
                foreach (var mapEvent in MapEventExecutionController.Instance.EventsOnMap)
                {
                    if (mapEvent.IsPriorityNormal() && mapEvent.isValid && mapEvent.IsMoveCheck(nextPosition.x, nextPosition.y))
                    {
                        if (MapManager.OperatingCharacter.x_now == MapManager.OperatingCharacter.x_next &&
                            MapManager.OperatingCharacter.y_now == MapManager.OperatingCharacter.y_next)
                        {
                            TryToContactFromThePlayerToEvent(true);
                        }

                        if (GameStateHandler.CurrentGameState() != GameStateHandler.GameState.MAP ||
                            MapEventExecutionController.Instance.CheckRunningEvent())
                        {
                            return;
                        }
                    }
                }
            }
            else
            {
                // Without pass-through, a valid normal-priority event at the target cell that
                // cannot be passed blocks the step just like a wall.
                foreach (var mapEvent in MapEventExecutionController.Instance.EventsOnMap)
                {
                    if (mapEvent.IsPriorityNormal() && mapEvent.isValid && !mapEvent.GetTrough() &&
                        mapEvent.IsMoveCheck(nextPosition.x, nextPosition.y))
                    {
                        if (!isMoving)
                        {
                            MapManager.OperatingCharacter.ChangeCharacterDirection(directionEnum, false);
                        }

                        if (MapManager.OperatingCharacter.x_now == MapManager.OperatingCharacter.x_next &&
                            MapManager.OperatingCharacter.y_now == MapManager.OperatingCharacter.y_next)
                        {
                            TryToContactFromThePlayerToEvent(true);
                        }

                        return;
                    }
                }
            }

            _actorNowDirection = MapManager.OperatingCharacter.GetCurrentDirection();
            // Key repeat while a step is already underway is dropped here, after the contact
            // checks above have run.
            if (isMoving)
            {
                return;
            }

            MapManager.PartyMoveCharacter(false);
            // The footstep sound is requested only for a step that actually starts, not for a
            // blocked one.
            IsTriggerFootStepSound = true;
            switch (directionEnum)
            {
                case CharacterMoveDirectionEnum.Up:
                    // Each one-unit move calls CheckProcess when the step ends, so the per-step
                    // effects run after arrival.
                    MapManager.OperatingCharacter.MoveUpOneUnit(CheckProcess);
                    break;

                case CharacterMoveDirectionEnum.Down:
                    MapManager.OperatingCharacter.MoveDownOneUnit(CheckProcess);
                    break;

                case CharacterMoveDirectionEnum.Left:
                    MapManager.OperatingCharacter.MoveLeftOneUnit(CheckProcess);
                    break;

                case CharacterMoveDirectionEnum.Right:
                    MapManager.OperatingCharacter.MoveRightOneUnit(CheckProcess);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(directionEnum), directionEnum, null);
            }

            // 移動先の位置を保存
            var saveData = DataManager.Self().GetRuntimeSaveDataModel();
            saveData.runtimePlayerDataModel.map.mapId = MapManager.CurrentMapDataModel.id;
            // The save data gets the step's destination, x_next and y_next, while the move is
            // still running. On looping maps it is wrapped into range first.
            if (MapManager.CurrentMapDataModel.scrollType != MapDataModel.MapScrollType.NoLoop)
            {
                var loopPosition = PositionOnTileToPositionOnLoopMapTile(
                    new Vector2Int(MapManager.OperatingCharacter.x_next, MapManager.OperatingCharacter.y_next));
                saveData.runtimePlayerDataModel.map.x = loopPosition.x;
                saveData.runtimePlayerDataModel.map.y = loopPosition.y;
            }
            else
            {
                saveData.runtimePlayerDataModel.map.x = MapManager.OperatingCharacter.x_next;
                saveData.runtimePlayerDataModel.map.y = MapManager.OperatingCharacter.y_next;
            }
        }

        /// <summary>
        /// 1マス移動した後の処理
        /// </summary>
        private static void CheckProcess()
        {
            // Runs after each step. The step count and map loop come first, then damage floors; a
            // wipe ends at game over. Next come contact events and auto-events at the new tile,
            // walking states, and, if no event has started, the encounter check, same-tile
            // triggers and a pending menu open.
            DataManager.Self().GetRuntimeSaveDataModel().runtimePartyDataModel.steps++;
            MapManager.LoopInstance.MapLoopDirection(MapManager.OperatingCharacter, _actorNowDirection);

            // ダメージ床
            var damageTile = MapManager.OperatingCharacter.GetComponent<CharacterOnMap>().GetDamageTileData();
            if (damageTile != null)
            {
                var gameParty = DataManager.Self().GetGameParty();
                // Fixed damage is the floor value times each actor's Fdr: 10 * 0.5 = 5. Rate
                // damage is Mhp * value / 100 * Fdr: 200 * 10 / 100 * 1 = 20. Both are truncated
                // to whole numbers.
                if (damageTile.damageFloorType == TileDataModel.DamageFloorType.Fix)
                {
                    for (var i = 0; i < gameParty.Actors.Count; i++)
                    {
                        double damage = damageTile.damageFloorValue * gameParty.Actors[i].Fdr;
                        gameParty.Actors[i].ExecuteFloorDamage((int)damage);
                    }
                }
                else if (damageTile.damageFloorType == TileDataModel.DamageFloorType.Rate)
                {
                    for (var i = 0; i < gameParty.Actors.Count; i++)
                    {
                        var damage = (int)(gameParty.Actors[i].Mhp * (damageTile.damageFloorValue / 100f) * gameParty.Actors[i].Fdr);
                        gameParty.Actors[i].ExecuteFloorDamage(damage);
                    }
                }

                // ダメージを受けたアクターがいれば画面をフラッシュ
                var count = 0;
                for (var i = 0; i < gameParty.Actors.Count; i++)
                {
                    // An actor counts as unhurt when its HP is 1 or its Fdr is 0. The flash plays
                    // unless every actor counts.
                    if (gameParty.Actors[i].Hp == 1 || gameParty.Actors[i].Fdr == 0)
                    {
                        count++;
                    }
                }

                if (count != gameParty.Actors.Count)
                {
                    HudDistributor.Instance.NowHudHandler().DisplayInit();
                    HudDistributor.Instance.NowHudHandler().Flash(() => { }, new Color(255, 0, 0), 160, 15, false, "Damage_Flash");
                }

                // 全滅ならゲームオーバー
                count = 0;
                for (var i = 0; i < gameParty.Actors.Count; i++)
                {
                    if (gameParty.Actors[i].Hp == 0)
                    {
                        count++;
                    }
                }

                // When every actor has 0 HP, the game ends. The return skips the rest of this
                // method, including the reset of MenuWillOpen.
                if (count == gameParty.Actors.Count)
                {
                    MapManager.ShowGameOver();
                    return;
                }
            }

            TryToContactFromThePlayerToEvent(false);
            MapEventExecutionController.Instance.TryToAutoEventMoveEnd(MapManager.OperatingCharacter.GetCurrentPositionOnTile());
            CheckState();
            if (!MapEventExecutionController.Instance.CheckRunningEvent())
            {
                CheckEncount();
                if (MapManager.IsActiveMap())
                {
                    if (MapManager.OperatingCharacter.MoveRouteCount() == 1)
                    {
                        // Same-tile triggers run only when a single move remains in the route,
                        // which is the case for one manual step.
                        TryToTalkToEventSamePoint();
                    }

                    if (MapManager.menu.MenuWillOpen)
                    {
                        MapManager.menu.MenuOpen(false);
                    }

                    // 上キーを押し続けている場合は続けて前進
                    if (!MenuManager.IsMenuActive && InputHandler.OnPress(HandleType.Up))
                    {
                        // Holding Up chains the next step from inside this callback, without a new
                        // key-down, as long as no menu is active.
                        TryToMoveCharacter(_actorNowDirection);
                    }
                }
            }

            // Cleared on every path that ends normally, so a menu request made during the step is
            // either opened above or dropped.
            MapManager.menu.MenuWillOpen = false;
        }

        private static Vector2Int DirectionToVector2Int(CharacterMoveDirectionEnum direction)
        {
            // Up maps to (0, 1) because tile y grows upward; rows below the top are negative.
            return direction switch
            {
                CharacterMoveDirectionEnum.Left => Vector2Int.left,

                CharacterMoveDirectionEnum.Right => Vector2Int.right,

                CharacterMoveDirectionEnum.Up => Vector2Int.up,

                CharacterMoveDirectionEnum.Down => Vector2Int.down,

                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// プレイヤーから正面のイベントへの接触
        /// </summary>
        private static void TryToContactFromThePlayerToEvent(bool checkForward = false)
        {
            if (GameStateHandler.CurrentGameState() != GameStateHandler.GameState.MAP)
            {
                return;
            }

            if (MapManager.OperatingCharacter.IsMoving())
            {
                return;
            }

            // Uses the character's own facing, not _actorNowDirection, so the tile in front is
            // correct even in the middle of a turn. checkForward is passed on unchanged.
            var positionOnTile = MapManager.OperatingCharacter.GetCurrentPositionOnTile();
            var positionOnTileForward = positionOnTile +
                                        DirectionToVector2(MapManager.OperatingCharacter.GetCurrentDirection());
            MapEventExecutionController.Instance.TryToContactFromThePlayerToEvent(positionOnTile, positionOnTileForward,
                MapManager.CurrentTileData(positionOnTile), checkForward);
        }

        /// <summary>
        /// ループしない方向でマップの外かどうか
        /// </summary>
        private static bool IsOutOfMap(Vector2 positionOnTile)
        {
            // An axis that loops is never out of the map. Otherwise x must be 0 to width - 1 and y
            // 0 down to -(height - 1).
            var width = MapManager.CurrentMapDataModel.width;
            var height = MapManager.CurrentMapDataModel.height;
            var scrollType = MapManager.CurrentMapDataModel.scrollType;
            var isLoopHorizontal = scrollType == MapDataModel.MapScrollType.LoopHorizontal ||
                                   scrollType == MapDataModel.MapScrollType.LoopBoth;
            var isLoopVertical = scrollType == MapDataModel.MapScrollType.LoopVertical ||
                                 scrollType == MapDataModel.MapScrollType.LoopBoth;

            if (!isLoopHorizontal && (positionOnTile.x < 0 || positionOnTile.x >= width))
            {
                return true;
            }

            if (!isLoopVertical && (positionOnTile.y > 0 || positionOnTile.y <= -height))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 決定キーイベント
        /// </summary>
        private static void DesiceKeyEventFor3DD()
        {
            if (false == isEnable)
            {
                return;
            }

            // isDecisionButton, set by SetInitValue, lets the decide key be turned off in the 3D
            // view while the other guards still apply.
            if (false == isDecisionButton)
            {
                return;
            }

            // メニューを開いていない
            if (GameStateHandler.CurrentGameState() != GameStateHandler.GameState.MAP)
            {
                return;
            }

            // 既にイベントが開始されていない
            if (MapEventExecutionController.Instance.CheckRunningEvent())
            {
                return;
            }

            // Passes both the tile ahead and the tile two ahead. Facing Up at (3, -2), these are
            // (3, -1) and (3, 0).
            var positionOnTileForward = MapManager.OperatingCharacter.GetCurrentPositionOnTile() +
                                        DirectionToVector2(MapManager.OperatingCharacter.GetCurrentDirection());
            var positionOnTileForwardForward = MapManager.OperatingCharacter.GetCurrentDirection() switch
            {
                CharacterMoveDirectionEnum.Left => MapManager.OperatingCharacter.GetCurrentPositionOnTile() +
                                                   Vector2.left * 2,

                CharacterMoveDirectionEnum.Right => MapManager.OperatingCharacter.GetCurrentPositionOnTile() +
                                                    Vector2.right * 2,

                CharacterMoveDirectionEnum.Up => MapManager.OperatingCharacter.GetCurrentPositionOnTile() +
                                                 Vector2.up * 2,

                CharacterMoveDirectionEnum.Down => MapManager.OperatingCharacter.GetCurrentPositionOnTile() +
                                                   Vector2.down * 2,

                _ => throw new ArgumentOutOfRangeException()
            };
            MapEventExecutionController.Instance.TryToTalkToEvent(positionOnTileForward, positionOnTileForwardForward,
                (MapManager.CurrentTileData(MapManager.OperatingCharacter.GetCurrentPositionOnTile())));
        }

        private static Vector2 DirectionToVector2(CharacterMoveDirectionEnum direction)
        {
            return direction switch
            {
                CharacterMoveDirectionEnum.Left => Vector2.left,

                CharacterMoveDirectionEnum.Right => Vector2.right,

                CharacterMoveDirectionEnum.Up => Vector2.up,

                CharacterMoveDirectionEnum.Down => Vector2.down,

                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// マップがループしない場合はループするポジションを移動可能なポジションに修正した値を返却
        /// </summary>
        private static Vector2Int PositionOnTileToPositionOnLoopMapTile(Vector2Int positionOnTile)
        {
            var x = positionOnTile.x;
            if (x < 0)
            {
                // Negative x is made positive before the remainder, because C#'s % keeps the sign.
                // With a width of 20, -1 becomes ((-1 % 20) + 20) % 20 = 19, and 23 becomes 3.
                x = ((x % MapManager.CurrentMapDataModel.width) + MapManager.CurrentMapDataModel.width) %
                    MapManager.CurrentMapDataModel.width;
            }
            else
            {
                x %= MapManager.CurrentMapDataModel.width;
            }

            var y = positionOnTile.y;
            if (y > 0)
            {
                // Positive y lies above the map and wraps downward. With a height of 15, y 1 gives
                // 1 % 15 - 15 = -14 and y 15 gives 0. Negative y uses the plain remainder, so -16
                // gives -1.
                y = y % MapManager.CurrentMapDataModel.height == 0
                    ? 0
                    : y % MapManager.CurrentMapDataModel.height - MapManager.CurrentMapDataModel.height;
            }
            else
            {
                y %= MapManager.CurrentMapDataModel.height;
            }

            return new Vector2Int(x, y);
        }

        /// <summary>
        /// プレイヤーのステート更新
        /// </summary>
        private static void CheckState()
        {
            var actorData = DataManager.Self().GetRuntimeSaveDataModel().runtimeActorDataModels;
            var stateData = DataManager.Self().GetStateDataModels();
            // Every step counts once toward each state the actors hold. The states are walked from
            // the end, so one that StateBegin removes leaves the rest unskipped.
            for (var i = 0; i < actorData.Count; i++)
            {
                for (var j = actorData[i].states.Count - 1; j >= 0; j--)
                {
                    for (var k = 0; k < stateData.Count; k++)
                    {
                        if (actorData[i].states[j].id == stateData[k].id)
                        {
                            // Each held state is matched to its definition by id, and the first
                            // match is applied.
                            actorData[i] = StateBegin(actorData[i], j, stateData[k]);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// プレイヤーのステート更新
        /// BattleDirector.csから引用
        /// </summary>
        private static RuntimeActorDataModel StateBegin(
            RuntimeActorDataModel actorData, int stateIndex, StateDataModel stateData)
        {
            // The walk counter goes up even for states whose stateOn is 0. Those then return
            // early, so removal by walking is only reached when stateOn is non-zero.
            actorData.states[stateIndex].walkingCount++;
            if (stateData.stateOn == 0)
            {
                return actorData;
            }

            if (stateData.stepGeneration == 1)
            {
                // A frequency of 1 or less fires on every step. Otherwise the effect fires when
                // the count is a multiple: with a frequency of 3, on steps 3, 6, 9 and so on.
                if ((stateData.occurrenceFrequencyStep <= 1) ||
                    (actorData.states[stateIndex].walkingCount % stateData.occurrenceFrequencyStep == 0))
                {
                    for (var i = 0; i < stateData.traits.Count; i++)
                    {
                        // Only traits with category 2 and traits id 1 have an effect. effectId 0
                        // and 1 add the value to HP and MP, and 2 to 7 add it to the attack,
                        // defense, magicAttack, magicDefence, speed and luck bonuses.
                        switch (stateData.traits[i].categoryId)
                        {
                            case 2:
                                {
                                    if (stateData.traits[i].traitsId == 1)
                                    {
                                        switch (stateData.traits[i].effectId)
                                        {
                                            case 0:
                                                {
                                                    actorData.hp += stateData.traits[i].value;
                                                    break;
                                                }

                                            case 1:
                                                {
                                                    actorData.mp += stateData.traits[i].value;
                                                    break;
                                                }

                                            case 2:
                                                {
                                                    actorData.paramPlus.attack += stateData.traits[i].value;
                                                    break;
                                                }

                                            case 3:
                                                {
                                                    actorData.paramPlus.defense += stateData.traits[i].value;
                                                    break;
                                                }

                                            case 4:
                                                {
                                                    actorData.paramPlus.magicAttack += stateData.traits[i].value;
                                                    break;
                                                }

                                            case 5:
                                                {
                                                    actorData.paramPlus.magicDefence += stateData.traits[i].value;
                                                    break;
                                                }

                                            case 6:
                                                {
                                                    actorData.paramPlus.speed += stateData.traits[i].value;
                                                    break;
                                                }

                                            case 7:
                                                {
                                                    actorData.paramPlus.luck += stateData.traits[i].value;
                                                    break;
                                                }
                                        }
                                        // 値が減少する場合は画面演出を実行
                                        if (stateData.traits[i].value < 0)
                                        {
                                            var launcher = new EventCommandChainLauncher();
                                            const int code = 224;
                                            var commandColor = new List<string> { "255", "0", "0", "255", "255", "0" };
                                            var commandData = new EventDataModel.EventCommand(code, commandColor, new List<EventDataModel.EventCommandMoveRoute>(), 0);
                                            var effectEvent = new EventDataModel("", 0, 0, new List<EventDataModel.EventCommand>
                                            {
                                                commandData,
                                            });
                                            launcher.LaunchCommandChain(
                                                new EventMapDataModel(),
                                                effectEvent);
                                        }

                                        break;
                                    }

                                    break;
                                }
                        }
                    }
                }
            }

            //歩数による消失
            if (stateData.removeByWalking == 1)
            {
                // A state leaves once its walk count reaches stepsToRemove: with 10, it goes on
                // the tenth counted step. Removing at stateIndex works because CheckState walks
                // the indices from the end.
                if (stateData.stepsToRemove <= actorData.states[stateIndex].walkingCount)
                {
                    actorData.states.RemoveAt(stateIndex);
                }
            }

            return actorData;
        }

        /// <summary>
        /// エンカウントの確認 プレイヤーが移動した場合、エンカウントカウントを減らす
        /// </summary>
        private static void CheckEncount()
        {
            // MakeCount runs as soon as an encounter triggers, before the checks below, so it has
            // already run whichever check then returns.
            MapManager.encountManager.UpdateCount();
            if (MapManager.encountManager.IsEncount())
            {
                MapManager.encountManager.MakeCount();

                var encounter = MapManager.encountManager.GetEncounterDataModel(false);
                if (encounter == null)
                {
                    return;
                }

                // An encounter with no enemies and no troops is skipped, as is one while the party
                // has the no-encounter trait.
                if (encounter.enemyList.Count <= 0 && encounter.troopList.Count <= 0)
                {
                    return;
                }

                var gameParty = DataManager.Self().GetGameParty();
                if (gameParty.HasEncounterNone())
                {
                    return;
                }

                //はんぶん
                if (gameParty.HasEncounterHalf())
                {
                    _skipEncount = !_skipEncount;
                    if (_skipEncount)
                    {
                        return;
                    }
                }

                // A system setting of 0 turns every encounter off. It is checked last, after the
                // half-encounter toggle has already flipped.
                if (DataManager.Self().GetRuntimeSaveDataModel().runtimeSystemConfig.encounterEnabled == 0)
                {
                    return;
                }
                MapManager.StartBattle(encounter);
            }
        }

        /// <summary>
        /// 指定タイルに当たり判定(触るだけで発動)のイベントがあれば実行
        /// </summary>
        private static void TryToTalkToEventSamePoint()
        {
            if (GameStateHandler.CurrentGameState() != GameStateHandler.GameState.MAP)
            {
                return;
            }

            if (MapManager.OperatingCharacter.IsMoving())
            {
                return;
            }

            // Triggers events on the tile the player stands on, once the step has finished and the
            // state is still MAP.
            var positionOnTile = MapManager.OperatingCharacter.GetCurrentPositionOnTile();
            MapEventExecutionController.Instance.TryToTalkToEventSamePoint(positionOnTile,
                (MapManager.CurrentTileData(MapManager.OperatingCharacter.GetCurrentPositionOnTile())));
        }

        /// <summary>
        /// Unity applies serialized values after construction, so the public fields set here are
        /// defaults that scene data can override. The private ones, such as the grids and the slot
        /// range, come only from here or from the setters.
        /// </summary>
        public TDDungeonManager()
        {
            // ダンジョン用のタイル文字と対応するリスト
            var dic = new Dictionary<string, DungeonTileEnum>();
            // Each key is the text an event note must hold exactly to become that tile type. The
            // same text is the prefab name LoadDungeonObject looks up in the tile group folder.
            dic.Add("Floor", DungeonTileEnum.Floor);
            dic.Add("Ceiling", DungeonTileEnum.Ceiling);
            dic.Add("Wall", DungeonTileEnum.Wall);
            dic.Add("Door", DungeonTileEnum.Door);
            dic.Add("DownStairs", DungeonTileEnum.DownStairs);
            dic.Add("UpStairs", DungeonTileEnum.UpStairs);
            dic.Add("EventA", DungeonTileEnum.EventA);
            dic.Add("EventB", DungeonTileEnum.EventB);
            dic.Add("EventC", DungeonTileEnum.EventC);
            dic.Add("EventD", DungeonTileEnum.EventD);
            dic.Add("EventE", DungeonTileEnum.EventE);
            dic.Add("EventF", DungeonTileEnum.EventF);
            dic.Add("EventG", DungeonTileEnum.EventG);
            dic.Add("EventH", DungeonTileEnum.EventH);
            dic.Add("EventI", DungeonTileEnum.EventI);
            dic.Add("EventJ", DungeonTileEnum.EventJ);
            dic.Add("EventK", DungeonTileEnum.EventK);
            dic.Add("EventL", DungeonTileEnum.EventL);
            dic.Add("EventM", DungeonTileEnum.EventM);
            dic.Add("EventN", DungeonTileEnum.EventN);
            dic.Add("EventO", DungeonTileEnum.EventO);
            dic.Add("EventP", DungeonTileEnum.EventP);
            dic.Add("EventQ", DungeonTileEnum.EventQ);
            dic.Add("EventR", DungeonTileEnum.EventR);
            dic.Add("EventS", DungeonTileEnum.EventS);
            dic.Add("EventT", DungeonTileEnum.EventT);
            dic.Add("EventU", DungeonTileEnum.EventU);
            dic.Add("EventV", DungeonTileEnum.EventV);
            dic.Add("EventW", DungeonTileEnum.EventW);
            dic.Add("EventX", DungeonTileEnum.EventX);
            dic.Add("EventY", DungeonTileEnum.EventY);
            dic.Add("EventZ", DungeonTileEnum.EventZ);
            dic.Add("Dark", DungeonTileEnum.Dark);
            dicDungeonTileName = dic;

            // マッピング系の設定値
            variableIndexToStart = 61;
            // The exploration slots start at 61 and cover 20 variables, just after the on/off slot
            // at variableInfoIndex, which is 60.
            variableRangeToUse = 20;
            currentVariableIndex = -1;

            // ３次元上にある、ダンジョンオブジェクトの基本オブジェクトの大きさ x y z を設定
            dungeonBaseObjectSize = 1.0f;

            // カメラの初期位置Ｚの設定（床からの高さ）
            dungeonCameraBasePostionZ = TDDManagerCommon.DefultCameraPostionZ;

            // カメラの向きの設定（初期）
            dungeonCameraRotationX = TDDManagerCommon.DefultCameraRotationX;

            // カメラの深さ（手前）
            dungeonCameraDepthFront = TDDManagerCommon.DefultCameraDepthFront;

            // カメラの深さ（裏）
            dungeonCameraDepthBack = TDDManagerCommon.DefultCameraDepthBack;

            // ライトの影響範囲
            dungeonLightRange = TDDManagerCommon.DefultLightRange;


            // 上は仮データを使用
            wallArray = new List<List<DungeonTileEnum>>();
            // Empty grids make UpdateThreeDimensionDungeonEvent return at once until the first
            // GetDungeonInfo fills them.
            eventArray = new List<List<DungeonTileEnum>>();
            automapingArray = new List<List<byte>>();

            // ダンジョンのタイルグループ
            DungeonTileGroup = "00";


            // 上は仮データを使用
            dungeonMapID = "";
            // The map id starts empty, so the first GetDungeonInfo takes the map-change branch and
            // builds the memo table.
            MapEventMemos = new Dictionary<string, string>();
            ReserveMapEventMemos = new Dictionary<string, string>();

            // ゲーム状態
            befireGameState = GameStateHandler.GameState.NONE;


            // 《ミニマップ機能》
            // ミニマップ機能を有効にするか
            isFunctinMiniMap = true;
            // ミニマップを表示するか
            isDisplayMiniMap = true;
            // ロードするミニマップの名前
            MiniMapFileName = TDDManagerCommon.DefultMiniMapFileName;
            // ミニマップファイル幅＋高さ
            miniMapWidth = TDDManagerCommon.DefultMiniMapWidth;
            miniMapHeight = TDDManagerCommon.DefultMiniMapHeight;
            // ミニマップポジション
            miniMapPostionX = TDDManagerCommon.DefultMiniMapPostionX;
            miniMapPostionY = TDDManagerCommon.DefultMiniMapPostionY;
            // ミニマップ大きさ
            miniMapScaleWidth = TDDManagerCommon.DefultMiniMapScaleWidth;
            miniMapScaleHeight = TDDManagerCommon.DefultMiniMapScaleHeight;
            // ミニマップキャンパスアンカー
            miniMapAnchorMinX = TDDManagerCommon.DefultMiniMapAnchorMinX;
            // miniMapAnchorMinY, miniMapAnchorMaxY and miniMapPivotY get no value here, so they
            // keep whatever serialization or the setters give them.
            miniMapAnchorMaxX = TDDManagerCommon.DefultMiniMapAnchorMaxX;
            // ミニマップキャンパスピボット
            miniMapPivotX = TDDManagerCommon.DefultMiniMapPivotX;


            // 足音系設定
            IsFootStepSound = TDDManagerCommon.DefultIsFootStepSound;
        }
    }
}
