using UnityEngine;
using System;

namespace EasyLayout
{
	/// <summary>
	/// How the object's children should be automatically sized.
	/// </summary>
	[Flags]
	public enum ChildrenSize
	{
		DoNothing         = 0,
		SetPreferred      = 1,
		SetMaxFromPreferred = 2,
		FitContainer      = 3,
		ShrinkOnOverflow  = 4
	}
}
