/*
 * Drives single game components through a host that advances game time on request, then checks
 * tweens, a colour switcher, audio streaming and scheduled events, WAV saving and loading, the
 * character rig, camera facing, a tracer, avatar sorting and dialog stacking. Each test builds its
 * component with Place and works on the instantiated copy. Time moves through the host's Step and
 * Wait, and assertions read public state between those calls. The WAV and avatar tests create no
 * host.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>
	/// Creates a prefab object named after the component type and adds the component. It hands both
	/// to pSet, whose first argument is the prefab object that callers build children under, and
	/// then returns Object.Instantiate of the component. Every setting made in pSet is therefore in
	/// place before the copy exists.
	/// </summary>
	static T Place<T>(Action<GameObject, T> pSet) where T : Component
	{
		GameObject prefab = Build.Obj(typeof(T).Name);
		T c = Build.Add<T>(prefab);
		pSet(prefab, c);
		return UnityEngine.Object.Instantiate(c);
	}

	[Fact]
	public void DelayedTween_CompletesOnce_WaitsAgainOnReplay_AndStops()
	{
		GameHost host = new GameHost(folder);
		Tweener tween = Place<Tweener>((p, t) => { t.playWithOffset = true; t.offsetTimeTotal = 0.2f; t.timeTotal = 0.3f; });
		int completed = 0;
		tween.__completed += () => completed++;
		tween.Play();
		host.Wait(1);
		Assert.Equal(1, completed);
		// Replay waits out the offset again: 0.4 s is short of 0.2 + 0.3 = 0.5 s, so the count is
		// still 1, and by 0.9 s it reaches 2.
		tween.Play();
		host.Wait(0.4f);
		Assert.Equal(1, completed);
		host.Wait(0.5f);
		Assert.Equal(2, completed);
		// Stopped 0.1 s in, still inside the offset, so no completion may follow even a second
		// later.
		tween.Play();
		host.Wait(0.1f);
		tween.Stop();
		host.Wait(1);
		Assert.Equal(2, completed);
	}

	[Fact]
	public void TransformTweeners_SetTransform_ScalesTheSubject()
	{
		GameHost host = new GameHost(folder);
		TweenerTransform tween = Place<TweenerTransform>((p, t) => t.subject = Build.Obj("Body", p).transform);
		TweenerEventedTransform evented = Place<TweenerEventedTransform>((p, t) => t.subject = Build.Obj("Body", p));
		host.Step();
		// Scale 3 must land on the subject child, whether the subject is held as a Transform or as
		// a GameObject, while the tweeners' own objects keep scale one.
		tween.SetTransfrom(Vector3.zero, Vector3.zero, Vector3.one * 3);
		evented.SetTransfrom(Vector3.zero, Vector3.zero, Vector3.one * 3);
		Assert.Equal(Vector3.one * 3, tween.subject.localScale);
		Assert.Equal(Vector3.one * 3, evented.subject.transform.localScale);
		Assert.Equal(Vector3.one, tween.transform.localScale);
		Assert.Equal(Vector3.one, evented.transform.localScale);
	}

	[Fact]
	public void Stagger_ItemTimeLongerThanTotal_GivesNoNaN()
	{
		GameHost host = new GameHost(folder);
		TweenerMultiScaleStagger tween = Place<TweenerMultiScaleStagger>((p, t) =>
		{
			t.transforms = new[] { Build.Obj("A", p).transform, Build.Obj("B", p).transform };
			t.to = Vector3.one;
			t.nodeTime = 2;
		});
		host.Step();
		tween.Play();
		Assert.False(float.IsNaN(tween.transforms[0].localScale.x));
		host.Wait(0.5f);
		// Half a second in, both scales lie between 0.1 and 0.9, so the two items are moving at
		// the same moment.
		Assert.InRange(tween.transforms[0].localScale.x, 0.1f, 0.9f);
		Assert.InRange(tween.transforms[1].localScale.x, 0.1f, 0.9f);
	}

	[Fact]
	public void ElasticColourTween_HoldsTheLastColourWhileOvershooting_AndEnds()
	{
		GameHost host = new GameHost(folder);
		tk2dTweenerColorMulti tween = Place<tk2dTweenerColorMulti>((p, t) =>
		{
			t.colors = new[] { Color.black, Color.red, Color.white };
			t.ease = TweenHelper.EaseType.ElasticOut;
			t.sprite = Build.Add<tk2dSprite>(p);
			t.playOnStart = true;
		});
		// playOnStart starts the tween without a Play call. ElasticOut eases past 1, so at 0.15 s
		// the sprite must show white, the last colour, and not a colour beyond it.
		host.Wait(0.15f);
		Assert.Equal(Color.white, tween.sprite.color);
		host.Wait(1);
		Assert.False(tween.active);
		Assert.Equal(Color.white, tween.sprite.color);
	}

	[Fact]
	public void Replay_ColourSwitcherAndPingPongTween_StartFromTheirFirstStep()
	{
		GameHost host = new GameHost(folder);
		Color[] colours = { Color.red, new Color(0, 1, 0, 1), new Color(0, 0, 1, 1) };
		tk2dColorSwitcher switcher = Place<tk2dColorSwitcher>((p, c) =>
		{
			c.colors = colours;
			c.interval = 0.1f;
			c.sprites = new System.Collections.Generic.List<tk2dBaseSprite> { Build.Add<tk2dSprite>(p) };
		});
		Tweener tween = Place<Tweener>((p, t) => { t.loop = true; t.pingPong = true; t.timeTotal = 0.5f; });
		host.Step();
		switcher.Play();
		tween.Play();
		host.Wait(0.6f);
		Assert.Equal(colours[2], switcher.sprites[0].color);
		Assert.True(tween.goBack);
		// Replay restarts both from their first step. 0.15 s after Play the switcher is one 0.1 s
		// step in, on the second colour, and the tween's ratio is rising again from its start.
		switcher.Play();
		tween.Stop();
		tween.Play();
		host.Wait(0.15f);
		Assert.Equal(colours[1], switcher.sprites[0].color);
		Assert.InRange(tween.ratio, 0.1f, 0.5f);
	}

	[Fact]
	public void AudioStreamer_PlaysTheStreamedClipOnItsPlayer()
	{
		GameHost host = new GameHost(folder);
		Directory.CreateDirectory(folder);
		string file = Path.Combine(folder, "stream.ogg");
		File.WriteAllBytes(file, new byte[16]);
		string url = new Uri(file).AbsoluteUri;
		AudioPlayer player = Place<AudioPlayer>((p, a) => { });
		AudioStreamer streamer = Place<AudioStreamer>((p, s) => { });
		host.Step();
		streamer.Play(url, default(AudioType), player);
		// Each poll steps the host so the load can progress. SpinUntil gives up after 3000 ms, and
		// NotNull then reports a clip that never arrived.
		SpinWait.SpinUntil(() => { host.Step(); return player._audio.clip != null; }, 3000);
		AudioClip clip = player._audio.clip;
		Assert.NotNull(clip);
		Assert.Equal(url, clip.name);
		host.Wait(0.5f);
		Assert.Same(clip, player._audio.clip);
	}

	[Fact]
	public void Wav_SavedStereoClip_LoadsBackWithEveryChannel()
	{
		Directory.CreateDirectory(folder);
		string file = Path.Combine(folder, "stereo.wav");
		// Three frames of two channels give six interleaved samples. Loaded back, samples counts
		// frames, so it must be 3, not 6.
		AudioClip clip = AudioClip.Create("stereo", 3, 2, 8000, false);
		clip.SetData(new[] { 0.5f, -0.5f, 0.25f, -0.25f, 0.125f, -0.125f }, 0);
		AudioHelper.Wav_SaveAs(file, clip);
		AudioClip loaded = AudioHelper.Wav_Load(file);
		float[] data = new float[6];
		loaded.GetData(data, 0);
		Assert.Equal(3, loaded.samples);
		// data[5] is the second channel of the third frame, so it is right only if every channel
		// was saved and read. The ±0.001 range allows for rounding in the file.
		Assert.InRange(data[5], -0.126f, -0.124f);
	}

	[Fact]
	public void AudioPlayerEvent_FiresOnceWhileAScheduledStartWaits_AndOnEveryLoop()
	{
		GameHost host = new GameHost(folder);
		AudioPlayer player = Place<AudioPlayer>((p, a) => { });
		host.Step();
		int fired = 0;
		player.Play(AudioClip.Create("loop", 60, 1, 60, false), true, 1, 1, 0, 0, new[] { new AudioPlayerEvent(0, p => fired++) }, (float)AudioSettings.dspTime + 0.5f);
		host.Wait(0.4f);
		Assert.Equal(0, fired);
		host.Wait(2.5f);
		// The clip is 60 samples at 60 Hz, one second long, and starts at 0.5 s. By 2.9 s it has
		// passed time 0 at 0.5, 1.5 and 2.5 s, which gives three firings.
		Assert.Equal(3, fired);
	}

	[Fact]
	public void CharacterRig_EachBoneBlendsItsNamesakes_TheRootsStay()
	{
		GameHost host = new GameHost(folder);
		CharacterAnimationManager manager = Place<CharacterAnimationManager>((p, m) =>
		{
			m.animationRoot = Build.Obj("animationRoot", p).transform;
			m.physicsRoot = Build.Obj("physicsRoot", p).transform;
			Build.Obj("Body", m.animationRoot.gameObject);
			Build.Obj("Body", m.physicsRoot.gameObject).transform.localPosition = new Vector3(4, 0, 0);
			Build.Obj("Body", p);
			m.lerp = 1;
		});
		host.Step();
		// Body exists under animationRoot at the origin, under physicsRoot at x 4, and directly
		// under the prefab. With lerp 1, the direct one must take x 4 after one Step.
		Assert.Equal(4f, manager.transform.Find("Body").localPosition.x);
		Assert.Equal(Vector3.zero, manager.animationRoot.localPosition);
	}

	[Fact]
	public void FaceCamera_WithoutItsOwnCamera_FacesTheMainOne()
	{
		GameHost host = new GameHost(folder);
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<Camera>();
		// Yawed 90° about y, the camera looks along +x, so the face's forward must point along -x,
		// within 0.01.
		camera.transform.rotation = Quaternion.Euler(0, 90, 0);
		FaceCamera face = Place<FaceCamera>((p, f) => { });
		host.Step();
		Assert.InRange(face.transform.forward.x, -1.01f, -0.99f);
	}

	[Fact]
	public void Tracer_WakesInactive_WithoutItsChildren()
	{
		GameHost host = new GameHost(folder);
		Tracer tracer = Place<Tracer>((p, t) => Build.Obj("Dot", p));
		host.Step();
		Assert.True(tracer != null);
		Assert.Equal(0, tracer.transform.childCount);
		Assert.False(tracer.gameObject.activeSelf);
	}

	[Fact]
	public void AvatarSorter_ClearedAndRefilled_PlacesOnlyTheNewFriends()
	{
		MapAvatarSorter sorter = Place<MapAvatarSorter>((p, s) => { });
		FacebookFriendData friend = null;
		foreach (float y in new[] { 0f, 500f })
		{
			sorter.ClearData();
			sorter.AddItemToAvatars(friend = new FacebookFriendData { presentedOnLeftSide = true, _localPosition = new Vector3(0, y, 0) });
			sorter.SortItSir();
		}
		// friend is the second one added, so ClearData has to drop the first before the refill.
		Assert.Equal(new[] { friend }, sorter.GetLeftList());
	}

	[Fact]
	public void DialogManager_OpensResourceOnlyDialogs_AndBlockingOnesWithoutABlocker_TheCoveredOneDeactivates()
	{
		GameHost host = new GameHost(folder);
		Engine.RegisterResource("Dialogs/LOADED", Build.Dialog<Dialog>("LOADED").gameObject);
		DialogManager manager = Place<DialogManager>((p, m) =>
		{
			m.source = new System.Collections.Generic.List<DialogManager.DialogItem> { new DialogManager.DialogItem { prefab = Build.Dialog<Dialog>("LISTED", d => d.blocker = true) } };
			m.resources = new System.Collections.Generic.List<DialogResource> { new DialogResource { name = "LOADED", path = "Dialogs/LOADED" } };
		});
		host.Step();
		Dialog listed = manager.Open("LISTED");
		Assert.NotNull(manager.Open("LOADED"));
		// Both stay open in opening order, and the covered LISTED dialog plays Deactivate.
		Assert.Equal(new[] { "LISTED", "LOADED" }, manager.dialogs.ConvertAll(d => d.name));
		Assert.True(listed.GetComponent<Animation>().IsPlaying("Deactivate"));
	}
}
