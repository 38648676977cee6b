/*
 * Tests two animation components: CommonAnimationCallbacks, called directly to hide, show, clone,
 * create and delete objects and to play clips, and AnimationTools, clicked through GUIInput to
 * step through an Animation's clips. Each test starts from Engine.Reset. Checks read object state,
 * GUIInput.Texts or console output caught by CaptureLog. Parallel runs are off because the tests
 * share the engine's global state and the console.
 */
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AnimationJobsTests
{
	/// <summary>
	/// Swaps Console.Out for a buffer while the action runs and restores the old writer in finally,
	/// so a throwing action still leaves the console as it was.
	/// </summary>
	static string CaptureLog(System.Action action)
	{
		TextWriter old = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try { action(); } finally { System.Console.SetOut(old); }
		return log.ToString();
	}

	[Fact]
	public void CommonAnimationCallbacksActOnTheObjectsTheyName()
	{
		Engine.Reset();
		CommonAnimationCallbacks callbacks = new GameObject("Callbacks").AddComponent<CommonAnimationCallbacks>();
		GameObject target = new GameObject("Target");
		target.AddComponent<MeshRenderer>();
		callbacks.gameObject.AddComponent<Animation>().AddClip(new AnimationClip(), "draw");

		callbacks.Hide(target);
		Assert.False(target.renderer.enabled);
		callbacks.Show(target);
		Assert.True(target.renderer.enabled);

		callbacks.Clone(target);
		GameObject clone = GameObject.Find("Target(Clone)");
		Assert.NotSame(target, clone);
		Assert.NotNull(clone.renderer);
		callbacks.DeleteAClone(target);
		// Uses == because a destroyed engine object compares equal to null while the reference is
		// still set.
		Assert.True(clone == null);

		callbacks.defaultTarget = target;
		// With a null argument, Create and Delete act on defaultTarget, so Create leaves two
		// MeshRenderers.
		callbacks.Create(null);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(MeshRenderer)).Length);
		callbacks.Delete(null);
		Assert.True(target == null);

		callbacks.PlayAnimation("draw");
		Assert.True(callbacks.animation.IsPlaying("draw"));

		callbacks.defaultTarget = null;
		// With no argument and no defaultTarget each call only logs, as does an unknown clip name.
		string log = CaptureLog(() => { callbacks.Hide(null); callbacks.Create(null); callbacks.PlayAnimation("holster"); });
		Assert.Contains("Can not found any specific object to hide.", log);
		Assert.Contains("Can not found any specific object to create.", log);
		Assert.Contains("Can not found any animation clip named holster.", log);
	}

	[Fact]
	public void AnimationToolsStepsThroughTheClipsAndWraps()
	{
		Engine.Reset();
		GameObject go = new GameObject("Preview");
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "walk", "run" }) animation.AddClip(new AnimationClip(), clip);
		go.AddComponent<AnimationTools>();
		Engine.Tick();
		Assert.Equal(new[] { "<", "idle", ">" }, GUIInput.Texts);

		// Back from the first clip wraps to the last, run; forward from run wraps to idle.
		GUIInput.Click("<");
		Engine.Tick(2);
		Assert.Equal("run", GUIInput.Texts[1]);
		GUIInput.Click(">");
		Engine.Tick(2);
		Assert.Equal("idle", GUIInput.Texts[1]);
		GUIInput.Click(">");
		Engine.Tick(2);
		Assert.Equal("walk", GUIInput.Texts[1]);

		GUIInput.Click("walk");
		Engine.Tick();
		Assert.True(animation.IsPlaying("walk"));
	}
}
