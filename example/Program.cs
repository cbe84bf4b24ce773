// The start: loads the game's scene, then plays it from lines of held keys read on standard input,
// such as "D 100" (D held for 100 frames); an empty line is one frame with no key held.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Builds the scene with SceneLoader.Load, then reads standard input line by line until it ends.
// Each line names the keys to hold and how many frames to run Scene.Frame with them. After each
// line it prints every Room-tagged object's name and position, the player's position and sprite
// name, the main camera's position, and the minimap's texture size and whether it is shown. Load
// must run first, because the loop finds Player and MiniMap by name and reads components that Load
// adds.
SceneLoader.Load();
for (string line; (line = Console.ReadLine()) != null; )
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Only the last word is read as a frame count, and otherwise one frame runs: "D 100" gives 100
    // frames, "D" gives 1, and an empty line gives 1 frame with no keys.
    int frames = words.Length > 0 && int.TryParse(words[^1], out int count) ? count : 1;
    // Every integer word is dropped from the keys wherever it stands, so "100 D" runs one frame
    // holding D. Key names match KeyCode ignoring case, and a word that is not a KeyCode makes
    // Enum.Parse throw.
    KeyCode[] keys = words.Where(word => !int.TryParse(word, out _)).Select(word => Enum.Parse<KeyCode>(word, true)).ToArray();
    for (int i = 0; i < frames; i++)
    {
        Scene.Frame(keys);
    }

    GameObject player = GameObject.Find("Player");
    MiniMap miniMap = GameObject.Find("MiniMap").GetComponent<MiniMap>();
    RenderTexture texture = miniMap.miniMap.targetTexture;
    Console.WriteLine("rooms: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Room").Select(room => room.name + " " + room.transform.position)));
    Console.WriteLine($"player: {player.transform.position} {player.GetComponent<SpriteRenderer>().sprite.name}");
    Console.WriteLine($"camera: {Camera.main.transform.position}");
    // With no target texture the size prints as "x" and shown is false; shown needs the RawImage
    // to hold that very texture instance.
    Console.WriteLine($"minimap: {texture?.width}x{texture?.height}, shown: {texture != null && miniMap.miniMapRenderer.texture == texture}");
}

/// <summary>
/// Does the engine's part of loading the game's scene, laid out in code as the editor would have.
/// </summary>
public static class SceneLoader
{
    public static void Load()
    {
        Scene.Clear();
        var roomManager = new GameObject("RoomManager").AddComponent<RoomManager>();
        GameObject leftRight = Room(Direction.Left, Direction.Right);
        GameObject upDown = Room(Direction.Up, Direction.Down);
        GameObject allDoors = Room(Direction.Left, Direction.Right, Direction.Up, Direction.Down);
        // Left and right share one array object, as do up and down below, and allDoors appears in
        // all four lists.
        roomManager.L_doors = roomManager.R_doors = new[] { leftRight, allDoors };
        roomManager.U_doors = roomManager.D_doors = new[] { upDown, allDoors };
        roomManager.firstRoom = allDoors;
        Scene.Add(roomManager.gameObject);
        // Places a copy of the all-doors prefab at the origin.
        UnityEngine.Object.Instantiate(allDoors, Vector3.zero, Quaternion.identity);

        var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraSnapper>();
        mainCamera.transform.position = new Vector3(0, 0, -10);
        Scene.Add(mainCamera);

        var player = new GameObject("Player");
        var movement = player.AddComponent<playerMovement>();
        movement.playerSpeed = 5;
        movement.rb = player.AddComponent<Rigidbody2D>();
        Sprite[] sprites = new[] { "Left", "Right", "Down", "Up" }.Select(name => new Sprite { name = name }).ToArray();
        // playerSprites is not public, so reflection sets it. Its order is Left, Right, Down, Up,
        // so sprites[2] on the next line starts the player on Down.
        typeof(playerMovement).GetField("playerSprites", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(movement, sprites);
        player.AddComponent<SpriteRenderer>().sprite = sprites[2];
        Scene.Add(player);

        var miniMap = new GameObject("MiniMap").AddComponent<MiniMap>();
        miniMap.miniMap = miniMap.gameObject.AddComponent<Camera>();
        miniMap.miniMapRenderer = miniMap.gameObject.AddComponent<RawImage>();
        Scene.Add(miniMap.gameObject);
    }

    // A room prefab: its doors, and a child camera holder as big as the room.
    public static GameObject Room(params Direction[] doors)
    {
        var room = new GameObject("Room") { tag = "Room" };
        // The params array itself becomes doorDirections, so calling Room with no arguments gives
        // a room with no doors.
        room.AddComponent<RoomGeneratorHandler>().doorDirections = doors;
        var cameraHolder = new GameObject("CameraHolder") { tag = "CameraHolder" };
        cameraHolder.AddComponent<Collider2D>().size = new Vector2(18, 10);
        cameraHolder.transform.SetParent(room.transform);
        return room;
    }
}
