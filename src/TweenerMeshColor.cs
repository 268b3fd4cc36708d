/*
 * Tints the vertex colors of meshes found on target objects, optionally with their children, by
 * multiplying each vertex's recorded color by a color eased between two values. Set gathers the
 * shared meshes once during Init and records their colors, filling white where a mesh has none.
 * Lerp and SetColor write the tinted colors back, and OnDestroy restores the recorded colors
 * wherever the vertex count still matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenerMeshColor : Tweener
{
	public GameObject[] targets;
	public bool includeChildren;
	public Color from;
	public Color to;
	public TweenHelper.EaseType ease;

	protected TweenHelper.EaseMethod easeMethod;

	protected Color _color;

	/// <summary>
	/// One entry per mesh, in the same order as meshes: the colors read in Set, used as the base of
	/// every multiply.
	/// </summary>
	protected List<Color[]> baseColors;
	protected List<Color[]> colors;
	protected Mesh[] meshes;

	protected bool initialized = false;

	protected override void OnDestroy()
	{
		for (int i = 0; i < meshes.Length; i++)
			if (meshes[i] != null && meshes[i].colors.Length == baseColors[i].Length)
				meshes[i].colors = baseColors[i];
		base.OnDestroy();
	}

	public override void Init()
	{
		base.Init();
		if (!initialized)
		{
			initialized = true;
			Set();
		}
		// The ease method is fetched here and again in Play, so a changed ease applies from the
		// next Play.
		easeMethod = TweenHelper.EaseMethods[(int)ease];
	}

	public void Play(float pTime, Color pFrom, Color pTo)
	{
		from = pFrom;
		to = pTo;
		Play(0, pTime);
	}

	public override void Play(float pStartRatio, float pTime)
	{
		easeMethod = TweenHelper.EaseMethods[(int)ease];
		base.Play(pStartRatio, pTime);
	}

	public override void Lerp(float pRatio)
	{
		base.Lerp(pRatio);
		int i;
		int n;
		// Eases the raw ratio to 0..1 progress; e.g. black to white at eased 0.5 multiplies each
		// base color by grey.
		float ratio = easeMethod(0, 1, pRatio);
		_color = Color.Lerp(from, to, ratio);
		for (i = 0; i < meshes.Length; i++)
		{
			for (n = 0; n < meshes[i].colors.Length; n++)
				colors[i][n] = baseColors[i][n] * _color;
			meshes[i].colors = colors[i];

		}
	}

	public void Set()
	{
		int i, j;
		MeshFilter mf;
		MeshFilter[] meshFilters;
		List<Mesh> m_meshes = new List<Mesh>();
		if (targets != null)
		{
			for (i=0; i<targets.Length; i++)
			{
				mf = targets[i].GetComponent<MeshFilter>();
				// The shared mesh asset is edited, so every object using that mesh changes color
				// as well.
				if (mf != null && mf.sharedMesh != null)
					m_meshes.Add(mf.sharedMesh);
				if (includeChildren)
				{
					meshFilters = targets[i].GetComponentsInChildren<MeshFilter>();
					for (j=0; j<meshFilters.Length; j++)
						if (meshFilters[j].sharedMesh != null)
							m_meshes.Add(meshFilters[j].sharedMesh);
				}
			}
		}
		meshes = m_meshes.ToArray();
		baseColors = new List<Color[]>();
		colors = new List<Color[]>();
		for (i=0; i<meshes.Length; i++)
		{
			// Meshes without vertex colors get white, so the multiply shows the tint color itself.
			if (meshes[i].colors.Length <= 0)
			{
				Color[] whiteColors = new Color[meshes[i].vertexCount];
				for (j=0; j<whiteColors.Length; j++)
					whiteColors[j] = Color.white;
				meshes[i].colors = whiteColors;
			}
			colors.Add(meshes[i].colors);
			baseColors.Add(meshes[i].colors);
		}
	}

	public void SetColor(Color pColor)
	{
		_color = pColor;
		for (int i = 0; i < meshes.Length; i++)
		{
			for (int n = 0; n < meshes[i].colors.Length; n++)
				colors[i][n] = baseColors[i][n] * _color;
			meshes[i].colors = colors[i];
		}
	}
}
