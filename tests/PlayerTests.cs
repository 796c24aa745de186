using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	static TALTADORCharacterController FlatLevel()
	{
		TALTADORCharacterController player = null;
		StartLevel(() => {
			Scenes.Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 4f));
			player = Scenes.Player(new Vector3(0f, 0.5f, 0f));
			Scenes.MainCamera(player.gameObject);
		});
		return player;
	}

	[Fact]
	public void RightKeyRunsThePlayerRightAndReleasingStands()
	{
		TALTADORCharacterController player = FlatLevel();
		StandIn.Press(KeyCode.RightArrow);
		StandIn.Frame(30);
		Assert.True(player.transform.position.x > 1f);
		StandIn.Release(KeyCode.RightArrow);
		StandIn.Frame(30);
		float x = player.transform.position.x;
		StandIn.Frame(10);
		Assert.Equal(x, player.transform.position.x, 2);
	}
}
