/*
 * Base class whose do-nothing Start, End and Update hooks subclasses like titlescreen override.
 */
using System;
using Sce.PlayStation.Core;

public class FEBase 
{
	public FEBase ()
	{
		Console.Write("FEBase construct\n");
	}

	public virtual void Start()
	{
	}

	public virtual void End()
	{
	}

	public virtual void Update()
	{
	}
}
