/*
 * Each test builds only the level objects it needs, runs frames or makes calls, and checks the
 * text, visibility, viewport rect, time scale or printed output that results.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
	[Fact]
	public void TimerCountsDownAsFramesPass()
	{
		GameObject timer = new GameObject("Timer");
		Text text = timer.AddComponent<Text>();
		timer.AddComponent<timeee>(t => t.txt = text);
		Frames(1);
		Assert.Equal("20", text.text);
		// Three more units take the shown count from 20 to 17.
		Frames(3);
		Assert.Equal("17", text.text);
	}

	[Fact]
	public void SkipButtonHidesOnlyOnceAdsAreRemoved()
	{
		GameObject kept = new GameObject("SkipButton");
		new GameObject("SkipCash").AddComponent<skipcashbtn>(s => s.skipbtn = kept);
		// This instance has its first frame while RemoveAds is still 0 and is expected to keep its
		// button through the later frame too; only the instance first run after RemoveAds is 1
		// hides its own.
		Frames(1);
		PlayerPrefs.SetInt("RemoveAds", 1);
		GameObject hidden = new GameObject("SkipButton");
		new GameObject("SkipCash").AddComponent<skipcashbtn>(s => s.skipbtn = hidden);
		Frames(1);
		Assert.True(kept.activeSelf);
		Assert.False(hidden.activeSelf);
	}

	[Fact]
	public void SkipDialogPausesAsksForARewardedAdAndResumes()
	{
		GameObject dialog = new GameObject("SkipDialog");
		dialog.SetActive(false);
		SkipLevelController skip = new GameObject("SkipLevel").AddComponent<SkipLevelController>(s => s.skipLevelDialog = dialog);
		skip.skipLevelButton();
		// A timeScale of 0 makes every later Engine.Frame pass a deltaTime of 0.
		Assert.Equal(0, Time.timeScale);
		Assert.True(dialog.activeSelf);
		skip.skipLevelDialogYesButton();
		Assert.Equal("Rewarded ad shown", Take());
		skip.skipLevelDialogNoButton();
		Assert.Equal(1, Time.timeScale);
		Assert.False(dialog.activeSelf);
	}

	[Fact]
	public void MagnifierFollowsThePointerOnlyWhileHeld()
	{
		Camera magnifyCam = new GameObject("MagnifyCam").AddComponent<Camera>();
		new GameObject("Magnifier").AddComponent<magnify>(m => m.MagnifyCam = magnifyCam);
		Input.mousePosition = new Vector3(200, 100, 0);
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.mousePosition = new Vector3(250, 140, 0);
		Frames(1);
		// The rect follows the latest held position: 250/800 is 0.3125 and 140/480 about 0.2917.
		Assert.Equal(new Rect(250f / Screen.width, 140f / Screen.height, 1, 1), magnifyCam.rect);
		Input.SetMouseButton(0, false);
		// After the release the pointer moves, and the rect must keep the last held position.
		Input.mousePosition = new Vector3(10, 10, 0);
		Frames(1);
		Assert.Equal(new Rect(250f / Screen.width, 140f / Screen.height, 1, 1), magnifyCam.rect);
	}

	[Fact]
	public void AnimationEventPlaysTheJointSound()
	{
		GameObject joint = new GameObject("Joint");
		joint.AddComponent<AudioSource>();
		joint.AddComponent<NewBehaviourScript>(n => n.jointSound = new AudioClip { name = "joint" });
		joint.SendMessage("soundsssssssssssss");
		Assert.Equal("Sound: joint", Take());
	}
}
