using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Each test loads the scene afresh and plays it through the stand-in's frames, as the start does.
public class GameTests
{
    static int Setting(string name) => (int)JObject.Parse(Resources.Load<TextAsset>("generator").text)[name];

    static RoomManager Manager => GameObject.Find("RoomManager").GetComponent<RoomManager>();

    static GameObject[] Rooms() => GameObject.FindGameObjectsWithTag("Room");

    // Rooms named by order of creation, each next to the one before, on its own spot, with a door back.
    static void AssertDungeon(GameObject[] rooms)
    {
        Assert.Equal(("0", Vector3.zero), (rooms[0].name, rooms[0].transform.position));
        for (int i = 1; i < rooms.Length; i++)
        {
            Vector3 back = rooms[i - 1].transform.position - rooms[i].transform.position;
            Direction door = back.x < 0 ? Direction.Left : back.x > 0 ? Direction.Right : back.y > 0 ? Direction.Up : Direction.Down;
            Assert.Equal(i.ToString(), rooms[i].name);
            Assert.Contains((System.Math.Abs(back.x), System.Math.Abs(back.y), back.z), new[] { (18f, 0f, 0f), (0f, 10f, 0f) });
            Assert.Contains(door, rooms[i].GetComponent<RoomGeneratorHandler>().doorDirections);
        }
        Assert.Equal(rooms.Length, rooms.Select(room => room.transform.position).Distinct().Count());
        Assert.Equal(rooms.Take(Manager.roomsGenerated).Select(room => room.transform.position), Manager.existingRoomLocs);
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
}
