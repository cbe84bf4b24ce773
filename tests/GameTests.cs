/*
 * Tests that rebuild the scene with SceneLoader.Load, step it with Scene.Frame and then check the
 * dungeon, player, camera and minimap through objects found by name and tag. Generation limits
 * come from the generator JSON resource, so the assertions follow whatever values that file holds.
 * AssertDungeon is shared by both generation tests, and the dead-end test swaps the manager's room
 * lists before the first frame so that generation runs on them.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test loads the scene afresh and plays it through the stand-in's frames, as the start does.
public class GameTests
{
    /// <summary>
    /// The value is cast to int, so a missing key gives null and the cast throws.
    /// </summary>
    static int Setting(string name) => (int)JObject.Parse(Resources.Load<TextAsset>("generator").text)[name];

    static RoomManager Manager => GameObject.Find("RoomManager").GetComponent<RoomManager>();

    static GameObject[] Rooms() => GameObject.FindGameObjectsWithTag("Room");

    // Rooms named by order of creation, each next to the one before, on its own spot, with a door back.
    static void AssertDungeon(GameObject[] rooms)
    {
        Assert.Equal(("0", Vector3.zero), (rooms[0].name, rooms[0].transform.position));
        for (int i = 1; i < rooms.Length; i++)
        {
            // back points from room i to its predecessor: if the room before lies 18 to the left,
            // back.x is -18 and room i must have a Left door.
            Vector3 back = rooms[i - 1].transform.position - rooms[i].transform.position;
            Direction door = back.x < 0 ? Direction.Left : back.x > 0 ? Direction.Right : back.y > 0 ? Direction.Up : Direction.Down;
            Assert.Equal(i.ToString(), rooms[i].name);
            // Neighbours sit 18 apart horizontally or 10 apart vertically, at the same depth.
            Assert.Contains((System.Math.Abs(back.x), System.Math.Abs(back.y), back.z), new[] { (18f, 0f, 0f), (0f, 10f, 0f) });
            Assert.Contains(door, rooms[i].GetComponent<RoomGeneratorHandler>().doorDirections);
        }
        // The distinct count matches the room count only if no two rooms share a position.
        Assert.Equal(rooms.Length, rooms.Select(room => room.transform.position).Distinct().Count());
        // The manager's list must hold the first roomsGenerated positions in creation order.
        Assert.Equal(rooms.Take(Manager.roomsGenerated).Select(room => room.transform.position), Manager.existingRoomLocs);
        // The room count is checked only when generation stopped before spending all its tries; it
        // must then be rooms_target plus one.
        if (Manager.numOfTries < Setting("tries"))
        {
            Assert.Equal(Setting("rooms_target") + 1, rooms.Length);
        }
    }

    [Fact]
    public void DungeonGrowsAtStart()
    {
        SceneLoader.Load();
        Scene.Frame();
        AssertDungeon(Rooms());
    }

    [Fact]
    public void EscapeRegeneratesTheDungeon()
    {
        SceneLoader.Load();
        Scene.Frame();
        GameObject[] old = Rooms();
        Scene.Frame(KeyCode.Escape);
        // None of the earlier room objects may still be in the scene after the Escape frame.
        Assert.Empty(old.Intersect(Scene.objects));
        AssertDungeon(Rooms());
    }

    [Fact]
    public void PlayerMovesAndFacesTheKeys()
    {
        SceneLoader.Load();
        GameObject player = GameObject.Find("Player");
        SpriteRenderer renderer = player.GetComponent<SpriteRenderer>();
        Scene.Frame(KeyCode.D);
        // One frame with D held moves the player by playerSpeed times the 0.02 s step, for example
        // 0.1 at speed 5, assuming a start at x 0; compared to four decimal places.
        Assert.Equal(player.GetComponent<playerMovement>().playerSpeed * 0.02f, player.transform.position.x, 4);
        Assert.Equal("Right", renderer.sprite.name);
        Scene.Frame(KeyCode.A);
        Assert.Equal("Left", renderer.sprite.name);
        Scene.Frame(KeyCode.W, KeyCode.D);
        Assert.Equal("Right", renderer.sprite.name);
    }

    [Fact]
    public void CameraSnapsToTheRoomWalkedInto()
    {
        SceneLoader.Load();
        Scene.Frame();
        Vector3 room = GameObject.Find("1").transform.position;
        // The key leads from room 0 toward room 1, and 100 frames give two seconds of movement at
        // 0.02 s each.
        KeyCode key = room.x > 0 ? KeyCode.D : room.x < 0 ? KeyCode.A : room.y > 0 ? KeyCode.W : KeyCode.S;
        for (int i = 0; i < 100; i++)
        {
            Scene.Frame(key);
        }
        Assert.Equal(new Vector3(room.x, room.y, -10), Camera.main.transform.position);
    }

    [Fact]
    public void MiniMapShowsAScreenSizedTexture()
    {
        SceneLoader.Load();
        Scene.Frame();
        MiniMap miniMap = GameObject.Find("MiniMap").GetComponent<MiniMap>();
        Assert.Same(miniMap.miniMap.targetTexture, miniMap.miniMapRenderer.texture);
        Assert.Equal((1920, 1080), (miniMap.miniMapRenderer.texture.width, miniMap.miniMapRenderer.texture.height));
    }

    [Fact]
    public void DeadEndRoomsUseUpTheTriesAndStopGeneration()
    {
        SceneLoader.Load();
        // Each door list is replaced by a single room from SceneLoader.Room; generation is then
        // expected to stop at two rooms with every try used.
        Manager.L_doors = new[] { SceneLoader.Room(Direction.Left) };
        Manager.R_doors = new[] { SceneLoader.Room(Direction.Right) };
        Manager.U_doors = new[] { SceneLoader.Room(Direction.Up) };
        Manager.D_doors = new[] { SceneLoader.Room(Direction.Down) };
        Scene.Frame();
        Assert.Equal(2, Rooms().Length);
        Assert.Equal(Setting("tries"), Manager.numOfTries);
    }
}
