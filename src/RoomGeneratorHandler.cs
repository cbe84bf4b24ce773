/*
 * Grows rooms as a chain: on Start, each room loads limits from the generator JSON resource. While
 * the shared RoomManager count is below rooms_target, the room claims a slot, records its position
 * and tries to spawn one neighbour beside a random door of its own. The neighbour prefab comes
 * from the pool whose doors face back toward this room, and its own Start repeats the process
 * until the room target or the shared try limit is reached.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using System;

public class RoomGeneratorHandler : MonoBehaviour
{
    JObject settings;
    private System.Random rand = new System.Random();

    public List<Direction> alreadyUsed = new List<Direction>();
    public GameObject roomManager;

    [SerializeField]
    public Direction[] doorDirections;
    GameObject[] L_doors, R_doors, U_doors, D_doors;

    private void Start()
    {
        Debug.Log("Started Start() for " + gameObject.name);
        try
        {
            roomManager = GameObject.Find("RoomManager");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            throw;
        }
        settings = JObject.Parse(Resources.Load<TextAsset>("generator").text);
        
        Debug.Log(Application.dataPath);

        int roomsTarget = (int)settings["rooms_target"];

        // Names the room after the count before it is incremented, so the first room is named 0.
        gameObject.name = roomManager.GetComponent<RoomManager>().roomsGenerated.ToString();

        // Rooms spawned once the target is reached keep their name but spawn nothing and are not
        // recorded in existingRoomLocs.
        if (roomManager.GetComponent<RoomManager>().roomsGenerated < roomsTarget)
        {
            roomManager.GetComponent<RoomManager>().roomsGenerated++;

            D_doors = roomManager.GetComponent<RoomManager>().D_doors;
            U_doors = roomManager.GetComponent<RoomManager>().U_doors;
            R_doors = roomManager.GetComponent<RoomManager>().R_doors;
            L_doors = roomManager.GetComponent<RoomManager>().L_doors;

            roomManager.GetComponent<RoomManager>().existingRoomLocs.Add(gameObject.transform.position);
            
            StartGeneration();
        }
    }
    /// <summary>
    /// Waits 0.4 seconds before one attempt; as a coroutine it has to be started with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator SlowGeneration()
    {
        yield return new WaitForSeconds(0.4f);
        StartGeneration();
    }
    private void StartGeneration()
    {
        // numOfTries is shared by all rooms, so it caps spawn attempts and retries across the
        // whole chain, which also bounds the recursion below.
        if (roomManager.GetComponent<RoomManager>().numOfTries < (int)settings["tries"])
        {
            roomManager.GetComponent<RoomManager>().numOfTries++;
            Direction whichDoor = doorDirections[rand.Next(0, doorDirections.Length)];
            // For example, a door chosen Up takes a prefab from D_doors, so the room placed at +10
            // y has a door facing down back here.
            var doors = DirectionToDoors(GetOppositeDirection(whichDoor));
            GameObject nextRoom = doors[rand.Next(0, doors.Length)];

            Vector3 spawnPos = gameObject.transform.position;
            spawnPos += GetVectorOffset(whichDoor);
            if (roomManager.GetComponent<RoomManager>().existingRoomLocs.Contains(spawnPos))
            {
                // An occupied spot retries with a new random door, using up another try.
                StartGeneration();
            }
            else
            {
                Instantiate(nextRoom, spawnPos, Quaternion.identity);
            }
        }
    }
    GameObject[] DirectionToDoors(Direction direction)
    {
        switch (direction)
        {
            case Direction.Left:
                return L_doors;
            case Direction.Right:
                return R_doors;
            case Direction.Up:
                return U_doors;
            case Direction.Down:
                return D_doors;
            default:
                return null;
        }
    }
    /// <summary>
    /// Horizontal neighbours sit 18 units apart and vertical ones 10.
    /// </summary>
    Vector3 GetVectorOffset(Direction direction)
    {
        switch (direction)
        {
            case Direction.Left:
                return new Vector3(-18, 0, 0);
            case Direction.Right:
                return new Vector3(18, 0, 0);
            case Direction.Up:
                return new Vector3(0, 10, 0);
            case Direction.Down:
                return new Vector3(0, -10, 0);
            default:
                return Vector3.zero;
        }
    }
    Direction GetOppositeDirection(Direction direction)
    {
        switch (direction)
        {
            case Direction.Left:
                return Direction.Right;
            case Direction.Right:
                return Direction.Left;
            case Direction.Up:
                return Direction.Down;
            case Direction.Down:
                return Direction.Up;
            default:
                return Direction.Right;
        }
    }
}
