/*
 * Provides a static ListenForImpressions hook that takes an Action<string> callback and returns
 * nothing.
 */
using System;
using UnityEngine;

public class GAMaxIntegration
{
	public static void ListenForImpressions(Action<string> callback)
	{
	}
}
