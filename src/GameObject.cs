using System;
using System.Collections.Generic;
using System.Reflection;
using Sce.PlayStation.Core;

public class Transform
{
	public Vector3 LocalPosition;
	public Quaternion LocalRotation = Quaternion.Identity;
	public Transform parent;
	public GameObject gameobject;
}

/// <summary>
/// A script on a GameObject. Start runs when it is added, Update every frame, End when it is
/// destroyed or its object disposed.
/// </summary>
public class GameObjectLink
{
	private class PendingCall
	{
		public string name;
		public float delay;
	}

	public GameObject gameobject;
	private List<PendingCall> PendingCalls = new List<PendingCall>();

	public virtual void Start()
	{
	}

	public virtual void End()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Calls the public method name after delay seconds of game time.
	/// </summary>
	public void Invoke(string name, float delay)
	{
		PendingCall call = new PendingCall();
		call.name = name;
		call.delay = delay;
		PendingCalls.Add(call);
	}

	/// <summary>
	/// Drops the pending calls of the method name.
	/// </summary>
	public void CancelInvoke(string name)
	{
		PendingCalls.RemoveAll(call => call.name == name);
	}

	public void UpdateInvokes()
	{
		List<PendingCall> due = new List<PendingCall>();
		foreach (PendingCall call in PendingCalls)
		{
			call.delay -= Time.deltaTime;
			if (call.delay <= 0)
				due.Add(call);
		}
		foreach (PendingCall call in due)
		{
			PendingCalls.Remove(call);
			GetType().GetMethod(call.name).Invoke(this, null);
		}
	}
}

public class GameObject
{
	public string Name;
	public Transform transform;
	public MeshRenderer renderer;
	public SpriteRenderer spriterenderer;

	private List<GameObjectLink> Scripts = new List<GameObjectLink>();
	private bool Disposed;

	public GameObject(string name)
	{
		Name = name;
		transform = new Transform();
		transform.gameobject = this;
		GameObjectManager.instance.AddToList(this);
	}

	public void AddChild(GameObject child)
	{
		child.transform.parent = transform;
	}

	public void AddScript(GameObjectLink script)
	{
		script.gameobject = this;
		Scripts.Add(script);
		script.Start();
	}

	public void Update()
	{
		// A copy, so a script may destroy itself or add another while it runs.
		foreach (GameObjectLink script in Scripts.ToArray())
		{
			if (!Scripts.Contains(script))
				continue;
			script.Update();
			if (Scripts.Contains(script))
				script.UpdateInvokes();
		}
	}

	public void LateUpdate()
	{
		if (spriterenderer != null)
			spriterenderer.UpdatePosition();
	}

	public void Destroy(GameObjectLink script)
	{
		if (Scripts.Remove(script))
			script.End();
	}

	/// <summary>
	/// Calls the public method of that name on each script that has one.
	/// </summary>
	public void SendMessage(string name)
	{
		foreach (GameObjectLink script in Scripts.ToArray())
		{
			MethodInfo method = script.GetType().GetMethod(name);
			if (method != null)
				method.Invoke(script, null);
		}
	}

	public void AddMeshRenderer()
	{
		renderer = new MeshRenderer(this);
	}

	public void AddMeshSpriteRenderer()
	{
		spriterenderer = new SpriteRenderer(this);
	}

	public void Dispose()
	{
		if (Disposed)
			return;
		Disposed = true;
		foreach (GameObjectLink script in Scripts.ToArray())
			Destroy(script);
		if (renderer != null)
			renderer.Dispose();
		if (spriterenderer != null)
			spriterenderer.Dispose();
		GameObjectManager.instance.RemoveFromList(this);
	}
}
