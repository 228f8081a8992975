using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;

/// <summary>
/// Draws a GameObject's model where its transform chain puts it, with one texture per face.
/// </summary>
public class MeshRenderer
{
	GameObject gameobject;
	public BasicModel model;
	public Texture2D[] Textures = new Texture2D[6];
	bool InRenderList;

	public MeshRenderer(GameObject go)
	{
		gameobject = go;
	}

	public void SetModel(BasicModel _model)
	{
		model = _model;
	}

	public void SetTexture(int face, Texture2D tex)
	{
		Textures[face] = tex;
	}

	public void WillRender(bool _render)
	{
		if (_render == InRenderList)
			return;
		InRenderList = _render;
		if (_render)
			MeshRendererManager.RenderList.Add(this);
		else
			MeshRendererManager.RenderList.Remove(this);
	}

	public void Dispose()
	{
		WillRender(false);
	}

	/// <summary>
	/// Each transform, parent by parent: local rotation, then local position.
	/// </summary>
	public Matrix4 WorldMatrix()
	{
		Matrix4 world = Matrix4.Identity;
		for (Transform t = gameobject.transform; t != null; t = t.parent)
		{
			world = Matrix4.Translation(t.LocalPosition) * Matrix4.FromQuaternion(t.LocalRotation) * world;
		}
		return world;
	}
}

public class MeshRendererManager
{
	public static float EyeDistance;
	public static List<MeshRenderer> RenderList = new List<MeshRenderer>();

	public static void Render()
	{
		// The camera sits EyeDistance back from the centre, looking at it.
		Matrix4 view = Matrix4.Translation(new Vector3(0, 0, -EyeDistance));
		foreach (MeshRenderer mr in RenderList)
		{
			if (mr.model != null)
				mr.model.Draw(AppMain.graphics, mr.WorldMatrix(), view, mr.Textures);
		}
	}
}
