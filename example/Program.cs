// Plays the host's part: opens a map file (dungeon.map, or the path given), creates the 3D dungeon
// add-on as the game runtime does, runs a few frames and prints what the player would see; then adds
// GrayscaleEffect to the main camera and calls the monochrome add-on's commands.
using System;
using System.IO;
using System.Linq;
using RPGMaker.Codebase.Addon;
using RPGMaker.Codebase.Addon.IxtaTorTDDungeon;
using RPGMaker.Codebase.Runtime;
using RPGMaker.Codebase.Runtime.Map;
using UnityEngine;

var mapPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "dungeon.map");
RuntimeStandIn.NewGame();
MapManager.OpenMap(mapPath);
var map = MapManager.CurrentMapDataModel;
Console.WriteLine($"Map {map.id}: {map.width} x {map.height}, player at ({MapManager.OperatingCharacter.x_now}, {MapManager.OperatingCharacter.y_now}) facing {MapManager.OperatingCharacter.GetCurrentDirection()}");

new ixtaTorTDDungeon(true, true, 61, 20, true, 60);
EngineStandIn.RunSeconds(0.1f);
var manager = TDDManagerCommon.Script;
var field = Enumerable.Range(0, manager.DungeonField.transform.childCount).Select(i => manager.DungeonField.transform.GetChild(i)).ToList();
Console.WriteLine($"Walls: {field.Count(t => t.position.z == 1000)}, floors: {field.Count(t => t.position.z == 1001)}, ceilings: {field.Count(t => t.position.z == 999)}, event objects: {manager.DungeonEvent.transform.childCount}");
var cameraTransform = manager.DungeonCamaraObject.transform;
Console.WriteLine($"Dungeon camera at {cameraTransform.position}, rotation {cameraTransform.eulerAngles}");

Camera.main.gameObject.AddComponent<GrayscaleEffect>();
var monochrome = new MonochromeAddon();
monochrome.EnableMonochrome();
EngineStandIn.RunSeconds(0.25f);
Console.WriteLine($"Monochrome fading in: {GrayscaleEffect.Instance.grayscaleAmount:0.00}");
EngineStandIn.RunSeconds(0.5f);
Console.WriteLine($"Monochrome: {GrayscaleEffect.Instance.grayscaleAmount:0.00}");
monochrome.DisableMonochromeImmediate();
Console.WriteLine($"Colour again: {GrayscaleEffect.Instance.grayscaleAmount:0.00}");
