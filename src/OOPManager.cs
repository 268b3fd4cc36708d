/*
 * Deferred call queue. Add schedules an action after a delay in seconds or in frames. Update must
 * be called each frame; it runs each due action once and removes it. Flush drops every pending
 * action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OOPManager
{
	private class OOPItem
	{
		public float time;
		public bool frames;
		public Action action;
	}

	private static List<OOPItem> items = new List<OOPItem>();

	public static void Init()
	{
	}

	public static void Add(float pDelay, Action pAction, bool pFrames)
	{
		OOPItem item = new OOPItem();
		item.frames = pFrames;
		// Stores an absolute due time; for example, frame 100 with a delay of 3 is due at frame
		// 103.
		item.time = (pFrames ? Time.frameCount : Time.time) + pDelay;
		item.action = pAction;
		items.Add(item);
	}

	public static void Update()
	{
		// Due items are collected first, so actions that call Add or Flush during the loop don't
		// disturb it.
		List<OOPItem> due = items.FindAll(oFind => (oFind.frames ? Time.frameCount : Time.time) >= oFind.time);
		for (int i = 0; i < due.Count; i++)
		{
			// An action runs only if it is still queued, so one that calls Flush stops the rest of
			// this batch.
			if (items.Remove(due[i])) due[i].action();
		}
	}

	public static void Flush()
	{
		items.Clear();
	}
}
