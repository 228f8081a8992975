/*
 * Caches textures by full path, which is the resource path prefixed to the given name, so each
 * file is loaded once until it is unloaded or wiped. Load checks the cache and creates and
 * registers a texture only on a miss. Unload and WipeAll dispose textures and remove them from the
 * table.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core.Graphics;

public class TextureManager
{
	static Dictionary<string, Texture2D> texTable = new Dictionary<string, Texture2D>();
	static string resourcePath = "/Application/";

	public TextureManager()
	{
	}
	
	public static void Info()
	{
		Console.Write("****************** TextureManager" + texTable.Count + "\n");
	}
	
	public static void SetResourcePath(string path)
	{
		resourcePath = path;
	}
	
	public static Texture2D Load(string filename)
	{
		// If the resource path changes after loading, Unload with the same name builds a different
		// key and will not find the earlier texture.
		filename = resourcePath + filename;
		
		Texture2D tex = Find(filename);
		if(tex == null)
		{
			Console.Write("Loading " + filename + "\n");
			tex = Register(filename, new Texture2D(filename, false));
		}
		else
		{
			Console.Write("Loading from cache" + filename + "\n");
		}
		return tex;
	}
	
	public static void Unload(string filename)
	{
		filename = resourcePath + filename;
		Texture2D tex = Find(filename);
		if(tex != null)
		{
			Console.Write("Disposeing " + filename +"\n");
			tex.Dispose();
			texTable.Remove(filename);
		}
		else
		{
			Console.Write("Cant Dispose " + filename +"\n");
		}
		
	}	
	
	public static Texture2D Find(string key)
	{
		if(texTable.ContainsKey(key))
			return texTable[key];
		else
			return null;
	}
		
	public static Texture2D Register(string key, Texture2D tex)
	{
		if(Find(key) != null)
		{
		 	// Returns null instead of replacing an existing entry, so the cached texture stays in
		 	// place.
		 	return null;
		}
		texTable[key] = tex;
		return tex;
	}
	
	public static void WipeAll()
	{
		Console.Write("Wiping Texture manager\n");
		
		foreach(Texture2D tex in texTable.Values)
		{
			Console.Write(tex + ".\n");
			tex.Dispose();
		}
		texTable.Clear();
		Console.Write("Done Wiping Texture manager\n");
	}
	
}
