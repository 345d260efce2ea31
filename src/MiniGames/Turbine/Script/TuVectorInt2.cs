/*
 * A mutable integer pair. As a struct it copies on assignment, and its default is (0, 0).
 */
using UnityEngine;

namespace MiniGames.Turbine.Script
{
	public struct TuVectorInt2
	{
		public int x;
		public int y;
	}
}
