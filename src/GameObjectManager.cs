/*
 * Keeps one list of game objects, reachable through a static instance that each new construction
 * overwrites. Each frame, UpdateGameObjects calls Update on every object and then LateUpdate on
 * every object, so all Updates finish before any LateUpdate runs.
 */
using System;
using System.Collections.Generic;

public class GameObjectManager 
{

	public static GameObjectManager instance;
	
	List<GameObject> gameobjectlist;
	// Constructor
	public GameObjectManager()
	{
		instance = this;
		gameobjectlist = new List<GameObject>();
		Console.Write(this.ToString() + " started!\n");
	}
	
	
	// Clean up 
	public void Dispose()
	{

		gameobjectlist.Clear();
		Console.Write(this.ToString() + " finished!\n");
	}
	
	public void DestroyAllGameObjects()
	{
		Console.Write("Destroy All GameObjects\n");
		// Walking from the end means an entry removed during the loop does not shift the indices
		// still to be visited.
		for(int i = gameobjectlist.Count-1; i >= 0 ;i--)
		{
			gameobjectlist[i].Dispose();
		}
	}
	
	public void AddToList(GameObject go)
	{
		Console.Write("Adding Game Object " + go.Name + " " + gameobjectlist.Count + "\n");
		gameobjectlist.Add(go);
	}
	
	public void RemoveFromList(GameObject go)
	{
		Console.Write("Removing Game Object " + go.Name + " " + gameobjectlist.Count + "\n");
		gameobjectlist.Remove(go);
	}
	
	public void UpdateGameObjects()
	{
		for(int i = gameobjectlist.Count-1; i >= 0 ;i--)
		{
			gameobjectlist[i].Update();
		}
		for(int i = gameobjectlist.Count-1; i >= 0 ;i--)
		{
			gameobjectlist[i].LateUpdate();
		}
	}
}
