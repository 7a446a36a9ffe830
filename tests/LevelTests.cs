// Playing the level of examples/Level: start, running, jumping, walls, enemies, screws, windows.
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	[Fact]
	public void AfterTheFadeAndThreeSecondsTheGuyGetsHisScriptsAndRuns()
	{
		GameObject guy = LoadLevel();
		Fade fade = GameObject.FindWithTag(Tags.fade).GetComponent<Fade>();
		PlayUntil(delegate { return !fade.enabled; }, 2f);
		float fadeEnd = Time.time;
		PlayToStart(guy);
		// The start is expected 3 seconds after the fade is done, with 0.1 of slack for the frame
		// steps.
		Assert.InRange(Time.time - fadeEnd, 3f, 3.1f);
		Assert.Null(guy.GetComponent<GuyStarter>());
		Assert.NotNull(guy.GetComponent<GuyAnim>());
		Assert.NotNull(guy.GetComponent<GuyJumper>());
		Assert.NotNull(guy.GetComponent<GuyBubleRotate>());
		Assert.NotNull(guy.GetComponent<GuyRotUp>());
		Assert.Equal(GuyMove.GuyWalkDirection.right, guy.GetComponent<GuyMove>().walkDirection);
		float x = guy.transform.position.x;
		Play(1f);
		// After a second of running, the expected x speed is 3.6 to 3.7, and the distance covered
		// is about the same.
		Assert.InRange(guy.rigidbody.velocity.x, 3.6f, 3.7f);
		Assert.InRange(guy.transform.position.x - x, 3.5f, 3.9f);
	}
}
