/*
 * Holds one flag per axis, serialized so each axis can be set separately.
 */
using System;
using UnityEngine;

namespace Utility
{
	[Serializable]
	public class BoolVector3
	{
		public bool x;
		public bool y;
		public bool z;

		BoolVector3 (bool a, bool b, bool c)
		{
			x = a;
			y = b;
			z = c;
		}
	}
}
